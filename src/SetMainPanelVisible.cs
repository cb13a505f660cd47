/*
 * Copies the inspector flags into UIMainPanel's static top and center visibility on Awake, before
 * any Start runs.
 */
using UnityEngine;

public class SetMainPanelVisible : MonoBehaviour {
	public bool topVisible = true;
	public bool centerVisible = true;
	public bool bottomVisible = true;

	void Awake()
	{
		UIMainPanel.TopVisible = topVisible;
		UIMainPanel.CenterVisible = centerVisible;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
