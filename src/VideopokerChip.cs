/*
 * After its animation ends, the chip waits briefly, moves under the pot object, keeps its local x
 * and y but sets z to 0, and tells its sprite that the parent changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VideopokerChip : MonoBehaviour {
    public void OnAnimationComplete()
    {
        StartCoroutine(Carrying());
    }

    IEnumerator Carrying()
    {
        // wait for animation end
        yield return new WaitForSeconds (0.01f);
		gameObject.transform.parent = Videopoker.Instance.MG.potScript.pot.transform;

		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0.0f);

		gameObject.GetComponent <UISprite> ().ParentHasChanged ();
    }
}
