using System.Collections.Generic;
using UnityEngine;

namespace DrareVo.Util {
	public enum NmVibrationLevel {
		HIT = 1,
		DAMAGE = 3,
		KNOCKBACK = 5,
		DOWN = 5,
		END = 4
	};
	
	public class NmVibration : Common.ZalbeZaMono<NmVibration> {
		
		// 현재 진동 중인지 확인하기 위한 변수.
		private float vibrateTimeLeft = 0f;
		
		
		// Java object for access to the phone's vibrator.
		static private AndroidJavaObject javaVibrator;
		
		// 강도를 조절하기 위한 Start Patttern과 Count
		private List<long[]> intensityPatterns = new List<long[]>(); 
		
		/// <summary>
		/// The Java vibrator is fetched through the current Unity activity. Without a vibrator
		/// service, javaVibrator is null and every call below returns without effect.
		/// </summary>
		protected override void OnCreateInstance () {
			// Initialize the Java vibrator, but only once.
			// Needs to use the Unity context, otherwise this will NOT work.
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					javaVibrator = context.Call<AndroidJavaObject>("getSystemService", "vibrator");
				}
			}
			
			// 세기는 1부터 10까지 있으므로 아래와 같이 1부터 10까지의 패턴을 만들어 놓는다.
			for (var i = 1; i <= 10; i++) {
				// Index i-1 holds {10-i, i*5}, so index 0 is {9, 5} and index 9 is {0, 50}. A
				// higher index shortens the off gap and lengthens the on pulse.
				intensityPatterns.Add(new long[] { 0 + (10 - i), 0 + (i * 5) } );
			}
		}
		
		public bool HasVibrator() {
			// Check if the Vibration API is available.
			if (javaVibrator != null) {
				return javaVibrator.Call<bool>("hasVibrator");
			}
			return false;
		}

		/* 진동을 시작한다.
		 * 
		 * @param	milliseconds	무한 진동은 현재 지원되지 않고 진동은 밀리초 단위로 설정해야 된다. (1000이 1초)
		 */
		public void Vibrate(long milliseconds) {
			// Any running vibration or pattern is stopped first, so a new request always replaces
			// the old one.
			Cancel();
			
			if (javaVibrator != null) {
				javaVibrator.Call("vibrate", milliseconds);
			}	
			this.vibrateTimeLeft = milliseconds / 1000f;
		}
		
		public void Vibrate(long[] pattern, int repeat) {
			Cancel();
			
			if(javaVibrator != null) {
				javaVibrator.Call("vibrate", pattern, repeat);
			}
		}
		
		
		/* 진동의 세기를 조절하기 위해 Pattern을 이용한 Vibration을 사용한다.
		 * 
		 * 진동의 세기의 대한 값은 0~9까지 있고 아래와 같이 패턴을 만들었다.
		 * 0 = 9, 5
		 * 1 = 8, 10
		 * 2 = 7, 15
		 * 3 = 6, 20
		 * 4 = 5, 25
		 * 5 = 4, 30
		 * 6 = 3, 35
		 * 7 = 2, 40
		 * 8 = 1, 45
		 * 9 = 0, 50
		 * 
		 * @param	milliseconds: Vibration Millisecond
		 * @param	intensity: Vibration Intensity (0 ~ 9)
		 */
		public void Vibrate(long milliseconds, int intensity) {
			// An intensity outside 0 to 9 is ignored silently, and any vibration already running
			// keeps going.
			if (intensity < 0 || intensity >= 10) {
				return;
			}
			
			// Repeat index 0 makes the pattern loop with no end. Update is what stops it once
			// vibrateTimeLeft runs out.
			Vibrate(intensityPatterns[intensity], 0);
			// The duration is converted to seconds to match Time.deltaTime. For example, 250 ms
			// becomes 0.25 s.
			this.vibrateTimeLeft = milliseconds / 1000f;
		}
		
		public void Cancel() {
			vibrateTimeLeft = 0f;
			// Check if the Vibration API is available.
			if (javaVibrator != null) {
				javaVibrator.Call("cancel");
			}
		}
		
		
		
		/// <summary>
		/// Cancel is called on every frame that has no time left, including idle frames. This is
		/// what ends the looping patterns.
		/// </summary>
		private void Update() {
			if( vibrateTimeLeft <= 0f ) {
				Cancel();
			}
			
			if( vibrateTimeLeft > 0f ) {
				vibrateTimeLeft -= Time.deltaTime;
			}
		}
	}
}
