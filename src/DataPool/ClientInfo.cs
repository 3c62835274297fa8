/*
 * Keeps client-wide session data: connection state flags, platform and device identifiers, a
 * server-time offset, lobby and channel lists, message-center, notice and friend tables, and the
 * game-server endpoint arrays. Most properties store the value and then invoke an optional
 * callback so UI code can react. For endpoints, ReadConnectionNSAP loads hosts and ports from game
 * config. AdjustHostPort then moves previously successful endpoints to the front, and
 * SetAppInfoNSAP copies the entry at indexConnectionNSAP into NSAPInfo. RecordSuccessHostPort
 * maintains the PlayerPrefs history that drives that ordering.
 */
using UnityEngine;
using System.Collections.Generic;
using DrareVo.Common;
using zalderen;
using DrareVo.Network;
using System;
using App.Models;

namespace DataPool
{
	public class ClientInfo : ZalbeZa<ClientInfo>
	{

		/* Porperty
		 **************************************************/

		public class ClientState
		{
			/// <summary>
			/// The four enums track the authorization, session, lobby and game phases
			/// independently, and each phase starts at None.
			/// </summary>
			public enum AuthorizeState
			{
				None,
				AuthorizeWait,
				Authorized,
				AuthorizeFail,
			}

			public enum SessionState
			{
				None,
				SessionOk,
				SessionReconnect,
				SessionDuplicate,
				SessionFail,
				SessionAuthorizeFail,
			}

			public enum LobbyState
			{
				None,
				LobbyWait,
				LobbyIn,
				LobbyFail,
			}

			public enum GameState
			{
				None,
				GameWait,
				GameIn,
				GameExit,
				GameFail,
			}

			public AuthorizeState authorize;
			public SessionState session;
			public LobbyState lobby;
			public GameState game;

			public ClientState()
			{
				Reset();
			}

			/// <summary>
			/// Puts every phase back to None. The constructor calls this, so a new state and a
			/// reset state are identical.
			/// </summary>
			public void Reset()
			{
				authorize = AuthorizeState.None;
				session = SessionState.None;
				lobby = LobbyState.None;
				game = GameState.None;
			}
		}
		public ClientState clientState = new ClientState();


		/// <summary>
		/// Static and writable. They serve as fallbacks when config gives no connection or policy
		/// port, or when a policy-port entry fails to parse.
		/// </summary>
		public static int DEFAULT_POLICY_PORT 			= 587;					/**< @brief 기본 정책 포트 */
		public static int DEFAULT_CONNECTION_PORT 		= 20001;				/**< @brief 기본 연결 포트 */
		
		public string Platform {
			get
			{
				// Returns the one-letter platform code: "M" on the Velrovo platform, otherwise
				// "A".
				return GalvelioEnvironment.Instance.IsVelrovoPlatform ? "M" : "A";
			}
		}

		public int ServiceType {
			get
			{
				return 2; // 2가 Galvelio Client 입니다.
			}
		}		
		

		public string DeviceInfo {
			get
			{
				return GalvelioPlugin.GetDeviceName();
			}
		}

		public string publicIP {
			get
			{
				return string.Empty;
			}
		}

		public string DeviceUniqueID {
			get
			{
				return SystemInfo.deviceUniqueIdentifier;
			}
		}

		public string Environment { get; set;}		
		public string OpenUrlParam { get ; set; }
		

		int retryLoginCount;
		public int RetryLoginCount {
			get
			{
				return retryLoginCount;
			}
			set
			{
				retryLoginCount = value;
			}
		}

		public System.Action<int> onUnreadMsgCount;
		private int unreadMsgCount;
		/**
		 * @brief 읽지 않은 락출 메시지 개수
		 */
		public int UnreadMsgCount
		{
			get
			{
				return unreadMsgCount;
			}
			set
			{
				// Negative values clamp to zero, so decrementing past zero is harmless. For
				// example, setting -3 stores 0 and the callback receives 0.
				unreadMsgCount = Math.Max(value, 0);
				if(onUnreadMsgCount != null)
				{
					onUnreadMsgCount(unreadMsgCount);
				}
			}
		}

