using UnityEngine;

/// <summary>
/// This script makes it possible for a sprite to be tiled.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// The type is always Tiled, whatever type is set elsewhere.
	/// </summary>
	public override UISprite.Type type { get { return UISprite.Type.Tiled; } }
}
