/*
 * Shows a bonus label and forwards its click to the GiftSystem_pre on the object passed to
 * BagInfo.
 */
using UnityEngine;

public class ADFriendInfo_pre : MonoBehaviour 
{
	public UILabel bonus;
	GameObject father;
	public void BagInfo( string tmpBonus ,GameObject tmpFather){

		bonus.text = tmpBonus;
		father = tmpFather;
	}
    void OnClickButton()
    {
		father.GetComponent<GiftSystem_pre>().OnClickAD();


    }



}