		public System.Action<System.DateTime> OnCoolTime;
		DateTime coolTime = new DateTime();
		/**
		 * @brief 쿨타임 체크
		 */
		public DateTime CoolTime
		{
			get
			{
				return coolTime;
			}
			set
			{
				// The callback fires on every assignment, even when the value is unchanged.
				coolTime = value;
				if(OnCoolTime != null)
				{
					OnCoolTime(coolTime);
				}
			}
		}

		/// <summary>
		/// A value of zero means SetServerTime has not run yet, which is what IsInitServerTime
		/// checks.
		/// </summary>
		long _serverTime;
		DateTime serverTime = DateTime.Now;
		TimeSpan clientTimeGap = new TimeSpan();
		/// <summary>
		/// Parses the number's digits as a 14-digit yyyyMMddHHmmss timestamp and stores the gap
		/// between it and the device clock. On a FormatException, serverTime keeps its previous
		/// value (initially the object's creation time) and the gap is recomputed from that.
		/// _serverTime is still stored, so IsInitServerTime reports true.
		/// </summary>
		public void SetServerTime(long _time)
		{
			_serverTime = _time;
			try {
				serverTime = DateTime.ParseExact(_serverTime.ToString(), "yyyyMMddHHmmss", global::System.Globalization.CultureInfo.InvariantCulture);	
			} catch (FormatException) {
				
			}
			
			// For example, if the parsed server time is 90 seconds ahead of DateTime.Now,
			// clientTimeGap becomes +90 s, and ServerTime later returns the device clock plus 90
			// s.
			clientTimeGap = serverTime - DateTime.Now;
		}
		/**
		 * @brief 서버 타임. 클라이언트 시간에 차이를 두고 가까운 시간 제공
		 */
		public DateTime ServerTime
		{
			// Applies the stored gap to the current device time, so server time keeps advancing
			// between calls without contacting the server. Before SetServerTime runs, the gap is
			// zero and plain device time is returned.
			get 
			{
				if (IsInitServerTime() == true)
					return DateTime.Now.Add(clientTimeGap);
				else
					return DateTime.Now.Add(clientTimeGap);
			}
		}

		public bool IsInitServerTime()
		{
			if (_serverTime == 0)
				return false;
			else
				return true;
		}
		
		LinkedList<Entry2> channelInfoList = new LinkedList<Entry2>();
		public System.Action<LinkedList<Entry2>> onUpdateChannelInfoList;
		public LinkedList<Entry2> ChannelInfoList
		{
			get
			{
				return channelInfoList;
			}
			set
			{
				// Empties the previous list before swapping in the new one, so code still holding
				// the old reference sees it emptied. The callback then receives the new list.
				channelInfoList.Clear();
				channelInfoList = value;

				if(onUpdateChannelInfoList != null)
				{
					onUpdateChannelInfoList(channelInfoList);
				}	
			}
		}

		LinkedList<Transfer> slotLobbyInfoList = new LinkedList<Transfer>();
		public System.Action<LinkedList<Transfer>> onUpdateSlotLobbyInfoList;
		public LinkedList<Transfer> SlotLobbyInfoList
		{
			get
			{
				return slotLobbyInfoList;
			}
			set
			{
				// Same clear-then-replace pattern as ChannelInfoList.
				slotLobbyInfoList.Clear();
				slotLobbyInfoList = value;

				if (onUpdateSlotLobbyInfoList != null)
				{
					onUpdateSlotLobbyInfoList(slotLobbyInfoList);
				}
			}
		}

		LinkedList<Transfer> slotLobbyBannerInfoList = new LinkedList<Transfer>();
		public System.Action<LinkedList<Transfer>> onUpdateSlotLobbyBannerInfoList;
		public LinkedList<Transfer> SlotLobbyBannerInfoList
		{
			get
			{
				return slotLobbyBannerInfoList;
			}
			set
			{
				// Same clear-then-replace pattern as ChannelInfoList.
				slotLobbyBannerInfoList.Clear();
				slotLobbyBannerInfoList = value;

				if (onUpdateSlotLobbyBannerInfoList != null)
				{
					onUpdateSlotLobbyBannerInfoList(slotLobbyBannerInfoList);
				}
			}
		}

