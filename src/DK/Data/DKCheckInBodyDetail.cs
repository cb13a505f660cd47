using System;
using UnityEngine;

namespace DK.Data
{
	/// <summary>
	/// 签到送的英雄的详情
	/// </summary>
	public class DKCheckInBodyDetail : MonoBehaviour {
		public UILabel nameLabel;
		public UILabel attackLabel;

		private Action onClose;

		public void SetData (int id, Action act)
		{
			HeroVO vo = HeroVO.GetVO (id);
			nameLabel.text = vo.Name;
			attackLabel.text = vo.Attack.ToString ();
			onClose = act;
		}

		public void CloseDetailUI ()
		{
			gameObject.SetActive (false);
			if (onClose != null) {
				onClose ();
			}
		}
	}
}
