/*
 * Passes a touch to the linked stand info only when an inventory exists and is not moving.
 */
using UnityEngine;

public class DKHeroTouch : MonoBehaviour
{
	public DKStandInfo standinfo;
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	public void DoMouseDown(){
		if(DKInventory.current!=null && !DKInventory.current.isMoveing() &&standinfo!=null){
			standinfo.OnHeroTouchEvent();
		}
	}
}