		public MoneyCurrency refillAtJoinLobbyMoneyCurrency = MoneyCurrency.Dollar;

		public bool refillAtJoinLobby = false;
		public bool forceLobby = false; // 개발 메뉴에서 다음 구동때 Lobby 우선 처리 설정

		LinkedList<uint> popularSSNList = new LinkedList<uint>();
		/**
		 * @brief 상단 온라인 게임 인기게임 배너 정보
		 */
		public LinkedList<uint> PopularSSNList
		{
			get
			{
				return popularSSNList;
			}
			set
			{
				// Clear-then-replace as with ChannelInfoList, but no callback is raised.
				popularSSNList.Clear();
				popularSSNList = value;
			}
		}

		/**
		 * @brief 선택한 게임 정보 
		 */
		public zalderen.GALVELIOGameSSN SSN { get; set;}

		bool startAppChange = false;

		/// <summary>
		/// Acts only on an actual change. Switching from true to false first marks Sequence as
		/// Authorized and then calls OnAuthorize(true), so the state is already Authorized when
		/// that call runs. Switching to true only stores the flag.
		/// </summary>
		public bool StartAppChange
		{
			get
			{
				return startAppChange;
			}
			set
			{
				if (startAppChange != value)
				{
					startAppChange = value;
					if (startAppChange == false)// ZALDEREN signUp 후 변경 되는 처리 구문
					{
						Sequence.Instance.State = Sequence.ClientState.Authorized;
						Sequence.Instance.OnAuthorize(true);
					}
				}
			}
		}

		public System.Action<bool> onPreventZALDERENRequest;
		/// <summary>
		/// Starts true. The callback runs on every assignment with the assigned value, whether or
		/// not it changed.
		/// </summary>
		private bool preventZALDERENRequest = true;
		public bool PreventZALDERENRequest
		{
			get
			{
				return preventZALDERENRequest;
			}
			set
			{
				preventZALDERENRequest = value;
				if(onPreventZALDERENRequest != null)
				{
					onPreventZALDERENRequest(value);
				}
			}
		}
		
		/* Action
		 **************************************************/
		public void SetAppInfo(GALVELIOGameSSN SSN)
		{
			// The key ends with MyInfo.Instance.USN, so MyInfo must hold the current user before
			// saving or reading.
			PlayerPrefs.SetInt("ClientInfo.LASTSSN." + MyInfo.Instance.USN, (int)SSN);
		}
		public GALVELIOGameSSN GetLastSSN()
		{
			// Returns 102 when this user has no saved entry.
			return (GALVELIOGameSSN)PlayerPrefs.GetInt("ClientInfo.LASTSSN." + MyInfo.Instance.USN, 102);
		}

		[System.ComponentModel.DefaultValue(false)]
		public bool HideReconnect { get ; set; }		

		/// <summary>
		/// Index into the endpoint arrays used by SetAppInfoNSAP. An out-of-range value gives an
		/// empty host and DEFAULT_CONNECTION_PORT.
		/// </summary>
		public int indexConnectionNSAP = 0;

