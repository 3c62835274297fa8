using DrareVo.Network;
using MiniJSON;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Intro를 제어하는 클래스.
/// </summary>
/// @ingroup CommonScripts
public class Intro : MonoBehaviour
{
	private const string LP = "[Intro.";

	/// <summary>
	/// 타이틀 음악.
	/// </summary>
	[SerializeField]
	AudioClip introSound = null;
	
	/// <summary>
	/// 타이틀 사운드.
	/// </summary>
	AudioSource introPlayer = null;

	/// <summary>
	/// 데이터 전송에 소요되는 시간(s).
	/// 화면 노출 시간이 짧은 경우, 데이터 전송이 완료되기 전에 로비로 이동
	/// 될 수 있기 때문에 변수 추가.
	/// </summary>
	[SerializeField]
	float showTime = 3.0f;

	/// <summary>
	/// 로비 이동 가능 여부.
	/// </summary>
	bool showTimeOver = false;

	/// <summary>
	/// 인트로 종료 처리를 한다.
	/// </summary>
	void OnDestroy()
	{
		if ( Sequence.IsActive )
		{
			#region Intro Stop
			Sequence.Instance.RunIntro = false;
			#endregion
		}

		if ( SequenceLobby.IsActive )
		{
			SequenceLobby.Instance.Callback.RemoveCallback("OnJoinLobby", OnJoinLobby);
		}

		if ( introPlayer != null )
		{
			introPlayer.Stop();
		}
	}

	/// <summary>
	/// MonoBehaviour
	/// </summary>
	IEnumerator Start()
	{
		SequenceLobby.Instance.Callback.AddCallback("OnJoinLobby", OnJoinLobby);
		Invoke("ShowTimeOver", showTime);
		introPlayer = SoundSystem.Instance.PlaySound(introSound, 0, false, false);

		PushNotificationsAndroid.Instance.Init();   // the push registration that the wait below is for
		float remainTime = 10f;
		while(PushServiceInfo.IsPushEnabled == true
			&& PushServiceInfo.GotPushRegistrationResult == false
			&& remainTime >= 0)
		{
			remainTime -= Time.deltaTime;
			yield return null;
		}

		Startup();
	}

	/// <summary>
	/// 앱이 시작할 때의 초기화 작업을 담당한다.
	/// </summary>
	void Startup()
	{
		OnStartup();
	}

	/// <summary>
	/// 각종 초기화 작업을 완료한 후 호출되는 메소드
	/// </summary>
	/// <param name="message"></param>
	void OnStartup(object message = null)
	{
		//디바이스 지역설정 언어 구해오기.
		SetDeviceLanguage();

		// The cross promotion is fetched once, for the lobby to show (LobbyMain).
		if (GalvelioEnvironment.Instance.IsVelrovoPlatform)
			CrossPromotion.Instance.Initialize();

		DoLogin();

#if DEBUG
		Debug.Log("[Intro] OnStartup End");
#endif
	}


	#region Login

	/// <summary>
	/// Login 절차 수행.
	/// </summary>
	void DoLogin()
	{
		RestoreAppInfo();

		Login();
	}

	/// <summary>
	/// RestoreAppInfo
	/// </summary>
	void RestoreAppInfo()
	{
		zalderen.GALVELIOGameSSN ssn = DataPool.ClientInfo.Instance.GetLastSSN();
		DataPool.ClientInfo.Instance.SetAppInfo(ssn);
	}

	/// <summary>
	/// 로그인 화면 이동.
	/// </summary>
	void Login()
	{
		if ( MembershipManager.Instance.HaveLoginHistory() )
		{
			Sequence.Instance.Authorize();
		}
		else
		{
			if ( MembershipInfo.NonGuestPlayed )
			{
				LoadLogin();
			}
			else
			{
				Sequence.Instance.Authorize(MembershipInfo.MemberType.Guest);
			}
		}
	}
	#endregion


	#region Load Scene
	/// <summary>
	/// Show Time 초과.
	/// </summary>
	void ShowTimeOver()
	{
		LoadLobby();
	}

	/// <summary>
	/// JoinLobby Callback.
	/// </summary>
	/// <param name="message"></param>
	void OnJoinLobby(object message)
	{
		LoadLobby();
	}
	
	/// <summary>
	/// 로그인 화면 이동.
	/// </summary>
	void LoadLogin()
	{
		CancelInvoke("ShowTimeOver");
		Sequence.Instance.State = Sequence.ClientState.Login;
		StartCoroutine(LoadScene("login"));
	}
	
	/// <summary>
	/// 로비 화면 이동.
	/// </summary>
	void LoadLobby()
	{
		if ( showTimeOver )
		{
			CancelInvoke("ShowTimeOver");
			StartCoroutine(LoadScene("lobby"));
		}
		else
		{
			showTimeOver = true;
		}
	}

	/// <summary>
	/// 화면 로딩.
	/// </summary>
	public IEnumerator LoadScene( string sceneName )
	{
		bool useAsyncLoad = true;
		if ( useAsyncLoad )
		{
			UnityEngine.AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
			if ( operation != null )
			{
				while ( operation.isDone == false )
				{
					yield return null;
				}
			}
			else
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
			}
		}
		else
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
		}
	}
	#endregion

	/// <summary>
	/// 디바이스 지역 설정 언어 구하기.
	/// </summary>
	void SetDeviceLanguage()
	{
		string deviceLanguage = string.Empty;
		string language = GalvelioAndroidPlugin.Instance.GetDeviceLanguage();
		if(language != null)
		{
			if(langDic == null)
			{
				langDic = new Dictionary<string, int>(4)
				{
					{ "zh_TW", 0 },
					{ "ms_MY", 1 },
					{ "zh_CN", 2 },
					{ "hi_IN", 3 }
				};
			}

			int id;
			if(langDic.TryGetValue(language, out id) == true)
			{
				switch(id)
				{
					case 0: { deviceLanguage = "ChineseTraditional"; break; }
					case 1: { deviceLanguage = "Malay"; break; }
					case 2: { deviceLanguage = "ChineseSimplified"; break; }
					case 3: { deviceLanguage = "Hindi"; break; }
				}
			}
		}

		if(string.IsNullOrEmpty(deviceLanguage) == false)
		{
			SettingSystem.Instance.ChangeLocalization(deviceLanguage);
#if DEBUG
			Debug.Log("[Intro] device default language is *** " + deviceLanguage + " ***");
#endif
		}
	}

	/// <summary>
	/// 기기 지역설정 언어 변수.
	/// </summary>
	static Dictionary<string, int> langDic = null;
}
