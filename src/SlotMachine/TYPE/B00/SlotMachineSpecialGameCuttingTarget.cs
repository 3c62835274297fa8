/*
 * Base for the sliceable target: its hooks are empty virtuals, and OnSpriteSliced plays the
 * cutting sound and forwards a Cutting message to eventReceiver.
 */
using SlotMachine.Common;
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
public class SlotMachineSpecialGameCuttingTarget : MonoBehaviour
{
    [SerializeField] GameObject eventReceiver = null;
   
    private SlotMachine Machine { get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; } }

    public virtual void Reset() { }
    public virtual void IncreaseGauge(int gaugeSection) { }
    public virtual void DecreaseGauge(int gaugeSection) { }
    public virtual void PlaySectionAni(bool increase, int gaugeSection) { }
    public virtual void PlayFinishAni() { }
    /// <summary>
    /// Disabling the collider stops further slices.
    /// </summary>
    public virtual void StopAni(bool end)
    {
        GetComponent<Collider2D>().enabled = false;          
    }

    protected virtual void OnSpriteSliced(object message)
    {
        var Dummy = SoundSystem.Instance.PlaySound(Machine.SpecialGameCuttingSound);

        // DontRequireReceiver avoids an error if eventReceiver has no Cutting method.
        eventReceiver.SendMessage("Cutting", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// SlotMachineSpecialGameFinish.Run skips its open animation for this negative default.
    /// </summary>
    public virtual int GetCuttingResult() { return -1; }
    }
}