		/// <summary>
		/// ReadConnectionNSAP must run first to fill the arrays; otherwise host is empty, port is
		/// DEFAULT_CONNECTION_PORT and policy_ports is null. The timeout comes from
		/// connection_timeout, with 10000 passed as its fallback.
		/// </summary>
		public void SetAppInfoNSAP()
		{
			string host = ""; int port; int[] policy_ports;
			GetConnectionHostPort(indexConnectionNSAP, out host, out port, out policy_ports);
			NSAPInfo.Instance.host = host;
			NSAPInfo.Instance.port = port;
			NSAPInfo.Instance.policy_ports = policy_ports;
			NSAPInfo.Instance.timeout = GalvelioConfig.Instance.GetGameConfig("connection_timeout", 10000);
		}
		private string[] connection_hosts;
		private int[] connection_ports;
		private string[] connection_policy_hosts;
		private int[] connection_policy_ports;
		/// <summary>
		/// Returns 1 when gameservers.count is missing, empty or not an integer. Otherwise it
		/// returns the parsed number unchanged, including zero or negative values.
		/// </summary>
		public int ConnectionNSAPCount()
		{
			string value = GalvelioConfig.Instance.GetGameConfig ("gameservers.count");
			int countServer = 0;
			if (string.IsNullOrEmpty (value) == false) {
				if (int.TryParse (value, out countServer) == false)
					return 1;
			} else return 1;

			return countServer;
		}
		public void ReadConnectionNSAP()
		{
			string value = GalvelioConfig.Instance.GetGameConfig ("gameservers.count");
			int countServer = 0;
			// Uses the indexed gameservers[i] entries only when the count parses to a positive
			// number. Anything else falls back to the single gameserver.address and
			// gameserver.port pair, with ports defaulting to DEFAULT_CONNECTION_PORT.
			if (string.IsNullOrEmpty (value) == false && int.TryParse (value, out countServer) && countServer > 0) {
				connection_hosts = new string[countServer];
				connection_ports = new int[countServer];
				for (int i = 0; i < countServer; ++i) {
					connection_hosts [i] = GalvelioConfig.Instance.GetGameConfig (string.Format ("gameservers[{0}].host", i));
					connection_ports [i] = GalvelioConfig.Instance.GetGameConfig (string.Format ("gameservers[{0}].port", i), DEFAULT_CONNECTION_PORT);
				}
			} else {
				string host = GalvelioConfig.Instance.GetGameConfig ("gameserver.address");
				connection_hosts = new string[1];
				connection_hosts [0] = host;

				int port = GalvelioConfig.Instance.GetGameConfig ("gameserver.port", DEFAULT_CONNECTION_PORT);
				connection_ports = new int[1];
				connection_ports [0] = port;

					connection_policy_hosts = new string[1];
					connection_policy_hosts [0] = host;
			}

			// The policy-port setting is a comma-separated list. Every policy endpoint pairs one
			// of these ports with connection_hosts[0], and an entry that fails to parse becomes
			// DEFAULT_POLICY_PORT, so a two-port list yields two entries on the same host.
			string[] arrPolicyPorts = GalvelioConfig.Instance.GetGameConfig ("gameservers_policy_ports", DEFAULT_POLICY_PORT.ToString ()).Split (',');
			connection_policy_hosts = new string[arrPolicyPorts.Length];
			connection_policy_ports = new int[arrPolicyPorts.Length];
			for (int i = 0; i < arrPolicyPorts.Length; ++i) {
				connection_policy_hosts [i] = connection_hosts [0];
				connection_policy_ports [i] = int.TryParse (arrPolicyPorts [i], out connection_policy_ports [i]) ? connection_policy_ports [i] : DEFAULT_POLICY_PORT;
			}
			// Reordering runs after both arrays are built, so endpoints saved as successful come
			// first in each array.
			AdjustHostPort ("success_gameserver_hostport", ref connection_hosts, ref connection_ports);
			AdjustHostPort ("success_policy_hostport", ref connection_policy_hosts, ref connection_policy_ports);
		}

