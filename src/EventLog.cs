/*
 * Logs connection events and reports them as JSON to a web log endpoint. Awake registers handlers
 * with CreateSession and Sequence, and OnDestroy removes them. Each new connection starts a
 * 15-second timer. A session answer or a closed connection cancels the timer; if it runs out, a
 * CreateSessionTimeout report is sent.
 */
using DrareVo.Common;
using DrareVo.Network;
using UnityEngine;
using System.Collections;
using DataPool;

public class EventLog : NmZalderenMonoSingleton<EventLog>, INmCallback
{
	public enum EventStatus
	{
		ConnectFail = 0,
		NSAPChangeSuccess,
		CreateSessionTimeout,
		OnCloseWithoutCSA,
		PrefetchPolicyFail,
		PrefetchPolicySucc,
		TryCreateConnection,
		WebStartUpSuccess,
	}

	private bool onCreateConnection = false;
	private bool onCreateSessionAnswer = false;
	private long timeOnCreateConnection = 0;
	private bool useTimeoutCS = true;
	private NmCallback callback = new NmCallback();

	public NmCallback Callback
	{
		get
		{
			return callback;
		}
	}

	public void Init()
	{
	}

	/// <summary>
	/// Handlers are registered by method name or delegate and must be removed with the same pair in
	/// OnDestroy.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		CONNECTION.CreateSession.Instance.AddAnswerCallback(this, "OnCreateSession");
		Sequence.Instance.Callback.AddCallback("OnCreateConnection", OnCreateConnection );
		Sequence.Instance.Callback.AddCallback("OnCloseConnection", OnCloseConnection);
	}

	protected override void OnDestroy()
	{
		if (CONNECTION.CreateSession.IsActive)
		{
			CONNECTION.CreateSession.Instance.RemoveAnswerCallback(this, "OnCreateSession");
		}

		if (Sequence.IsActive)
		{
			Sequence.Instance.Callback.RemoveCallback("OnCreateConnection", OnCreateConnection);
			Sequence.Instance.Callback.RemoveCallback("OnCloseConnection", OnCloseConnection);
		}

		base.OnDestroy();
	}

	/// <summary>
	/// Records the connection start in DateTime ticks so the timeout report can give the elapsed
	/// time. CancelInvoke before Invoke keeps only one pending timer when connections repeat.
	/// </summary>
	private void OnCreateConnection(object message)
	{
		onCreateConnection = true;
		timeOnCreateConnection = System.DateTime.Now.Ticks;
		onCreateSessionAnswer = false;
		
		if (useTimeoutCS)
		{
			CancelInvoke("OnCreateSessionTimeout");
			Invoke("OnCreateSessionTimeout", 15f);
		}
	}

	/// <summary>
	/// Reached only through the Invoke scheduled in OnCreateConnection. The delay it reports is
	/// measured from the last recorded connection start.
	/// </summary>
	private void OnCreateSessionTimeout()
	{
		onCreateSessionAnswer = false;
		
		if (useTimeoutCS)
		{
			CancelInvoke("OnCreateSessionTimeout");
			ReportToWeb(EventStatus.CreateSessionTimeout, System.DateTime.Now.Ticks-timeOnCreateConnection, "<empty>");
		}
	}

	private void OnCloseConnection(object message)
	{
		if (useTimeoutCS)
		{
			CancelInvoke("OnCreateSessionTimeout");
		}
		
		onCreateConnection = false;
		onCreateSessionAnswer = false;
	}

	private void OnCreateSession(object message)
	{
		onCreateSessionAnswer = true;
		
		if (useTimeoutCS)
		{
			CancelInvoke("OnCreateSessionTimeout");
		}
	}

	/// <summary>
	/// Fills in host and port from NSAPInfo.Instance.
	/// </summary>
	public void ReportToWeb(EventStatus code, long ticks, string msg)
	{
		ReportToWeb(code, NSAPInfo.Instance.host, NSAPInfo.Instance.port, ticks, msg);
	}

	public void ReportToWeb(EventStatus code, string host, int port, long ticks, string msg)
	{
		string[] carrier = GalvelioPlugin.GetCarrierIdentifier();
		string operatorId = (carrier == null || carrier.Length < 2 || string.IsNullOrEmpty(carrier[0])) ? "<empty>" : carrier[0];
		string operatorNo = (carrier == null || carrier.Length < 2 || string.IsNullOrEmpty(carrier[1])) ? "<empty>" : carrier[1];
		// Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds; for example,
		// 150,000,000 ticks gives 15000 ms. Zero or negative ticks report 0.
		int ms = (ticks <= 0) ? 0 : (int)(ticks/10000);
		msg = ClientInfo.Instance.Platform + GalvelioPlugin.GetAppVersion() + " , " + msg;
		// Doubled braces become literal JSON braces. The status field holds the enum name, and the
		// remaining values are inserted as given.
		string param = string.Format("{{\"host\":\"{0}\",\"port\":{1},\"status\":\"{2}\",\"delay_time\":{3},\"network_type\":\"{4}\",\"network_id\":\"{5}\",\"msg\":\"{6}\"}}", host, port, code, ms, operatorId, operatorNo, msg);

		Coroutine _waitWeb = StartCoroutine(SendLogToWeb("log/client", param));
	}

	/// <summary>
	/// The server URL comes from the game config; if it is empty, a fallback is chosen by
	/// PrefsPostfix: empty, "QA" or any other value. The param JSON is nested raw inside a body
	/// with USN and Platform, and that body is Base64-encoded into the "param" form field.
	/// </summary>
	public IEnumerator SendLogToWeb(string api, string param)
	{
		string serverUrl = GalvelioConfig.Instance.GetGameConfig("membership.contentsserver");
		if (string.IsNullOrEmpty(serverUrl))
			serverUrl = (string.IsNullOrEmpty(GalvelioEnvironment.Instance.Value.PrefsPostfix)) ? "http://webapi.gameservice.example/api" :
            ((GalvelioEnvironment.Instance.Value.PrefsPostfix == "QA") ? "http://qa-webapi.gameservice.example/api" : "http://dev-webapi.gameservice.example/api");
		string requestUrl = string.Format("{0}/{1}", serverUrl, api);
		string requestBody = string.Format("{{\"USN\":{0},\"Platform\":\"{1}\",\"Param\":{2}}}", DataPool.MyInfo.Instance.USN, ClientInfo.Instance.Platform, param);
		WWWForm form = new WWWForm();
		form.AddField("param", MembershipUtil.Base64Encode(requestBody));
		WWW request = new WWW(requestUrl, form);

		// Polls once per frame and gives up once about 10 seconds of frame time have passed. The
		// response is examined only if the request finished without an error.
		float timeoutLeft = 10f;
		while (!request.isDone)
		{
			yield return null;
			
			timeoutLeft -= Time.deltaTime;
			if (timeoutLeft <= 0f)
			{
				if (!request.isDone)
					break;
			}
		}
		
		if (request.isDone)
		{
			if (request.error == null)
			{
				byte[] responseBytes = System.Convert.FromBase64String(request.text);
			}
		}
	}
}
