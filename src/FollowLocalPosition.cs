using UnityEngine;

/// <summary>
/// Runs in the editor too, so the copied position shows while editing scenes.
/// </summary>
[ExecuteInEditMode]
public class FollowLocalPosition : MonoBehaviour {
	public Transform target;
	
	// use this for initialization
	void Start () {
	
	}
	
	// update is called once per frame
	void Update () {
        if (target == null)
            return;
        transform.localPosition = target.localPosition;
	}
}
