// Stand-in for FingerGestures: while an active FingerGestures component exists, recognizers send their
// gestures (OnTap, OnDrag, OnSwipe) to their object; the gestures are made from the player's commands.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection { None = 0, Right = 1, Left = 2, Up = 4, Down = 8 }

    /// <summary>Sends the gesture to every active recognizer of its kind; false when gestures are off.</summary>
    public static bool Fire<R>(Gesture gesture) where R : GestureRecognizer
    {
        if (FindObjectOfType<FingerGestures>() == null) return false;
        foreach (var r in FindObjectsOfType<R>())
            if (r.enabled) r.gameObject.SendMessage(r.MessageName, gesture, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class Gesture
{
    public Vector2 Position;
}

public class TapGesture : Gesture
{
    public int Taps = 1;
}

public class DragGesture : Gesture
{
    public ContinuousGesturePhase Phase;
    public Vector2 DeltaMove;
}

public class SwipeGesture : Gesture
{
    public float Velocity;
    public FingerGestures.SwipeDirection Direction;
}

public abstract class GestureRecognizer : MonoBehaviour
{
    public abstract string MessageName { get; }
}
public class TapRecognizer : GestureRecognizer { public override string MessageName { get { return "OnTap"; } } }
public class DragRecognizer : GestureRecognizer { public override string MessageName { get { return "OnDrag"; } } }
public class SwipeRecognizer : GestureRecognizer { public override string MessageName { get { return "OnSwipe"; } } }
