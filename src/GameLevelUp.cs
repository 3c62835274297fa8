using DataPool;
using UnityEngine;

/// <summary>
/// The level-up popup of a game room (prefab "Prefabs/LevelUp2"). Other popups wait while it is
/// visible. It opens when the player's level rises (MyInfo.onLevelUp) with the new level and the
/// level-up's chips, and closes by its button.
/// </summary>
public class GameLevelUp : PopupBase<GameLevelUp>
{
	[SerializeField]
	UILabel levelLabel = null;

	[SerializeField]
	UILabel rewardLabel = null;

	bool levelUp;

	protected override void Awake()
	{
		base.Awake();
		MyInfo.Instance.onLevelUp += OnLevelUp;
	}

	protected override void Start()
	{
		base.Start();
		if (!levelUp)
			Visible(false);
	}

	protected override void OnDestroy()
	{
		if (MyInfo.IsActive)
			MyInfo.Instance.onLevelUp -= OnLevelUp;
		base.OnDestroy();
	}

	void OnLevelUp(int level)
	{
		levelUp = true;
		levelLabel.text = level.ToString();
		rewardLabel.text = CommonTools.MoneyFormat(MyInfo.Instance.LevelUpReward, MoneyType.Normal);
		Debug.Log("[GameLevelUp] level " + level);
		Visible(true);
	}
}
