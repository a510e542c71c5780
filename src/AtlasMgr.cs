/*
 * Keeps two maps of atlases. The owner map holds one atlas per owner, reused for each sprite that
 * owner shows. The res map holds one atlas per res name, filled by F_ChangeAnimFromTexture2d and
 * read by F_IsResInResDic. Each atlas lives on its own object that is kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds atlas sprites from textures read out of res packs: each owner (a view) has an atlas
/// of its own, and each animation texture an atlas kept by its res name.
/// </summary>
public class AtlasMgr
{
    private Dictionary<string, UIAtlas> m_OwnerAtlas = new Dictionary<string, UIAtlas>();
    private Dictionary<string, UIAtlas> m_ResDic = new Dictionary<string, UIAtlas>();

    public void F_ChangeImageAtlasFromResPack(UISprite sprite, string spriteName, Texture2D texture, string sizeRes, string owner)
    {
        // A missing owner, or an atlas that now compares equal to null, gets a new atlas.
        if (!m_OwnerAtlas.ContainsKey(owner) || m_OwnerAtlas[owner] == null)
        {
            m_OwnerAtlas[owner] = NewAtlas(owner);
        }
        UIAtlas atlas = m_OwnerAtlas[owner];
        UIAtlas.Sprite atlasSprite = atlas.GetSprite(spriteName);
        if (atlasSprite == null)
        {
            atlasSprite = new UIAtlas.Sprite();
            atlasSprite.name = spriteName;
            atlas.spriteList.Add(atlasSprite);
        }
        // The sprite covers the whole texture; for example, 185x185 gives a rect at 0,0 of 185 by
        // 185.
        atlasSprite.outer = new Rect(0, 0, texture.width, texture.height);
        atlas.spriteMaterial.mainTexture = texture;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
    }

    public UIAtlas F_IsResInResDic(string resName)
    {
        return m_ResDic.ContainsKey(resName) ? m_ResDic[resName] : null;
    }

    public UIAtlas F_ChangeAnimFromTexture2d(Texture2D texture, string resName, UIAtlas modelAtlas, string owner)
    {
        UIAtlas atlas = NewAtlas(owner + resName);
        // This is a new list of the model's entries, so later additions leave the model unchanged.
        // A repeated resName builds a fresh atlas and replaces the map entry.
        atlas.spriteList = new List<UIAtlas.Sprite>(modelAtlas.spriteList);
        atlas.spriteMaterial.mainTexture = texture;
        m_ResDic[resName] = atlas;
        return atlas;
    }

    private UIAtlas NewAtlas(string name)
    {
        GameObject atlasObject = new GameObject(name + "Atlas");
        Object.DontDestroyOnLoad(atlasObject);
        return atlasObject.AddComponent<UIAtlas>();
    }
}
