using UnityEngine;
using DK.Data;

namespace DK.Hero
{
	/// <summary>
	/// Forwards a paid check-in to the shared DKCheckInData. This component holds no check-in state
	/// itself.
	/// </summary>
	public class DKMoneyCheckIn : MonoBehaviour {
		private int _t = 1;
	
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// Dos the money check in.
		/// </summary>
		public void DoMoneyCheckIn ()
		{
			DKUtils.DKPrint ("Money Check In", "yellow");
			DKCheckInData.current.DoMoneyCheckIn ();
		}
	}
}
