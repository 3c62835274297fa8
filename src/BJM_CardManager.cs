/*
 * Builds and updates NGUI card sprites from integer card indices. Awake registers the single
 * instance and picks the face-down sprite for the current room category. GetSpriteName and
 * GetCardIndex convert between indices and sprite names. CreateCard adds sprites with rising depth
 * until ResetNewGame restarts the count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BJM_CardManager : MonoBehaviour 
{
	[SerializeField]
	private UIAtlas atlas;

	// 기본값은 밤의 카드이다.
    [SerializeField]
    private string spritePrefix = "cards_";
	[SerializeField]
	private string hiddenCardSpriteName = "cards_hidden_00";	// 이부분은 Awake에서 카테고리별로 바뀐다.

	[SerializeField]
	private Vector2 cardSize = new Vector2(30, 31);

	/// <summary>
	/// Each created card takes this depth and then increments it, so later cards draw above earlier
	/// ones.
	/// </summary>
	private int spriteDepth;

	// 카테고리별 블랙카드 뒷면 세팅을 위한 선언.
	[SerializeField]
	private CategoryHiddenSpriteName[] categoryHiddenSprite;

    #region Instance
    private static BJM_CardManager instance = null;
    public static BJM_CardManager Instance { get { return instance; } }
    #endregion

    void Awake()
    {
        instance = this;

		// 현재 카테고리를 구한다.
    	int currentCategory = (int)DrareVo.Common.ZalbeZa<GameDataMan>.Instance.GetRoomCategory();

    	// 세팅
    	for( int i = 0; i < categoryHiddenSprite.Length; ++i )	// 카테고리 만큼 for문 돌면서
    	{
    		// The first matching entry wins; with no match the serialized hiddenCardSpriteName is
    		// kept.
    		if( categoryHiddenSprite[i].category == currentCategory )	// 카테고리가 맞으면
    		{
    			hiddenCardSpriteName = categoryHiddenSprite[i].spriteName;
    			break;
    		}
    	}
    }

    void OnDestroy()
    {
        instance = null;
    }

	public void ResetNewGame()
	{
		spriteDepth = 0;
	}

	public Vector3 GetCardSize()
	{
		return new Vector3(cardSize.x, cardSize.y, 1);
	}

	public string GetSpriteName(int cardIndex)
	{
		// Index 52 selects the face-down sprite; any other index becomes the prefix plus two
		// digits, e.g. 7 gives "cards_07" with the default prefix.
		string spriteName = string.Empty;

		// Hidden
		if (cardIndex == 52) {
            spriteName = hiddenCardSpriteName;
        } else {
            spriteName = string.Format("{0}{1:D2}", spritePrefix, cardIndex);
        }

		return spriteName;
	}

    public int GetCardIndex(GameObject card)
    {
        int cardIndex = -1;

        if (card != null) {
            UISprite cardSprite = card.GetComponent<UISprite>();
            if (cardSprite != null) {
                // Reverses GetSpriteName by stripping the prefix and parsing the rest; the default
                // hidden name leaves "hidden_00", which fails to parse and yields -1, as a null
                // card or missing UISprite also does.
                string cardIndexText = cardSprite.spriteName.Replace(spritePrefix, string.Empty);
                if (int.TryParse(cardIndexText, out cardIndex) == false) {
                    cardIndex = -1;
                }
            }
        }

        return cardIndex;
    }

	public GameObject CreateCard(GameObject parent, int cardIndex)
	{
		return CreateCard(parent, GetSpriteName(cardIndex));
	}

	public GameObject CreateCard(GameObject parent, string name)
	{
		UISprite sprite = NGUITools.AddSprite(parent, atlas, name);

		if (sprite != null) {
			sprite.name = name;
			sprite.depth = spriteDepth++;
			sprite.transform.localScale = new Vector3(cardSize.x, cardSize.y, 1);

			return sprite.gameObject;
		}

		return null;
	}

	public IEnumerator SetCard(GameObject cardObj, int card, float delayTime)
	{
		// The wait lets an existing card's face change in place some time after it was created.
		yield return JOB.Manager.Instance.WaitForSeconds(delayTime);

		if (cardObj != null) {
			UISprite sprite = cardObj.GetComponent<UISprite>();
			if (sprite != null) {
				sprite.spriteName = GetSpriteName(card);
			}
		}
	}
}
