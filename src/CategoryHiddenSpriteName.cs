using System;

/// <summary>
/// 画像をSpriteする時に
/// これのspriteNameを読み込む
/// </summary>
[Serializable]
public class CategoryHiddenSpriteName
{
	/// <summary>
	/// Renaming these public fields drops values designers already set in the editor.
	/// </summary>
	public int category;
	public string spriteName;
}
