/*
 * Relays AnimEnd to Obj by sending it a message named FunName, if Obj is set.
 */
using UnityEngine;


public class AnimMsger : MonoBehaviour
{
    public GameObject Obj;
    public string FunName;
    void AnimEnd()
    {
        if (Obj != null)
        {
            Obj.SendMessage(FunName);
        }
    }

    public AnimMsger()
    {

    }
}
