/*
 * Shows a whole number of up to three digits using sprite renderers: numbers[0] holds ones, [1]
 * tens and [2] hundreds. Each digit's sprite is loaded from Battle/Image/<digit>. Update applies
 * tempInt again every frame.
 */
using UnityEngine;

namespace DK.Hero
{
	public class DKNumber : MonoBehaviour {
		public SpriteRenderer[] numbers;
		public int tempInt;

		public void SetValue (int n)
		{
			// Values of 1000 or more clamp to 999.
			if (n >= 1000) {
				n = 999;
			}
			
			// Leading zeros stay hidden. 47 shows 4 in [1] and 7 in [0] with [2] hidden, and zero
			// or a negative value hides all three.
			if (n / 100 > 0) {
				numbers [2].gameObject.SetActive (true);
				numbers [1].gameObject.SetActive (true);
				numbers [0].gameObject.SetActive (true);
				numbers [2].sprite = Resources.Load<Sprite> ("Battle/Image/" + n / 100);
				numbers [1].sprite = Resources.Load<Sprite> ("Battle/Image/" + (n % 100) / 10);
				numbers [0].sprite = Resources.Load<Sprite> ("Battle/Image/" + (n % 10));
			} else if (n / 10 > 0) {
				numbers [1].gameObject.SetActive (true);
				numbers [0].gameObject.SetActive (true);
				numbers [2].gameObject.SetActive (false);
				numbers [1].sprite = Resources.Load<Sprite> ("Battle/Image/" + (n % 100) / 10);
				numbers [0].sprite = Resources.Load<Sprite> ("Battle/Image/" + (n % 10));
			} else if (n > 0) {
				numbers [2].gameObject.SetActive (false);
				numbers [1].gameObject.SetActive (false);
				numbers [0].gameObject.SetActive (true);
				numbers [0].sprite = Resources.Load<Sprite> ("Battle/Image/" + (n % 10));
			} else {
				numbers [2].gameObject.SetActive (false);
				numbers [1].gameObject.SetActive (false);
				numbers [0].gameObject.SetActive (false);
			}
		}
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			SetValue (tempInt);
		}
	}
}
