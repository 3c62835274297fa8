using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using zalderen;

using UnityEngine;

/// <summary>
/// Gates one lobby game entry on the maintenance state and loads the game's scene bundle. IsOpen
/// drives the button's enabled state, the disabled overlay and the particle effect.
/// OnChangeMaintenance recomputes it on start and on every MaintenanceInfo change event.
/// MatchedRoom and LoadScene both download an asset bundle first and only act in the download
/// callback, one joining a matched room and the other loading a scene.
/// </summary>
public class GameButton : MonoBehaviour
{
    [SerializeField]
    private int category;
    [SerializeField]
    private GameObject disable;
    [SerializeField]
    private GameObject particle;
    [SerializeField]
    private string sceneName;

    [SerializeField]
    private GALVELIOGameSSN GameSSN = GALVELIOGameSSN.NGSSN_MAX;
    /// <summary>
    /// The default single NGSSN_MAX entry means no separate maintenance IDs are set, and GameSSN
    /// alone decides.
    /// </summary>
    [SerializeField]
    private GALVELIOGameSSN[] MaintenanceSSN = {GALVELIOGameSSN.NGSSN_MAX};

	private bool isOpen = true;
	
    public bool IsOpen
    {
        set
        {
            this.isOpen = value;
            CommonTools.SetButtonEnable(gameObject, value);
            CommonTools.SetActive(this.disable, !value);
            CommonTools.SetActive(this.particle, value);
        }
        get
        {
            return this.isOpen;
        }
    }
    
    private void Awake()
    {
        ZalbeZa<MaintenanceInfo>.Instance.OnChangeMaintenanceInfo += OnChangeMaintenance;
    }
    
    private void Start()
    {
        OnChangeMaintenance();
    }
    
    private void OnDestroy()
    {
        if (ZalbeZa<MaintenanceInfo>.IsActive == false)
            return;
        ZalbeZa<MaintenanceInfo>.Instance.OnChangeMaintenanceInfo -= OnChangeMaintenance;
    }

    private void OnChangeMaintenance()
    {
        // Global maintenance closes the button regardless of any per-game setting.
        if ( ZalbeZa<MaintenanceInfo>.Instance.IsOpen() == false ) {
            IsOpen = false;
            return;
        }
        
        if ( GameSSN != GALVELIOGameSSN.NGSSN_MAX ) {
            // Uses GameSSN only when it is set and MaintenanceSSN is empty or holds just the
            // default entry.
            if ( MaintenanceSSN.Length == 0 || ( MaintenanceSSN.Length == 1 && MaintenanceSSN[0] == GALVELIOGameSSN.NGSSN_MAX ) ) {
                IsOpen = ZalbeZa<MaintenanceInfo>.Instance.IsGameOpen( (int)GameSSN );
                return;
            }
        }
        
        // Otherwise the button is open if any listed game is open. For [A closed, B open], the
        // first pass sets false and the second sets true. An empty list with an unset GameSSN
        // keeps the previous IsOpen.
        for ( int i = 0; i < MaintenanceSSN.Length; ++i ) {
            var open = ZalbeZa<MaintenanceInfo>.Instance.IsGameOpen( (int)MaintenanceSSN[i] );
            IsOpen = ( i == 0 ) ? open : ( IsOpen || open );
        }
    }

    public void MatchedRoom()
    {
        // The scene bundle name depends on both GameSSN and category.
        string strSceneName = GameModule.GetGameSceneName( GameSSN, (uint)category );
        AssetBundleSystem.Instance.Download( strSceneName, null, OnDownloadForMatchedRoom );
    }
    
    private void OnDownloadForMatchedRoom(object data)
    {
        // Joins a matched room for this GameSSN once the bundle is available. The second argument
        // is always 0.
        NmZalderenMonoSingleton<SequenceGame>.Instance.MatchedRoom((uint)GameSSN, 0U);
    }

    public void LoadScene()
    {
        // Ignored outside the LobbyIn state or when no scene name is set in the inspector.
        if (NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.LobbyIn)
            return;
        if (string.IsNullOrEmpty(this.sceneName))
            return;
        AssetBundleSystem.Instance.Download(this.sceneName, null, new System.Action<object>(this.OnDownloadForLoadScene));
    }

    private void OnDownloadForLoadScene(object data)
    {
        PopupTools.ShowLoading(true, 0.0f, (System.Action)null);
        CommonTools.LoadScene(this.sceneName);
    }
}