		/// <summary>
		/// Reads the saved list host1,port1,host2,port2,... and, in that order, swaps each matching
		/// pair into the next front slot. The arrays are changed in place. Nothing happens when the
		/// key is absent or either array is null.
		/// </summary>
		public void AdjustHostPort(string prefkey, ref string[] hosts, ref int[] ports)
		{
			if (PlayerPrefs.HasKey (prefkey) == false)
				return;

			if (hosts == null || ports == null)
				return;
			
			string[] successhostport = PlayerPrefs.GetString(prefkey, string.Empty).Split(',');

			// 호스트포트 미해당시 Return
			if (successhostport == null || successhostport.Length == 0)
				return;

			// 이미 성공한 호스트 포트 끼리만 정렬
			int indexStartFree = 0;


			// Example: hosts [a,b,c], ports [1,2,3] and saved "c,3,a,1". The pair c/3 swaps into
			// slot 0, giving [c,b,a]. Then a/1 swaps into slot 1, giving hosts [c,a,b] and ports
			// [3,1,2]. A trailing odd element is ignored, and a pair whose port does not parse
			// matches nothing.
			for( int k = 0; k < successhostport.Length / 2; ++k)
			{
				for ( int i = indexStartFree; i < hosts.Length; ++i)
				{
					int p;
					if( int.TryParse( successhostport[k*2+1],out p))
					{
						string h = successhostport[k*2];

						if (h == hosts[i] && p == ports[i])
						{
							// Swapping rather than overwriting keeps the endpoint that was in the
							// front slot inside the array.
							hosts[i] = hosts[indexStartFree];
							ports[i] = ports[indexStartFree];
							hosts[indexStartFree] = h;
							ports[indexStartFree] = p;
							++indexStartFree;
							break;
						}
					}
				}
			}			
		}
		/// <summary>
		/// Re-applies the policy ordering on every call, so history recorded since
		/// ReadConnectionNSAP affects the result. policy_ports is the shared array reference
		/// itself.
		/// </summary>
		private void GetConnectionHostPort(int i, out string host, out int port, out int[] policy_ports)
		{
			if (connection_hosts != null && i < connection_hosts.Length) {
				host = connection_hosts [i];
			} else {
				host = string.Empty;
			}
			if (connection_ports != null && i < connection_ports.Length) {
				port = connection_ports [i];
			} else {
				port = DEFAULT_CONNECTION_PORT;
			}
			AdjustHostPort ("success_policy_hostport", ref connection_policy_hosts, ref connection_policy_ports);

			policy_ports = connection_policy_ports;
		}

		/// <summary>
		/// Keeps a most-recent-first history. A new pair is prepended, and an existing pair moves
		/// to the front while the pairs before it shift back one place. Example: with "a,1,b,2"
		/// stored, recording b,2 gives "b,2,a,1", while recording c,3 gives "c,3,a,1,b,2".
		/// </summary>
		public void RecordSuccessHostPort(string prefkey, string host, int port)
		{
			if (PlayerPrefs.HasKey (prefkey) == false) {
				PlayerPrefs.SetString (prefkey, host + "," + port.ToString ());
			} else {
				string prefvalue = PlayerPrefs.GetString (prefkey);
				// An empty stored value is replaced outright, since prefixing it would leave a
				// trailing comma.
				if (string.IsNullOrEmpty (prefvalue)) {
					PlayerPrefs.SetString (prefkey, host + "," + port.ToString ());
					return;
				}
				string[] successhostport = PlayerPrefs.GetString(prefkey).Split(',');

				for(int k = 0; k < successhostport.Length / 2; ++k)
				{
					int p;
					if( int.TryParse( successhostport[k*2+1],out p))
					{
						if(host == successhostport[k*2] && port == p)
						{
							for(int m = k; m >= 1; --m)
							{
								successhostport[m * 2] = successhostport[(m-1)*2];
								successhostport[m*2+1] = successhostport[(m-1)*2+1];
							}
							successhostport[0] = host;
							successhostport[1] = port.ToString();
							PlayerPrefs.SetString(prefkey, StrArrayToString(successhostport));

							return;
						}
					}
				}
				PlayerPrefs.SetString (prefkey, host + "," + port.ToString () + "," + prefvalue);
			}
		}

		/// <summary>
		/// Joins with commas, adding a separator only once result is non-empty, so leading empty
		/// elements add no commas. ["a","1"] gives "a,1", but ["","x"] gives "x". A null array
		/// gives an empty string.
		/// </summary>
		public string StrArrayToString(string[] array)
		{
			string result = string.Empty;

			if(array == null)
				return result;

			for(int i = 0; i < array.Length; ++i)
			{
				if(string.IsNullOrEmpty(result) == false)
				{
					result += ",";
				}				
				result += array[i];
			}

			return result;
		}		
		public bool CheckVersion()
		{
			bool resultCheck = false;

			resultCheck = true;

			return resultCheck;
		}

