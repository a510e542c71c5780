using UnityEngine;

/// <summary>
/// Builds atlas sprites from textures read out of res packs.
/// </summary>
public class AtlasMgr
{
    public void F_ChangeImageAtlasFromResPack(UISprite sprite, string spriteName, Texture2D texture, string sizeRes, string owner)
    {
    }

    public UIAtlas F_IsResInResDic(string resName)
    {
        return null;
    }

    public UIAtlas F_ChangeAnimFromTexture2d(Texture2D texture, string resName, UIAtlas modelAtlas, string owner)
    {
        return null;
    }
}
