/*
 * Spins an object about its Y axis at a speed that drag and swipe gestures add to. Unless
 * speedFallOff is off, that speed decays each frame while keeping its sign.
 */
using UnityEngine;

public class PlanetSwipe : MonoBehaviour {
	float swipeSpeedY = 0;
	public bool speedFallOff = true;
	public Space relativeTo = Space.Self;

	public int SwipeSpeedY
	{
		get
		{
			return (int)Mathf.Abs(this.swipeSpeedY);
		}
		set
		{
			this.swipeSpeedY = value;
		}
	}
	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0, Time.deltaTime * swipeSpeedY, 0), relativeTo);
		if (!speedFallOff)
		{
			return;
		}
		float abs = Mathf.Abs(this.swipeSpeedY);
		// The speed shrinks by half per second of frame time, so 100 becomes about 99.17 after a
		// 1/60 s frame.
		abs -= abs * 0.5f * Time.deltaTime;
		if (abs < 0)
		{
			abs = 0;
		}
		this.swipeSpeedY = this.swipeSpeedY > 0 ? abs : -abs;
	}

	public void Swipe(DragGesture gesture)
	{
		Vector2 deltaMove = gesture.DeltaMove;

		float move = -deltaMove.x;
		// A drag of +10 in x adds -4 to the speed.
		move *= 0.4f;

		this.swipeSpeedY += move;
	}

	public void Swipe(SwipeGesture gesture)
	{
		float speed = gesture.Velocity;
		FingerGestures.SwipeDirection direction = gesture.Direction;
		// A velocity of 200 becomes 10; left swipes add it and right swipes subtract it, matching
		// the drag's sign.
		speed *= 0.05f;
		switch (direction)
		{
			case FingerGestures.SwipeDirection.Left:
				Logger.Log("左滑");
				this.swipeSpeedY += speed;
				break;

			case FingerGestures.SwipeDirection.Right:
				Logger.Log("右滑");
				this.swipeSpeedY -= speed;
				break;


			default:
				Logger.Log("未响应的滑动方向", direction);
				break;
		}
	}
}
