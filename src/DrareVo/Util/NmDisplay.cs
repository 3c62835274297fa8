/*
 * Classifies the screen by its height-to-width ratio and caches the result in a static field.
 */
using UnityEngine;

namespace DrareVo.Util {
	public static class NmDisplay {
		private static NmDisplayRatio ratio = NmDisplayRatio.Ratio_Invalid;
		
		public static NmDisplayRatio GetRatio() {
			if (Screen.width == 0) {
				return NmDisplayRatio.Ratio_Invalid;
			}
			
			float value	= (float)Screen.height / (float)Screen.width;
			
			NmDisplayRatio nmDisplayRatio = NmDisplayRatio.Ratio_Invalid;
			// For example, 1920x1080 gives 0.5625, which is 16:9, and 1024x768 gives 0.75, which
			// falls to 4:3; portrait screens exceed 1 and also land on 4:3.
			if (value < 0.57) {
				nmDisplayRatio = NmDisplayRatio.Ratio_16_9;
				
			} else if (value < 0.61) {
				nmDisplayRatio = NmDisplayRatio.Ratio_5_3;
				
			} else if(value < 0.67) {
				nmDisplayRatio = NmDisplayRatio.Ratio_3_2;
				
			} else {
				nmDisplayRatio = NmDisplayRatio.Ratio_4_3;
				
			}
			
			if(nmDisplayRatio == NmDisplayRatio.Ratio_Invalid) {
				return NmDisplayRatio.Ratio_3_2;	
			}
			
			ratio = nmDisplayRatio;
			return ratio;
		}
	}
}
