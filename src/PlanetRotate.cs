using UnityEngine;

public class PlanetRotate : MonoBehaviour {
	public float speedX;
	public float speedY;
	public float speedZ;
	public Space relativeTo = Space.Self;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Speeds are in degrees per second; deltaTime keeps the rotation independent of frame
		// rate.
		transform.Rotate(new Vector3(Time.deltaTime * speedX, Time.deltaTime * speedY, Time.deltaTime * speedZ), relativeTo);
	}
}
