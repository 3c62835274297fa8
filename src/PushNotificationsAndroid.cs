/*
 * Bridges push registration to a native Android manager obtained from the current Unity activity,
 * and receives results as Unity messages sent to this GameObject. Init must run first, because
 * every other method returns early or empty while the static manager is null. Registration success
 * and failure both set PushServiceInfo.GotPushRegistrationResult to true. Received payloads are
 * passed on to PushServiceInfo.
 */
using UnityEngine;
using DrareVo.Common;

public class PushNotificationsAndroid : ZalbeZaMono<PushNotificationsAndroid> {
    
    /// <summary>
    /// Static, so once created it is shared by all instances and later Init calls return at once.
    /// </summary>
    static AndroidJavaObject	manager			= null;
	
	void Start() {
	}
	
	void Update() {
	}
	
	public void Init() {
		if (null != manager)
			return;
		
		if (Application.platform != RuntimePlatform.Android)
			return;
		
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			
			using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity")) {

				using (AndroidJavaClass managerClass = new AndroidJavaClass("com.pmangplus.plusplus.GCMManager")) {
					if (managerClass != null)
						manager = managerClass.CallStatic<AndroidJavaObject>("getInstance", activity);
				}
			}
		}

		// The listener name is set before registering, so the native callbacks below have a
		// GameObject to reach.
		setListenerName(this.gameObject.name);
		registerForPushNotifications();
		
	}
	
	public void setListenerName(string name) {
		if (null == manager)
			return;
		
		manager.Call ("setListenerName", name);
	}
	
	public void registerForPushNotifications() {
		if (null == manager)
			return;

        manager.Call ("registerForPushNotifications");
    }
	
	public void unregisterForPushNotifications() {
		if (null == manager)
			return;
		
		manager.Call ("unRegisterForPushNotifications");
		// Cleared so code waiting on registration sees no result after unregistering.
		PushServiceInfo.GotPushRegistrationResult = false;
	}
	
	public string getPushToken() {
		if (null == manager)
			return string.Empty;

        return manager.Call<string>("getPushToken");
	}
	

	/// <summary>
	/// Failure also counts as a result so waiters stop waiting; errorId is not used.
	/// </summary>
	void onFailedToRegisteredForPushNotifications(string errorId) {
		PushServiceInfo.GotPushRegistrationResult = true;	
	}
	
	void onRegisteredForPushNotifications(string token) {
		PushServiceInfo.GotPushRegistrationResult = true;
	}
	
	void onPushNotificationsReceived(string payload) {
        PushServiceInfo.onPushNotificationsReceived(payload);
	}
	
}
