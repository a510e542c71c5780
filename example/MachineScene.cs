/*
 * Builds three roots: the 5x3 reel machine, the spin console and the admin test panel. The machine
 * gets five reel transforms and four prefabs with no Resources path, for the strip, symbol clones
 * and two speed-up animations. It also gets a reward manager, three one-second clips and the
 * buffalo effect. GameConsole_pre is linked to the machine through SlotsObj, so the machine is
 * built first.
 */
using UnityEngine;

/// <summary>
/// The "Machine" scene: a 5x3 machine (Slots_5_3Pre with its five reels "Row_1".."Row_5", the reel
/// strip, clone and speed-up prefabs, and the reward effects), the spin console "GameConsole" and
/// the admin test panel "AdminTest" (buttons "Test1".."Test7" with labels, the speed input).
/// </summary>
public static class MachineScene
{
    public static void Build()
    {
        GameObject slotsObj = new GameObject("Slots_5_3Pre");
        Slots_5_3Pre slots = slotsObj.AddComponent<Slots_5_3Pre>();
        slots.SlotType = 0;
        slots.RowLists = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            slots.RowLists[i] = Scene.Child(slotsObj, "Row_" + (i + 1)).transform;
            // Reels sit 184 apart around the centre: i = 0 to 4 gives x = -368, -184, 0, 184, 368.
            slots.RowLists[i].localPosition = new Vector3(184 * (i - 2), 0, 0);
        }
        slots.RowImgPreObj = Resources.NewPrefab(null);
        slots.RowImgPreObj.AddComponent<Slots_RowPre>();
        slots.SlotClone = Resources.NewPrefab(null);
        slots.SlotClone.AddComponent<UISprite>();
        slots.SlotClone.AddComponent<Slots_Clone>();
        slots.speedUpAnim_pre = Resources.NewPrefab(null);
        slots.speedUpAnim_pre.AddComponent<UISprite>().spriteName = "speedUp";
        slots.speedUpAnim_pre.AddComponent<SpeedUpAnim_pre>();
        slots.FirstSpeedUpAnim_pre = Resources.NewPrefab(null);
        slots.FirstSpeedUpAnim_pre.AddComponent<UISprite>().spriteName = "firstSpeedUp";
        slots.FirstSpeedUpAnim_pre.AddComponent<firstSpeedUpAnim_pre>();
        GameObject rewardObj = Scene.Child(slotsObj, "SlotsReward");
        // The reward sprite starts fully transparent.
        rewardObj.AddComponent<UISprite>().alpha = 0f;
        slots.SlotsReward = rewardObj.AddComponent<SlotsRewardMgr>();
        slots.SpeedSoundDelayDef = AudioClip.Create("SpeedSoundDelayDef", 44100, 1, 44100, false);
        slots.SpeedSoundStopDef = AudioClip.Create("SpeedSoundStopDef", 44100, 1, 44100, false);
        slots.SpeedSoundStopDefB = AudioClip.Create("SpeedSoundStopDefB", 44100, 1, 44100, false);
        BuffaloEffect.Build(slotsObj);

        new GameObject("GameConsole").AddComponent<GameConsole_pre>().SlotsObj = slots;

        GameObject adminObj = new GameObject("AdminTest");
        AdminTest_pre admin = adminObj.AddComponent<AdminTest_pre>();
        admin.buttonObj = new GameObject[7];
        admin.textArr = new UILabel[7];
        for (int i = 0; i < 7; i++)
        {
            admin.buttonObj[i] = Scene.Child(adminObj, "Test" + (i + 1));
            // Buttons Test1 to Test7 start hidden. Each button's Label child UILabel is kept at
            // the same index in textArr.
            admin.buttonObj[i].SetActive(false);
            admin.textArr[i] = Scene.Child(admin.buttonObj[i], "Label").AddComponent<UILabel>();
        }
        admin.Tp = adminObj.AddComponent<TweenPosition>();
        admin.Tp.from = new Vector3(-600, 0, 0);
        admin.Tp.to = new Vector3(0, 0, 0);
        admin.Tp.duration = 0.3f;
        admin.Tp.enabled = false;
        // The panel starts at the tween's from point, x = -600, off to the left. Once the tween is
        // enabled it slides to x = 0 over 0.3 s.
        adminObj.transform.localPosition = admin.Tp.from;
        admin.SpeedInput = Scene.Child(adminObj, "SpeedInput").AddComponent<UIInput>();
    }
}
