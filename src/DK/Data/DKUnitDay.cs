using UnityEngine;
using DK.Hero;

namespace DK.Data
{
	/// <summary>
	/// 签到表上的一格：第几天、签到状态，宝箱或英雄
	/// </summary>
	public class DKUnitDay : MonoBehaviour {
		/// <summary>
		/// 第几行
		/// </summary>
		public int y;
		public UILabel valueLabel;
		public UISprite statusSprite;
		public UISprite heroSprite;
		public SkeletonAnimation skeleton;

		private int day;
		private int heroId;
		private CheckInBtnType2 dayType;

		public void SetValue (string value)
		{
			day = int.Parse (value);
			valueLabel.SafeSetText (value);
		}

		/// <summary>
		/// 1~28
		/// </summary>
		public int GetDay ()
		{
			return day;
		}

		public void SetStatus (CheckInBtnType type)
		{
			SetStatusImmediate (type);
		}

		public void SetStatusImmediate (CheckInBtnType type)
		{
			statusSprite.spriteName = DKCheckInManager.current.GetBtnStatusString () [(int)type];
		}

		public CheckInBtnType2 GetDayType ()
		{
			return dayType;
		}

		public void SetDayType (CheckInBtnType2 type)
		{
			dayType = type;
		}

		/// <summary>
		/// 这一周签满送的英雄
		/// </summary>
		public void SetHero (int id)
		{
			heroId = id;
			dayType = CheckInBtnType2.Hero;
			heroSprite.spriteName = HeroVO.GetVO (id).PrefabName;
		}

		public bool IsHero ()
		{
			return dayType == CheckInBtnType2.Hero;
		}

		public void IfBoxAndPlayAnimation ()
		{
			if (dayType == CheckInBtnType2.Box) {
				DKUtils.TryToPlayAnimation (skeleton, "open", false);
			}
		}

		public void IfHeroAndPlayAnimation ()
		{
			if (dayType == CheckInBtnType2.Hero) {
				DKCheckInManager.current.ShowHeroDetail (heroId, null);
			}
		}

		public void ResetDay ()
		{
			if (dayType == CheckInBtnType2.Hero) {
				dayType = CheckInBtnType2.Box;
				heroSprite.spriteName = string.Empty;
			}
		}

		public void Show (bool show)
		{
			gameObject.SetActive (show);
		}
	}
}
