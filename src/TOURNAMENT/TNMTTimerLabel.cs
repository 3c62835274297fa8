/*
 * Keeps a label showing the data pool's remaining time, formatted by TNMTTimer.TimeString, and
 * updates it on each change event from Awake until OnDestroy.
 */
namespace TOURNAMENT {
using UnityEngine;
	
public class TNMTTimerLabel : MonoBehaviour {
	#region properties
		[SerializeField]
		private UILabel label;
	#endregion
	
	#region unity system methods
		/// <summary>
		/// Falls back to a UILabel on the same object, then shows the current value at once instead
		/// of waiting for the first change.
		/// </summary>
		protected void Awake() {
			if(label == null) {
				label = GetComponent<UILabel>();
			}
			
			DrareVo.Common.ZalbeZa<TNMTDataPool>.Instance.onChangeRemainTime += OnChangeRemainTime;
			
			OnChangeRemainTime(DrareVo.Common.ZalbeZa<TNMTDataPool>.Instance.RemainTime);
		}
		
		protected void OnDestroy() {
			if(DrareVo.Common.ZalbeZa<TNMTDataPool>.IsActive) {
				DrareVo.Common.ZalbeZa<TNMTDataPool>.Instance.onChangeRemainTime -= OnChangeRemainTime;
			}
		}
	#endregion
	
	#region private methods
		private void OnChangeRemainTime(long remainTime) {
			if(label != null) {
				label.text = TNMTTimer.TimeString(remainTime);
			}
		}
	#endregion
}
}
