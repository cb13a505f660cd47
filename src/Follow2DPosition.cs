using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the follower tracks while the scene is edited.
/// </summary>
[ExecuteInEditMode]

public class Follow2DPosition : MonoBehaviour
{
	public Transform target;
	public Vector3 positionOffset;
	public float factor = 1f;

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		if (target == null)
		{
			return;
		}
		Vector3 o = target.transform.localPosition;
		// Depth comes only from positionOffset.z; the target's z is ignored.
		o.z = 0;

		transform.localPosition = o * factor + positionOffset;
	}
}
