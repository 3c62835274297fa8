using UnityEngine;

/// <summary>
/// The level-up popup of a game room (prefab "Prefabs/LevelUp2"). Other popups wait while it is
/// visible.
/// </summary>
public class GameLevelUp : PopupBase<GameLevelUp>
{
}
