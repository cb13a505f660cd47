/*
 * Builds and updates the 4x7 grid of DKUnitDay cells for a 28-day check-in. InitDays runs on the
 * first SetCheckInDay. It creates day and box prefabs in a snake layout, even rows left to right
 * and odd rows right to left, with boxes on days 7, 14, 21 and 28. SetCheckInDay marks earlier
 * days as checked and the current one as current. GetDay finds cells by row and column or by
 * 1-based day number. OpenGoldBox tweens a week's box to the centre, and the reset methods return
 * cells to the unchecked state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DK.Data;
using DG.Tweening;
namespace DK.Hero
{
	public class DKUnitArea : MonoBehaviour {

		/// <summary>
		/// days[y,x] => days[row,pos]
		/// 4x7
		/// </summary>
		private DKUnitDay[,] days;

		private string[,] daySpriteNames;


		public void OpenGoldBox (int week)
		{
			DKUnitDay unitDay = null;
			// Weeks 1 to 4 select days[week-1, 6], where InitDays puts the box for days 7, 14, 21
			// and 28. Any other week leaves unitDay null and nothing plays.
			switch (week) {
			case 1:
				unitDay = days [0, 6];	
				break;
			case 2:
				unitDay = days [1, 6];
				break;
			case 3:
				unitDay = days [2, 6];
				break;
			case 4:
				unitDay = days [3, 6];
				break;
			}	

			// A cell that already holds a hero is not animated.
			if (unitDay != null && !unitDay.IsHero ()) {
				// The id is this area, which lets DKCheckInManager kill these sequences with
				// DOTween.Kill(unitArea).
				Sequence mySequence = DOTween.Sequence ().SetId (this);
				
				mySequence.Append (unitDay.transform.DOLocalMove (DKBattlePool.current.commonData.checkInInfo.CheckInCenter, DKBattlePool.current.commonData.checkInInfo.BoxToMaxScaleTime, false));
				mySequence.Join (unitDay.transform.DOScale (DKBattlePool.current.commonData.checkInInfo.BoxMaxScale, DKBattlePool.current.commonData.checkInInfo.BoxToMaxScaleTime));
				mySequence.OnComplete (delegate {
					unitDay.IfBoxAndPlayAnimation();
				});
			}



		}


		Dictionary<int, int> whichBoxCanGetHero = new Dictionary<int, int> ();

		public void ClearData ()
		{
			int maxDay = DKCheckInData.current.GetCurrSignDay ();

			// count walks storage order, which is also day order minus one. With maxDay 10,
			// non-default cells at counts 0 to 9 are reset and hidden, count 10 is left alone, and
			// counts 11 to 27 are reset.
			int count = 0;

			for (int i = 0; i < 4; i++) {
				for (int j = 0; j < 7; j++) {
					DKUnitDay unit = days [i, j];
					if (count > maxDay) {
						unit.ResetDay ();
					}
					if (count++ < maxDay)
						if (unit.GetDayType () != default(CheckInBtnType2)) {
							unit.ResetDay ();
							unit.Show (false);
						}
				}
			}


		}


		public void ResetAllData ()
		{
			foreach (DKUnitDay unitDay in days) {
				if (unitDay != null) {

					// Status is set before ResetDay; ResetAllHeroAndBox then calls ResetDay on
					// every cell again.
					unitDay.SetStatusImmediate (CheckInBtnType.NoCheckIn);

					unitDay.ResetDay ();
				}
			}
			ResetAllHeroAndBox ();
		}

		void ResetAllHeroAndBox ()
		{
			foreach (DKUnitDay unitDay in days) {
				if (unitDay != null) {
					unitDay.ResetDay ();
				}
			}
		}


		public void SetCheckInDay (int n)
		{

			// The grid is built on the first call even when n < 1, which only builds it and
			// returns.
			if (days == null)
				InitDays (n);

			if (n < 1) {
				return;
			}

			if (days != null) {

				// Counts cells from 1 in storage order. With n = 3, [0,0] and [0,1] become
				// CheckIn, [0,2] becomes CurrCheckIn, and the walk stops. For n above 28 all 28
				// cells become CheckIn.
				int c = 1;

				for (int i = 0; i < 4; i++) {
					for (int j = 0; j < 7; j++) {
						if (c == n) {
							days [i, j].SetStatusImmediate (CheckInBtnType.CurrCheckIn);

						} else {
							days [i, j].SetStatusImmediate (CheckInBtnType.CheckIn);
						}
						c++;
						if (c > n) {
							return;
						}
					}
				}
			}



		}
		private void InitDays (int n)
		{
			days = new DKUnitDay[4, 7];
			
			UnityEngine.Object prefabDay = Resources.Load ("CheckIn/Prefabs/Day");
			
			
			UnityEngine.Object prefabBox = Resources.Load ("CheckIn/Prefabs/baoxiang");
			int theScore = 0;
			int boxCount = 0;
			
			for (int i = 0; i < 4; i++) {
				for (int j = 0; j < 7; j++) {
					boxCount++;
					// theScore is the day number. Odd rows count down across j and are stored at
					// column 6-j, so days[row,col] always holds day row*7+col+1. X position still
					// comes from j: day 14 is stored at [1,6] but drawn in the leftmost column.
					if (i % 2 == 1) {
						theScore = 6 - j + i * 7 + 1;
					} else {
						theScore = j + i * 7 + 1;
					}
					
					// Boxes sit at the row's last day in snake order: j=6 on rows 0 and 2, j=0 on
					// rows 1 and 3. Either way they are stored at column 6.
					if ((j == 6 && (i == 0 || i == 2)) ||
					    (j == 0 && (i == 1 || i == 3))) {//init box//
						
						//right to left
						if ((i % 2) == 1) {
							
							days [i, 6 - j] = (UnityEngine.Object.Instantiate (prefabBox) as GameObject).GetComponent<DKUnitDay> ();
							// Boxes render at sorting order 18 and scale 25, while day cells keep
							// scale 1.
							days [i, 6 - j].gameObject.GetComponent<MeshRenderer> ().sortingOrder = 18;
							days [i, 6 - j].transform.parent = this.transform;
							days [i, 6 - j].transform.localScale = new Vector3 (25, 25, 25);
							
							if (DKBattlePool.current.commonData.checkInInfo.isRealTimeFixBoxFix) {
								days [i, 6 - j].transform.localPosition = new Vector3 (DKBattlePool.current.commonData.checkInInfo.FirstLineX + j * DKBattlePool.current.commonData.checkInInfo.HInterval, 
								                                                       DKBattlePool.current.commonData.checkInInfo.FirstLineY - i * DKBattlePool.current.commonData.checkInInfo.VIntervals [i], 
								                                                       0);
							} else {
								days [i, 6 - j].transform.localPosition = new Vector3 (DKBattlePool.current.commonData.checkInInfo.FirstLineX + j * DKBattlePool.current.commonData.checkInInfo.HInterval + DKBattlePool.current.commonData.checkInInfo.BoxFixPos2.x, 
								                                                       DKBattlePool.current.commonData.checkInInfo.FirstLineY - i * DKBattlePool.current.commonData.checkInInfo.VIntervals [i] + DKBattlePool.current.commonData.checkInInfo.BoxFixPos2.y, 
								                                                       0);
							}
							days [i, 6 - j].transform.localPosition += DKBattlePool.current.commonData.checkInInfo.BoxFixPos2;
							
							days [i, 6 - j].y = i;
							
							days [i, 6 - j].SetValue (theScore.ToString ());
							days [i, 6 - j].SetDayType (CheckInBtnType2.Box);

							// A box whose week has passed is hidden: day 14's box when n >= 14,
							// day 28's when n >= 28.
							if (i == 1 && n >= 14 || i == 3 && n >= 28) {
								days [i, 6 - j].gameObject.SetActive (false);
							}
						} else {//left to right
							
							days [i, j] = (UnityEngine.Object.Instantiate (prefabBox) as GameObject).GetComponent<DKUnitDay> ();
							days [i, j].gameObject.GetComponent<MeshRenderer> ().sortingOrder = 18;
							days [i, j].transform.parent = this.transform;
							days [i, j].transform.localScale = new Vector3 (25, 25, 25);

							if (DKBattlePool.current.commonData.checkInInfo.isRealTimeFixBoxFix) {
								days [i, j].transform.localPosition = new Vector3 (DKBattlePool.current.commonData.checkInInfo.FirstLineX + j * DKBattlePool.current.commonData.checkInInfo.HInterval, 
								                                                       DKBattlePool.current.commonData.checkInInfo.FirstLineY - i * DKBattlePool.current.commonData.checkInInfo.VIntervals [i], 
								                                                       0);
							} else {

								days [i, j].transform.localPosition = new Vector3 (DKBattlePool.current.commonData.checkInInfo.FirstLineX + j * DKBattlePool.current.commonData.checkInInfo.HInterval + DKBattlePool.current.commonData.checkInInfo.BoxFixPos.x, 
								                                                       DKBattlePool.current.commonData.checkInInfo.FirstLineY - i * DKBattlePool.current.commonData.checkInInfo.VIntervals [i] + DKBattlePool.current.commonData.checkInInfo.BoxFixPos.y, 
								                                                       0);
							}

							// Added in both branches; when the flag is off, BoxFixPos's x and y
							// are already part of the position above.
							days [i, j].transform.localPosition += DKBattlePool.current.commonData.checkInInfo.BoxFixPos;
							
							days [i, j].y = i;
							
							days [i, j].SetValue (theScore.ToString ());
							days [i, j].SetDayType (CheckInBtnType2.Box);

							// Same rule for rows 0 and 2: day 7's box hides when n >= 7, day 21's
							// when n >= 21.
							if (i == 0 && n >= 7 || i == 2 && n >= 21) {
								days [i, j].gameObject.SetActive (false);
							}
						}
						
					} else
						//init days //
						
					{
						if ((i % 2) == 1) {//right to left
							
							
							days [i, 6 - j] = (UnityEngine.Object.Instantiate (prefabDay) as GameObject).GetComponent<DKUnitDay> ();
							days [i, 6 - j].transform.parent = this.transform;
							days [i, 6 - j].transform.localScale = new Vector3 (1, 1, 1);
							
							days [i, 6 - j].transform.localPosition = new Vector3 (DKBattlePool.current.commonData.checkInInfo.FirstLineX + j * DKBattlePool.current.commonData.checkInInfo.HInterval,
							                                                       DKBattlePool.current.commonData.checkInInfo.FirstLineY - i * DKBattlePool.current.commonData.checkInInfo.VIntervals [i],
							                                                       0);
							
							days [i, 6 - j].SetValue (theScore.ToString ());
							days [i, 6 - j].y = i;
						} else {//left to right
							
							
							days [i, j] = (UnityEngine.Object.Instantiate (prefabDay) as GameObject).GetComponent<DKUnitDay> ();
							days [i, j].transform.parent = this.transform;
							days [i, j].transform.localScale = new Vector3 (1, 1, 1);

							days [i, j].transform.localPosition = new Vector3 (DKBattlePool.current.commonData.checkInInfo.FirstLineX + j * DKBattlePool.current.commonData.checkInInfo.HInterval,
							                                                   DKBattlePool.current.commonData.checkInInfo.FirstLineY - i * DKBattlePool.current.commonData.checkInInfo.VIntervals [i],
							                                                   0);

							// Only first-row day cells get the Line1Y offset; boxes and other rows
							// do not.
							if (i == 0) {
								days [i, j].transform.localPosition += DKBattlePool.current.commonData.checkInInfo.Line1Y;
							}
							days [i, j].SetValue (theScore.ToString ());
							days [i, j].y = i;
							
							
						}
					}
					
				}
			}
			
		}
		/// <summary>
		/// Gets the day.
		/// </summary>
		/// <returns>The day.</returns>
		/// <param name="y">Y.</param>
		/// <param name="x">X.</param>
		public DKUnitDay GetDay (int y, int x)
		{
			// Out-of-range coordinates return null instead of throwing.
			if (y >= 0 && y < 4 && x >= 0 && x < 7) {
				return days [y, x];
			}
			return null;
		}

		public DKUnitDay GetDay (int n)
		{
			// 1-based: n = 8 becomes index 7, giving row 1, pos 0. Zero or negative returns null.
			if (n <= 0) {
				return null;
			} else {
				n--;
				int row = n / 7;
				int pos = n % 7;
				return days [row, pos];
			}
		}

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {

		}
	}
}
