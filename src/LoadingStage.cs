/*
 * Loads a scene by way of an intermediate loading scene, first downloading its asset bundle when a
 * version is given. The static LoadScene stores the target name, version and callback in static
 * fields and then opens the loading scene. The LoadingStage placed in that scene reads those
 * fields in Start. Start either downloads through AssetBundleSystem, whose OnDownloading callback
 * reports progress, success or failure, or goes straight to LoadLevel. LoadLevel loads the target
 * asynchronously and then runs the stored callback. IsLoading is true from Start until this
 * component is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DrareVo.Network;

public class LoadingStage : MonoBehaviour {

	public delegate void OnLoadScene();

	private static bool isLoading = false;

	private static string sceneName;
	private static int sceneVersion;
	private static OnLoadScene onLoadScene;

	[SerializeField]
	private UILabel loadingPercent;
	[SerializeField]
	private UILabel loadingMessage;
	[SerializeField]
	private UILabel loadingMessage2;
	[SerializeField]
	private GameObject downloadingMessage;
	[SerializeField]
	private GameObject exitButton;

	/// <summary>
	/// This value persists across calls because Initialize does not reset it, so a loading-scene
	/// override also applies to later loads.
	/// </summary>
	static string loadingScene = "Loading";

	static void Initialize()
	{
		sceneName = string.Empty;
		sceneVersion = 0;
		onLoadScene = null;
	}

	public static bool IsLoading
	{
		get { return isLoading; }
		set { isLoading = value; }
	}

	public static void LoadScene( string scene, int version, string loading = null, OnLoadScene onLoadSceneCallback = null )
	{
		// The previous request is cleared even when the new scene name is empty, and in that case
		// nothing is loaded.
		Initialize();

		if( !string.IsNullOrEmpty( loading ) )
			loadingScene = loading;

		if( !string.IsNullOrEmpty( scene ) )
		{
			sceneName = scene;
			sceneVersion = version;
			onLoadScene = onLoadSceneCallback;

			SceneManager.LoadScene( loadingScene );
		}
	}

	// Use this for initialization
	void Start () {
		IsLoading = true;

		if( loadingPercent != null )
			loadingPercent.text = string.Empty;

		if( loadingMessage != null )
			loadingMessage.text = string.Empty;

		if( loadingMessage2 != null )
			loadingMessage2.text = string.Empty;

		// Messages are set only for the listed game kinds; for other scenes the labels stay empty.
		switch(GameModule.GetSSN(sceneName))
		{
			case zalderen.GALVELIOGameSSN.NGSSN_BACCARAT:
				//바카라
				loadingMessage.text = SettingSystem.Instance.Localize( "Downloading.Baccarat.Message" );
				loadingMessage2.text = SettingSystem.Instance.Localize( "Downloading.Baccarat.Message2" );
				break;
			case zalderen.GALVELIOGameSSN.NGSSN_VIDEOPOKER:
				// 비디오포커
				loadingMessage.text = SettingSystem.Instance.Localize( "Downloading.VideoPoker.Message" );
				loadingMessage2.text = SettingSystem.Instance.Localize( "Downloading.VideoPoker.Message2" );
				break;
			case zalderen.GALVELIOGameSSN.NGSSN_SPORTSBOOK:
				// 스포츠북
				loadingMessage.text = SettingSystem.Instance.Localize( "Downloading.SportsBook.Message" );
				loadingMessage2.text = SettingSystem.Instance.Localize( "Downloading.SportsBook.Message2" );
				break;
			case zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_A00:
			case zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_B00:
			case zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_C00:
			case zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_D00:
			case zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_E00:
			case zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_F00:
			case zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_G00:

				// 슬롯머신
				loadingMessage.text = SettingSystem.Instance.Localize( "Downloading.SlotMachine.Message" );
				loadingMessage2.text = SettingSystem.Instance.Localize( "Downloading.SlotMachine.Message2" );
				break;
			default:
			break;
		}

		if( sceneVersion > 0 )
		{
			// The download message is shown only when this version is not already cached.
			ShowDownloadMsg( !AssetBundleSystem.Instance.IsVersionCached( sceneName, sceneVersion ) );

			// A non-null result starts loading right away; otherwise LoadLevel waits for the
			// Succeeded state in OnDownloading.
			if( AssetBundleSystem.Instance.Load( sceneName, sceneVersion, OnDownloading ) != null)
			{
				StartCoroutine( LoadLevel() );
			}
		}
		else
		{
			// A version of 0 or below skips asset bundles entirely.
			ShowDownloadMsg( false );
			StartCoroutine( LoadLevel() );
		}
	}

	void OnDestroy()
	{
		IsLoading = false;
	}

	void ShowDownloadMsg( bool show )
	{
		loadingPercent.gameObject.SetActive( show );
		loadingMessage.gameObject.SetActive( show );
		loadingMessage2.gameObject.SetActive( show );

		downloadingMessage.SetActive( show );
		exitButton.SetActive( show );
	}

	void OnDownloading( AssetBundleSystem.State state, float progress, AssetBundle bundle )
	{
		switch( state )
		{
			case AssetBundleSystem.State.Succeeded:
			{
				StartCoroutine( LoadLevel() );
			}
			break;

			case AssetBundleSystem.State.Canceled:
			{
				OnError( "Lobby.Download.Cancel" );
			}
			break;

			case AssetBundleSystem.State.Failed:
			{
				OnError( "Lobby.Download.Error" );
			}
			break;

			case AssetBundleSystem.State.Downloading:
			{
				UpdateProgress( progress );
			}
			break;
		}
	}

	void UpdateProgress( float progress )
	{
		if( progress > 0 ) 
			loadingPercent.text = string.Format( "{0:P1}", progress );
	}

	void OnClickCancel()
	{
		AssetBundleSystem.Instance.Cancel( sceneName );
	}

	void OnError( string msg )
	{
		// In the GameIn state SequenceGame.ReturnTo is called; otherwise the scene at build index
		// 0 is loaded.
		if( NmZalderenMonoSingleton< Sequence >.Instance.State == Sequence.ClientState.GameIn )
		{
			NmZalderenMonoSingleton< SequenceGame >.Instance.ReturnTo();
		}
		else
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene( 0 );
		}
	}

	public IEnumerator LoadLevel()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync( sceneName );

		if ( async != null )
		{
			// Polls once per frame until the load finishes.
			while ( async.isDone == false )
			{
				yield return null;
			}
		}
		else
		{
			OnError( "LoadLevelAsync Failed" );
		}

		// The callback runs after the wait, and it also runs after the null-operation error path.
		if( onLoadScene != null )
			onLoadScene();
	}

}
