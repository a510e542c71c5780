using UnityEngine;

/// <summary>
/// The machine scene's buffalo effect: BuffaloEff_pre with three buffaloes, each a looping
/// TweenPosition on an inactive object.
/// </summary>
public static class BuffaloEffect
{
    public static void Build(GameObject parent)
    {
        GameObject effObj = Scene.Child(parent, "BuffaloEff");
        BuffaloEff_pre eff = effObj.AddComponent<BuffaloEff_pre>();
        eff.buffaloTf = new TweenPosition[3];
        for (int i = 0; i < eff.buffaloTf.Length; i++)
        {
            GameObject buffalo = Scene.Child(effObj, "Buffalo_" + i);
            buffalo.transform.localPosition = new Vector3(-300 + 300 * i, 0, 0);
            buffalo.SetActive(false);
            eff.buffaloTf[i] = buffalo.AddComponent<TweenPosition>();
            eff.buffaloTf[i].style = UITweener.Style.Loop;
            eff.buffaloTf[i].duration = 2f;
        }
    }
}
