/*
 * On Awake, gives each buffalo tween a random start height and a path 170 units straight down,
 * then activates it.
 */
using UnityEngine;

public class BuffaloEff_pre : MonoBehaviour
{

    //牛Tf
    public TweenPosition[] buffaloTf;

    // Use this for initialization
    void Awake()
    {
        for (int loop = 0; loop < buffaloTf.Length; loop++)
        {

            // The integer overload of Random.Range excludes the maximum, so y falls in -150..19.
            // For example, 0 gives a tween from 0 to -170.
            int BuffaloRandom = Random.Range(-150, 20);
            buffaloTf[loop].gameObject.transform.localPosition =  new Vector3(buffaloTf[loop].gameObject.transform.localPosition.x, BuffaloRandom, 0);
            buffaloTf[loop].from = new Vector3(buffaloTf[loop].gameObject.transform.localPosition.x, BuffaloRandom, 0);
            buffaloTf[loop].to = new Vector3(buffaloTf[loop].gameObject.transform.localPosition.x, BuffaloRandom - 170, 0);
            buffaloTf[loop].gameObject.SetActive(true);
        }
    }
}
