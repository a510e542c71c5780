using UnityEngine;

/// <summary>
/// The "Scence" scene: the lobby view with its inspector fields, art blank; and the avatar
/// icons under Resources "Icon/N".
/// </summary>
public static class LobbyScene
{
    public static void Build()
    {
        for (int i = 0; i < 6; i++)
        {
            Texture2D icon = new Texture2D(185, 185);
            icon.name = i.ToString();
            Resources.Register("Icon/" + i, icon);
        }
        GameObject viewObj = new GameObject("ScenceView");
        ScenceView view = viewObj.AddComponent<ScenceView>();
        view.BackGround = Scene.Child(viewObj, "BackGround").AddComponent<UISprite>();
        view.BackGroundAtlas = Scene.Child(viewObj, "BackGroundAtlas").AddComponent<UIAtlas>();
        foreach (string name in new[] { "big_bg", "big_bg_snow", "big_bg_newyear", "big_bg_Love" })
        {
            UIAtlas.Sprite sprite = new UIAtlas.Sprite();
            sprite.name = name;
            view.BackGroundAtlas.spriteList.Add(sprite);
        }
        view.slotsAtlasArr = new[] { Scene.Child(viewObj, "SlotsAtlas").AddComponent<UIAtlas>() };
        view.SnowDown = Hidden(viewObj, "SnowDown");
        view.SnowDownEff = Hidden(viewObj, "SnowDownEff");
        view.ScencePanelFather = Hidden(viewObj, "ScencePanelFather");
        view.Center = Scene.Child(view.ScencePanelFather, "Center");
        view.CheckMisInfoBg = Hidden(viewObj, "CheckMisInfoBg");
        view.CheckMisDownLoadBg = Hidden(viewObj, "CheckMisDownLoadBg");
        view.waitAnim = Hidden(viewObj, "waitAnim");
        view.SenceAdObj = Hidden(viewObj, "SenceAdObj");
        view.SettingPanel = Hidden(viewObj, "SettingPanel");
        view.SettingEff = Hidden(view.SettingPanel, "SettingEff");
        view.ControlPanel = Scene.Child(viewObj, "ControlPanel");
        view.SVipCard = Scene.Child(view.ControlPanel, "SVipCard").AddComponent<UISprite>();
        view.ExpLabX2 = Scene.Child(view.ControlPanel, "ExpLabX2").AddComponent<UILabel>();
        view.HeadIcon = Scene.Child(view.ControlPanel, "HeadIcon").AddComponent<UITexture>();
        view.FBkuang = Scene.Child(view.ControlPanel, "FBkuang");
        view.PigIdel = Scene.Child(view.ControlPanel, "PigIdel").AddComponent<UISprite>();
        view.PigEff = Hidden(view.ControlPanel, "PigEff");
        view.PigMult = new[] { Hidden(view.PigEff, "PigMult_0"), Hidden(view.PigEff, "PigMult_1"), Hidden(view.PigEff, "PigMult_2") };
        view.BGSound = new[] { AudioClip.Create("LobbyBG", 44100 * 60, 1, 44100, false), AudioClip.Create("LobbyBG_3", 44100 * 60, 1, 44100, false) };
    }

    private static GameObject Hidden(GameObject parent, string name)
    {
        GameObject obj = Scene.Child(parent, name);
        obj.SetActive(false);
        return obj;
    }
}
