using UnityEngine;

/// <summary>
/// Holds the selected background area, which starts as LIGHT.
/// </summary>
public class DKInventoryBK : MonoBehaviour
{
	private BLOCK_TYPE currSelectArea = BLOCK_TYPE.LIGHT;

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowBackGround(int index){
	}
}
