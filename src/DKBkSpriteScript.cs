/*
 * Scales this object uniformly at Start to fit the screen's aspect ratio, always treating the
 * screen as portrait.
 */
using UnityEngine;

public class DKBkSpriteScript : MonoBehaviour
{
    void AutoFill()
    {
        int desWidth = Screen.currentResolution.width;
        int desHeight = Screen.currentResolution.height;

        // The window size overwrites the monitor resolution read above, so only Screen.width and
        // Screen.height count.
        desWidth = Screen.width;
        desHeight = Screen.height;
        if (desWidth > desHeight)
        {
            int tempValue = desHeight;
            desHeight = desWidth;
            desWidth = tempValue;
        }

        if (desWidth < desHeight)
        {
            float factor = desWidth * 1.0f / desHeight;

            // Example: 720x1280 gives 0.5625 / 0.5625 + 0.2 = 1.2; 768x1024 gives 0.75 / 0.5625 +
            // 0.2 ≈ 1.53; a square screen leaves the scale unchanged.
            factor = factor / 0.5625f + 0.2f;
            transform.localScale = new Vector3(factor, factor, factor);

        }
        else
        {

        }

    }
	// Use this for initialization
	void Start ()
    {
        AutoFill();
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
