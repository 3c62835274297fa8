using UnityEngine;
 
[ExecuteInEditMode]
public class TargetFrameRate : MonoBehaviour {
    // 플랫폼 별 타겟팅 프레임 인덱스
    public enum Platform { Android, iOS, WebPlayer, Standalone, WebGL, Max };
 
    public bool updateNow;
 
    //this will now be in the inspector for easy changes
    public Platform platform = Platform.Max;
    public int targetFrameRate = 60;

    public int[] targetFrameRates = new int[]{ 60, 60, 60, 60, 60 };
 
    private void Awake() {
        UpdateTargetFrameRate();
    }
    private void Update() {
        if (updateNow) {
            UpdateTargetFrameRate();
            updateNow = false;
        }
    }
 
    void UpdateTargetFrameRate() {
        #if UNITY_ANDROID && !UNITY_EDITOR
        platform = Platform.Android;
         
        #elif (UNITY_IOS || UNITY_IPHONE) && !UNITY_EDITOR
        platform = Platform.iOS;
 
        #elif UNITY_WEBPLAYER && !UNITY_EDITOR
        platform = Platform.WebPlayer;
 
        #elif UNITY_STANDALONE && !UNITY_EDITOR
        platform = Platform.Standalone;
 
        #elif UNITY_WEBGL && !UNITY_EDITOR
        platform = Platform.WebGL;
        
        #elif UNITY_EDITOR 
        platform = Platform.Android;
 
        #endif

        targetFrameRate = targetFrameRates[(int)platform];
        Application.targetFrameRate = targetFrameRates[(int)platform];
    }
}
