// Stand-in for NGUI (the Unity UI widget library; global namespace), its 2.x-era widgets as src
// uses them: UIWidget (depth, alpha, MakePixelPerfect), UILabel (text, font), UISprite (atlas,
// spriteName, type), UISlicedSprite, UITexture (material, mainTexture), UIAtlas (sprite list,
// spriteMaterial), UIFont, UIInput (text) and UISlider (sliderValue). Nothing is drawn: the
// widgets hold their values. As in NGUI 2, a widget's size is its transform's localScale, which
// MakePixelPerfect sets from the sprite or texture's pixel size.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    internal int m_Depth;
    internal float m_Alpha = 1f;

    public int depth
    {
        get { return m_Depth; }
        set { m_Depth = value; }
    }

    /// <summary>Opacity, 0 to 1.</summary>
    public float alpha
    {
        get { return m_Alpha; }
        set { m_Alpha = Math.Clamp(value, 0f, 1f); }
    }

    /// <summary>Rounds the position to whole pixels; sprites and textures also take their pixel size.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
    }

    internal void SetPixelSize(float width, float height)
    {
        if (width > 0 && height > 0)
        {
            transform.localScale = new Vector3(width, height, 1f);
        }
    }
}

public class UILabel : UIWidget
{
    internal string m_Text = string.Empty;
    internal UIFont m_Font;

    public string text
    {
        get { return m_Text; }
        set { m_Text = value ?? string.Empty; }
    }

    public UIFont font
    {
        get { return m_Font; }
        set { m_Font = value; }
    }
}

public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled
    }

    internal UIAtlas m_Atlas;
    internal string m_SpriteName = string.Empty;
    internal Type m_Type = Type.Simple;

    public UIAtlas atlas
    {
        get { return m_Atlas; }
        set { m_Atlas = value; }
    }

    public string spriteName
    {
        get { return m_SpriteName; }
        set { m_SpriteName = value ?? string.Empty; }
    }

    public virtual Type type
    {
        get { return m_Type; }
        set { m_Type = value; }
    }

    /// <summary>A simple sprite takes the size of its sprite in the atlas.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (type != Type.Simple || m_Atlas == null)
        {
            return;
        }
        UIAtlas.Sprite sprite = m_Atlas.GetSprite(m_SpriteName);
        if (sprite != null)
        {
            SetPixelSize(sprite.outer.width, sprite.outer.height);
        }
    }
}

public class UISlicedSprite : UISprite
{
    public override UISprite.Type type
    {
        get { return UISprite.Type.Sliced; }
    }
}

public class UITexture : UIWidget
{
    internal Material m_Material;

    /// <summary>The widget's material (made on first use when none was set).</summary>
    public Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material();
            }
            return m_Material;
        }
        set { m_Material = value; }
    }

    public Texture mainTexture
    {
        get { return material.mainTexture; }
        set { material.mainTexture = value; }
    }

    /// <summary>Takes the pixel size of its texture.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex != null)
        {
            SetPixelSize(tex.width, tex.height);
        }
    }
}

public class UIAtlas : MonoBehaviour
{
    /// <summary>One sprite of the atlas: its name and its rectangle on the atlas texture, in pixels.</summary>
    [Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
    }

    internal Material m_Material;
    internal List<Sprite> m_Sprites = new List<Sprite>();

    /// <summary>The material holding the atlas texture (made on first use when none was set).</summary>
    public Material spriteMaterial
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material();
            }
            return m_Material;
        }
        set { m_Material = value; }
    }

    public List<Sprite> spriteList
    {
        get { return m_Sprites; }
        set { m_Sprites = value ?? new List<Sprite>(); }
    }

    public Sprite GetSprite(string name)
    {
        foreach (Sprite s in m_Sprites)
        {
            if (s != null && s.name == name)
            {
                return s;
            }
        }
        return null;
    }

    /// <summary>The names of all its sprites.</summary>
    public List<string> GetListOfSprites()
    {
        List<string> names = new List<string>();
        foreach (Sprite s in m_Sprites)
        {
            if (s != null)
            {
                names.Add(s.name);
            }
        }
        return names;
    }
}

public class UIFont : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
    internal string m_Text = string.Empty;

    public string text
    {
        get { return m_Text; }
        set { m_Text = value ?? string.Empty; }
    }
}

public class UISlider : MonoBehaviour
{
    internal float m_Value = 1f;

    /// <summary>The slider's position, 0 to 1 (values outside are clamped, as NGUI).</summary>
    public float sliderValue
    {
        get { return m_Value; }
        set { m_Value = Math.Clamp(value, 0f, 1f); }
    }
}