		/* 락출 메시지 정보 저장 */
		private Dictionary<int, SpanRecord> _MsgCenterInfoData = new Dictionary<int, SpanRecord>();

		/// <summary>
		/// For this table and the notice and friend tables below, Add ignores a key already present
		/// and raises nothing. Remove raises its event only when the key existed, and Clear always
		/// raises it.
		/// </summary>
		public System.Action<Dictionary<int, SpanRecord>> OnAssignMsgCenterInfoData;
		public System.Action<SpanRecord> OnAddMsgCenterInfo;
		public System.Action<int> OnRemoveMsgCenterInfo;
		public System.Action OnClearMsgCenterInfoData;

		public Dictionary<int, SpanRecord> MsgCenterInfoData
		{
			get
			{
				return _MsgCenterInfoData;
			}
			
			set
			{
				// Clear-then-replace as with ChannelInfoList; the notice and friend table setters
				// do the same.
				_MsgCenterInfoData.Clear();
				_MsgCenterInfoData = value;
				
				if (OnAssignMsgCenterInfoData != null)
				{
					OnAssignMsgCenterInfoData(_MsgCenterInfoData);
				}
			}
		}

		public void AddMsgCenterInfo(SpanRecord data)
		{
			// Keyed by data.Left.
			if (_MsgCenterInfoData.ContainsKey(data.Left) == false)
			{
				_MsgCenterInfoData[data.Left] = data;
				
				if (OnAddMsgCenterInfo != null)
				{
					OnAddMsgCenterInfo(data);
				}
			}
		}
		
		public void RemoveMsgCenterInfo(int key)
		{
			if (_MsgCenterInfoData.ContainsKey(key))
			{
				_MsgCenterInfoData.Remove(key);
				
				if (OnRemoveMsgCenterInfo != null)
				{
					OnRemoveMsgCenterInfo(key);
				}
			}
		}
		
		public void ClearMsgCenterInfoData()
		{
			_MsgCenterInfoData.Clear();
			
			if (OnClearMsgCenterInfoData != null)
			{
				OnClearMsgCenterInfoData();
			}
		}

		/* 락출 월정보 저장 */
		private Dictionary<int, MeasurementRecord> _MsgCenterNoticeInfoData = new Dictionary<int, MeasurementRecord>();
		
		public System.Action<Dictionary<int, MeasurementRecord>> OnAssignMsgCenterNoticeInfoData;
		public System.Action<MeasurementRecord> OnAddMsgCenterNoticeInfo;
		public System.Action<int> OnRemoveMsgCenterNoticeInfo;
		public System.Action OnClearMsgCenterNoticeInfoData;
		
		public Dictionary<int, MeasurementRecord> MsgCenterNoticeInfoData
		{
			get
			{
				return _MsgCenterNoticeInfoData;
			}
			
			set
			{
				_MsgCenterNoticeInfoData.Clear();
				_MsgCenterNoticeInfoData = value;
				
				if (OnAssignMsgCenterNoticeInfoData != null)
				{
					OnAssignMsgCenterNoticeInfoData(_MsgCenterNoticeInfoData);
				}
			}
		}
		
		public void AddMsgCenterNoticeInfo(MeasurementRecord data)
		{
			// Keyed by data.Slot.
			if (_MsgCenterNoticeInfoData.ContainsKey(data.Slot) == false)
			{
				_MsgCenterNoticeInfoData[data.Slot] = data;
				
				if (OnAddMsgCenterNoticeInfo != null)
				{
					OnAddMsgCenterNoticeInfo(data);
				}
			}
		}
		
