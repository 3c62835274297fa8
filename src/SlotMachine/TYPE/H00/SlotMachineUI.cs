/*
 * Opens and closes a UI panel, with optional open and close clips. Show(true) activates the
 * object, calls Show(true) on enableObjects and Show(false) on disableObjects, then plays the open
 * clip. Show(false) plays the close clip and schedules HideObject after the clip's length. It
 * hides at once when there is no Animation or no close clip. OnDisable cancels any hide still
 * scheduled.
 */
using UnityEngine;

namespace SlotMachine.TYPE.H00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineUI")]
	public class SlotMachineUI : MonoBehaviour
	{
        [SerializeField]
		Animation showingFx;
        [SerializeField]
        AnimationClip openAnimation;
        [SerializeField]
        AnimationClip closeAnimation;
        [SerializeField]
        SlotMachineUI[] enableObjects;
        [SerializeField]
        SlotMachineUI[] disableObjects;

        public void Reset()
        {
            this.gameObject.SetActive(false);
        }


        public void Show(bool show)
        {
            // Acts on a state change, or on a show request while a delayed hide is pending. For
            // example, Show(true) during a close clip reopens the panel.
            if(this.gameObject.activeSelf != show || (show == true && this.IsInvoking("HideObject")))
            {
                if(show == true)
                {
                    this.gameObject.SetActive(true);
                    // Drops the pending hide, so a panel reshown mid-close is not turned off when
                    // the old timer fires.
                    this.CancelInvoke("HideObject");

                    // 함께 보여야하는 항목들은 켜고,...
                    if(enableObjects != null && enableObjects.Length > 0)
                    {
                        // This object is already active here. A listed panel that lists this one
                        // back therefore finds it active and stops the recursion.
                        for(int i=0; i<enableObjects.Length; i++)
                        {
                            enableObjects[i].Show(true);
                        }                        
                    }

                    // 비활성 시켜야하는 항목들 끄고...
                    if(disableObjects != null && disableObjects.Length > 0)
                    {
                        for(int i=0; i<disableObjects.Length; i++)
                        {
                            disableObjects[i].Show(false);
                        }                        
                    }

                    if(showingFx != null)
                    {
                        if(openAnimation != null)
                        {
                            bool ret = showingFx.Play(openAnimation.name);
                        }
                    }
                }
                else
                {
                    if(showingFx != null)
                    {
                        if(closeAnimation != null)
                        {
                            bool ret = showingFx.Play(closeAnimation.name);

                            // 애니메이션 처리가 끝난후 이기 때문에 Invoke로 처리하자.
                            this.Invoke("HideObject", closeAnimation.length);
                        }
                        else
                        {
                            HideObject();
                        }
                    }
                    else
                    {
                        HideObject();
                    }
                }
            }
        }

        public void Hide()
        {
            this.Show(false);
        }

        private void HideObject()
        {
            this.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Removes every pending Invoke, so a scheduled HideObject cannot fire after the panel
            // is disabled.
            this.CancelInvoke();
        }
    }
}
