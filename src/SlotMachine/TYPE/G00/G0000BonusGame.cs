/*
 * Handles one pick in the bonus game. After the guards pass, it locks input and decides whether
 * the picked tile resolves as a B item or an A item. It then sends that choice in a ChatLine to
 * the server and plays the pick sound.
 */
using UnityEngine;

using SlotMachine.Common;
using App.Models;

namespace SlotMachine.TYPE.G00
{
	public class G0000BonusGame : SlotMachineBonusGame
	{
		protected override void Picking(SlotMachineBonusGameGroupItem item)
		{
			if ( !Interactive )
				return;

			if ( null == item )
				return;

			int index = ActiveGroup.GetPickIndex(item);
			if ( index < 0 )
				return;

			G0000BonusGameGroup group = ActiveGroup as G0000BonusGameGroup;
			if ( null == group )
				return;

			// Cleared before sending, so further picks return early until Interactive is set
			// again.
			Interactive = false;

			ChatLine			nfy = new ChatLine();
            // This is the chance in percent, rounded to the nearest whole number. For example, 2 C
            // items among 5 pickable gives 2/5*100+0.5 = 40.5, which truncates to 40.
            int hitAcRate = (int)((float)group.GetAvailableCCount() / (float)ActiveGroup.GetPickableCount() * 100f + 0.5f);
            // B is forced when no A items remain. Otherwise B is chosen only if B items remain and
            // the 0-99 roll is below the rate.
            if (group.GetAvailableACount() <= 0 || (group.GetAvailableBCount() > 0 && Random.Range(0, 100) < hitAcRate))
            {
                //! A/C 항목 선택
                nfy.Channel = index;					//! 고른 버튼
                nfy.IsMuted = false;					//! 정답 여부
                nfy.Text = group.PickTileB(index);	//! 결정된 정보(B 항목)
                Server.SendToGRC( GroupId.bsc2gr_sl_11, 6, nfy );
            }
            else
            {
                //! A/B 항목 선택
                nfy.Channel = index;					//! 고른 버튼
                nfy.IsMuted = true;						//! 정답 여부
                nfy.Text = group.PickTileA(index);	//! 결정된 정보(A 항목)
                Server.SendToGRC( GroupId.bsc2gr_sl_11, 6, nfy );
            }
			
			//! 항목 선택 완료
			AudioSource audioSource = SoundSystem.Instance.PlaySound(Sound.BonusItemPickingSound.clip, 0f, false, false);
		}
	}
}