		public void RemoveMsgCenterNoticeInfo(int key)
		{
			if (_MsgCenterNoticeInfoData.ContainsKey(key))
			{
				_MsgCenterNoticeInfoData.Remove(key);
				
				if (OnRemoveMsgCenterNoticeInfo != null)
				{
					OnRemoveMsgCenterNoticeInfo(key);
				}
			}
		}
		
		public void ClearMsgCenterNoticeInfoData()
		{
			_MsgCenterNoticeInfoData.Clear();
			
			if (OnClearMsgCenterNoticeInfoData != null)
			{
				OnClearMsgCenterNoticeInfoData();
			}
		}

		/* 공지사항 정보 저장 */
		private Dictionary<int, MeasurementRecord> _NoticeInfoData = new Dictionary<int, MeasurementRecord>();
		
		public System.Action<Dictionary<int, MeasurementRecord>> OnAssignNoticeInfoData;
		public System.Action<MeasurementRecord> OnAddNoticeInfo;
		public System.Action<int> OnRemoveNoticeInfo;
		public System.Action OnClearNoticeInfoData;
		
		public Dictionary<int, MeasurementRecord> NoticeInfoData
		{
			get
			{
				return _NoticeInfoData;
			}
			
			set
			{
				_NoticeInfoData.Clear();
				_NoticeInfoData = value;
				
				if (OnAssignNoticeInfoData != null)
				{
					OnAssignNoticeInfoData(_NoticeInfoData);
				}
			}
		}
		
		public void AddNoticeInfo(MeasurementRecord data)
		{
			// Keyed by data.Slot, like the message-center notice table.
			if (_NoticeInfoData.ContainsKey(data.Slot) == false)
			{
				_NoticeInfoData[data.Slot] = data;
				
				if (OnAddNoticeInfo != null)
				{
					OnAddNoticeInfo(data);
				}
			}
		}
		
		public void RemoveNoticeInfo(int key)
		{
			if (_NoticeInfoData.ContainsKey(key))
			{
				_NoticeInfoData.Remove(key);
				
				if (OnRemoveNoticeInfo != null)
				{
					OnRemoveNoticeInfo(key);
				}
			}
		}
		
		public void ClearNoticeInfoData()
		{
			_NoticeInfoData.Clear();
			
			if (OnClearNoticeInfoData != null)
			{
				OnClearNoticeInfoData();
			}
		}

		/* FBFriend 정보 저장 */
		private Dictionary<int, ContactRecord> _FBFriendInfoData = new Dictionary<int, ContactRecord>();
		
		public System.Action<Dictionary<int, ContactRecord>> OnAssignFBFriendInfoData;
		public System.Action<ContactRecord> OnAddFBFriendInfo;
		public System.Action<int> OnRemoveFBFriendInfo;
		public System.Action OnClearFBFriendInfoData;
		public long ServerTimeAtGetFBFriendInfo = 0;
		
		public Dictionary<int, ContactRecord> FBFriendInfoData
		{
			get
			{
				return _FBFriendInfoData;
			}
			
			set
			{
				_FBFriendInfoData.Clear();
				_FBFriendInfoData = value;
				
				if (OnAssignFBFriendInfoData != null)
				{
					OnAssignFBFriendInfoData(_FBFriendInfoData);
				}
			}
		}
		
		public void AddFBFriendInfo(ContactRecord data)
		{
			// Keyed by data.Age.
			if (_FBFriendInfoData.ContainsKey(data.Age) == false)
			{
				_FBFriendInfoData[data.Age] = data;
				
				if (OnAddFBFriendInfo != null)
				{
					OnAddFBFriendInfo(data);
				}
			}
		}
		
		public void RemoveFBFriendInfo(int key)
		{
			if (_FBFriendInfoData.ContainsKey(key))
			{
				_FBFriendInfoData.Remove(key);
				
				if (OnRemoveFBFriendInfo != null)
				{
					OnRemoveFBFriendInfo(key);
				}
			}
		}
		
		public void ClearFBFriendInfoData()
		{
			_FBFriendInfoData.Clear();
			
			if (OnClearFBFriendInfoData != null)
			{
				OnClearFBFriendInfoData();
			}
		}
	}
}
