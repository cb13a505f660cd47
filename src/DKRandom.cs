/*
 * Component whose Start and Update callbacks are empty, so it does nothing.
 */
using UnityEngine;

public class DKRandom : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
}
