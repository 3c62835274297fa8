/*
 * Shows a "+amount" popup drawn from a per-prefab pool. Create reuses a pooled object or
 * instantiates one, places it under root and sets its text. Each popup returns itself to the pool
 * once its Animation stops playing, or sooner when Clear is called for its root.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineBonusGameMoneyPopup : MonoBehaviour
    {
        /// <summary>
        /// Pools are static, keyed by prefab name and shared by every root; new clones keep the
        /// prefab's name so Recycle finds the right stack.
        /// </summary>
        private static Dictionary<string, Stack<GameObject>> objectCache = new Dictionary<string, Stack<GameObject>>();

        private Animation _animation;
        public static void Create(Transform root, GameObject prefabObject, Vector3 position, long money)
        {
            if (!objectCache.ContainsKey(prefabObject.name))
            {
                objectCache.Add(prefabObject.name, new Stack<GameObject>());
            }

            GameObject prefab = null;

            if (objectCache[prefabObject.name].Count == 0)
            {
                prefab = (GameObject)Instantiate(prefabObject);
                prefab.name = prefabObject.name;
            }
            else
            {
                prefab = objectCache[prefabObject.name].Pop();
            }

			prefab.transform.parent = root;
			prefab.SetActive(true);
			prefab.transform.localScale = prefabObject.transform.localScale;
			prefab.transform.localPosition = position;

			string text = CommonTools.MoneyFormat(money, MoneyCurrency.None, MoneyType.Normal, true, false);
			// An amount whose normal formatting is longer than 5 characters is reformatted in the
			// OneUnit style.
			if (text.Length > 5) text = CommonTools.MoneyFormat(money, MoneyCurrency.None, MoneyType.OneUnit, true, false);
			prefab.GetComponent<UISpriteText>().Text = string.Format("+{0}", text);
		}
		/// <summary>
		/// Returns every popup still showing under root to its pool.
		/// </summary>
		public static void Clear(Transform root)
		{
			if (root == null) return;
			for (int i = 0; i < root.childCount; ++i)
			{
				GameObject popupObject = root.GetChild(i).gameObject;
				if (popupObject.activeSelf && objectCache.ContainsKey(popupObject.name)) Recycle(popupObject);
			}
		}
		public static void Recycle(GameObject popupObject)
		{
            popupObject.SetActive(false);
			// The name must already be a pool key, so only objects made by Create can be recycled
			// here.
			objectCache[popupObject.name].Push(popupObject);
		}
		void Awake()
		{
			_animation = GetComponent<Animation>();
		}
		
		void Update()
		{
			if (_animation.isPlaying == false)
			{
				Recycle(gameObject);
			}
		}
	}

}
