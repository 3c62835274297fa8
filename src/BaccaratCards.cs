/*
 * Shows one playing card on a UISprite by index. Indexes 0 to 51 map to the prefix plus a
 * two-digit number, and any value outside that range is stored as the back index and drawn with
 * the hidden-card sprite.
 */
using UnityEngine;
using DrareVo.Common;
using App.Models;
using BaccaratLogic;

public class BaccaratCards : MonoBehaviour
{
	[SerializeField]
	UISprite sprite;

		private const string spritePrefix = "cards_";
		private const string spriteHidecardName = "cards_hidden_02";

		public const int minIndex = 0;
		public const int maxIndex = 51;
		public const int backIndex = 52;
		
	private int index = backIndex;
	public PokerLogic.PokerCard card = new PokerLogic.PokerCard();
		
		public void SetIndex(int idx)
		{
			// Example: SetIndex(7) selects "cards_07", while SetIndex(60) or SetIndex(-1) stores
			// 52, so IsBack returns true.
			this.index = (idx < minIndex || idx > maxIndex) ? backIndex : idx;
			this.SetCardSpriteIndex(this.index);
		}
		
		public int GetIndex()
		{
			return this.index;
		}
		
		public bool IsBack()
		{
			return this.GetIndex() == backIndex;
		}


	public void SetCardColor(Color color)
	{
		if( sprite != null )
			sprite.color = color;
	}

		private void SetCardSpriteIndex(int idx)
		{
			string spriteName = string.Empty;
			if (idx < minIndex || idx > maxIndex) {
				spriteName = string.Format("{0}", spriteHidecardName);
			} else {
				spriteName = string.Format("{0}{1:D2}", spritePrefix, idx);
			}
			
		
		if( sprite != null ) sprite.spriteName = spriteName;
		}

	private void Update()
	{
	}

}
