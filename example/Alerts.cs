/*
 * Builds the FreeSpinEnd and FreeBet alert prefabs under "Alert/" plus the style name, the path
 * AlertMgr.F_ShowAlert loads before it instantiates an alert. Each builder makes a root and adds
 * the view component. It then fills the view's fields with children made by Scene.Child, so each
 * field refers to an object of the same name. Parts the view reveals later start inactive, and the
 * tweens that are not meant to play on open start disabled.
 */
using UnityEngine;

/// <summary>
/// The alert prefabs that AlertMgr opens from Resources "Alert/STYLE" (art blank).
/// </summary>
public static class Alerts
{
    public static void Register()
    {
        RegisterFreeSpinEnd();
        RegisterFreeBet();
    }

    private static void RegisterFreeSpinEnd()
    {
        GameObject root = Resources.NewPrefab("Alert/FreeSpinEnd");
        FreeSpinEnd_pre view = root.AddComponent<FreeSpinEnd_pre>();
        // On open the alert grows from zero scale over 0.5 s.
        TweenScale open = root.AddComponent<TweenScale>();
        open.from = Vector3.zero;
        open.duration = 0.5f;
        view.StartEffList = new GameObject[3];
        view.FirstObj = Scene.Child(root, "FirstObj");
        view.FreeTime = Label(view.FirstObj, "FreeTime");
        view.WinGold = Label(view.FirstObj, "WinGold");
        view.SecondObj = Scene.Child(root, "SecondObj");
        // The second page starts hidden, so only FirstObj's labels show when the alert opens.
        view.SecondObj.SetActive(false);
        view.StartBG = Scene.Child(view.SecondObj, "StartBG").AddComponent<UISprite>();
        view.FreeTime2 = Label(view.SecondObj, "FreeTime2");
        view.WinGold2 = Label(view.SecondObj, "WinGold2");
        view.StartBox = Scene.Child(root, "StartBox");
        // This fade tween sits on StartBox and starts disabled, so it does not run when the prefab
        // is instantiated until the view enables it.
        view.AutoEnd = view.StartBox.AddComponent<TweenAlpha>();
        view.AutoEnd.enabled = false;
        view.WinMore = Scene.Child(view.StartBox, "WinMore");
        view.WinMore.SetActive(false);
        view.font = Scene.Child(root, "Font").AddComponent<UIFont>();
        // One second long: 44100 mono samples at 44100 Hz.
        view.SoundEff = AudioClip.Create("FreeSpinEndEff", 44100, 1, 44100, false);
    }

    private static void RegisterFreeBet()
    {
        GameObject root = Resources.NewPrefab("Alert/FreeBet");
        FreeBet_pre view = root.AddComponent<FreeBet_pre>();
        view.EffListsFather = Scene.Child(root, "EffListsFather");
        // Effects appends the index to the name, so this gives 11 children "EffLists0" to
        // "EffLists10" under EffListsFather. The lists below end their names in "_", as in
        // "EffMaxLists2_0".
        view.EffLists = Effects(view.EffListsFather, "EffLists", 11);
        view.EffMaxLists = Effects(root, "EffMaxLists", 10);
        view.EffMaxLists2 = Effects(root, "EffMaxLists2_", 4);
        view.EffMaxLists3 = Effects(root, "EffMaxLists3_", 5);
        view.EffMaxLists4 = Effects(root, "EffMaxLists4_", 5);
        view.Father = Scene.Child(root, "Father");
        // Everything under Father stays inactive in the hierarchy until Father is shown.
        view.Father.SetActive(false);
        view.FatherValue = Scene.Child(view.Father, "FatherValue");
        view.StartLab = Label(view.FatherValue, "StartLab");
        view.EndLab = Label(view.FatherValue, "EndLab");
        view.ImgFreeBetMain = Scene.Child(view.FatherValue, "ImgFreeBetMain").AddComponent<UISprite>();
        view.ImgFreeBetMain2 = Scene.Child(view.FatherValue, "ImgFreeBetMain2").AddComponent<UISprite>();
        view.ImgFreeBet = Scene.Child(view.FatherValue, "ImgFreeBet").AddComponent<UISprite>();
        view.MidPos = view.ImgFreeBetMain2.gameObject.AddComponent<TweenPosition>();
        view.MidScale = view.ImgFreeBetMain2.gameObject.AddComponent<TweenScale>();
        view.RightScale = view.EndLab.gameObject.AddComponent<TweenScale>();
        // The chained assignment disables all three tweens, so none plays on open.
        view.MidPos.enabled = view.MidScale.enabled = view.RightScale.enabled = false;
        view.FreeBetAtlas = Scene.Child(root, "FreeBetAtlas").AddComponent<UIAtlas>();
        view.NewEff = Scene.Child(root, "NewEff");
        view.NewEff.SetActive(false);
        // The tag lets code find this child by tag instead of through a view field.
        Scene.Child(root, "SlotsAndReward").tag = "SlotsAndReward";

        // The worm animation is a separate prefab with no Resources path, reachable only through
        // IconAdnimWormAnim.
        GameObject worm = Resources.NewPrefab(null);
        FreeBetAnim_pre anim = worm.AddComponent<FreeBetAnim_pre>();
        anim.AnimSprite = worm.AddComponent<UISprite>();
        anim.AnimSprite.atlas = worm.AddComponent<UIAtlas>();
        // This makes eight sprites, "8_0" to "8_3" and "9_0" to "9_3". A prefix filter like
        // AnimHandle.F_InitAnim's picks four frames for either icon, which at 0.1 s a frame is 0.4
        // s a pass.
        foreach (string icon in new[] { "8_", "9_" })
        {
            for (int i = 0; i < 4; i++)
            {
                anim.AnimSprite.atlas.spriteList.Add(new UIAtlas.Sprite { name = icon + i });
            }
        }
        anim.FrameTime = 0.1f;
        view.IconAdnimWormAnim = worm;
    }

    /// <summary>
    /// Makes a named child under parent and returns the UILabel added to it.
    /// </summary>
    private static UILabel Label(GameObject parent, string name)
    {
        return Scene.Child(parent, name).AddComponent<UILabel>();
    }

    /// <summary>
    /// Returns count new inactive children named name plus index, in index order; a count of 0
    /// gives an empty array.
    /// </summary>
    private static GameObject[] Effects(GameObject parent, string name, int count)
    {
        GameObject[] list = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            list[i] = Scene.Child(parent, name + i);
            list[i].SetActive(false);
        }
        return list;
    }
}
