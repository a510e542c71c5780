using UnityEngine;

/// <summary>
/// Plays a frame animation and reports the end of each pass.
/// </summary>
public class AnimHandle
{
    public void F_Update()
    {
    }

    public void F_StopPlayAnim()
    {
    }

    public void F_StartPlayAnim(bool loop, bool flag, GameObject callbackObj, string callbackFun)
    {
    }
}
