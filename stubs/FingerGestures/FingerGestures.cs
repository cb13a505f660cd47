// Stand-in for FingerGestures: the singleton component that the game switches on and off.
using UnityEngine;

public class FingerGestures : MonoBehaviour { }
