using System;
using System.Collections.Generic;
using UnityEngine;
using DK.Hero;

namespace DK.Data
{
	/// <summary>
	/// 签到的数据：向服务器要签到信息（DaySignInfo），签到和补签（DaySign）
	/// </summary>
	public class DKCheckInData : MonoBehaviour {
		public static DKCheckInData current;

		/// <summary>
		/// 签到信息回来了，或者签到的跳动结束了
		/// </summary>
		public Action OnInfoBack;

		private DaySignInfoResponse info = new DaySignInfoResponse ();
		private DaySignResponse sign;
		private bool refreshAfterJump;

		/// <summary>
		/// 奖励的物品在签到奖励图里的序号
		/// </summary>
		private static readonly ItemId[] awardItems = new ItemId[] { ItemId.Monster, ItemId.Ultraman, (ItemId)0, ItemId.Gem };

		void Awake ()
		{
			current = this;
			ResponseManager.Instance.registerResFunc (this);
		}

		void OnDestroy ()
		{
			ResponseManager.Instance.unregisterResFunc (this);
		}

		void Update ()
		{
			if (refreshAfterJump && !DKCheckInManager.current.unitIndex.isJumping) {
				refreshAfterJump = false;
				OnInfoBack ();
			}
		}

		public void FreshData ()
		{
			Net.Instance.sendMsg (DaySignInfoRequest.instance (), true);
		}

		[ResponseAttibute(21)]
		public void OnDaySignInfo (NetPacketResBase res)
		{
			info = (DaySignInfoResponse)res;
			if (!refreshAfterJump && OnInfoBack != null) {
				OnInfoBack ();
			}
		}

		/// <summary>
		/// 已经签了几天（0~28）
		/// </summary>
		public int GetCurrSignDay ()
		{
			return info.getLastSignDay ();
		}

		/// <summary>
		/// 还能补签几天
		/// </summary>
		public int MoneyCheckInAmount ()
		{
			return info.getRepairCount ();
		}

		/// <summary>
		/// 补签一天的价钱
		/// </summary>
		public int MoneyAmount ()
		{
			return info.getPrice ();
		}

		public bool CanFreeCheckIn ()
		{
			return info.getTodaySign () == 0 && info.getLastSignDay () < 28;
		}

		public bool CanMoneyCheckIn ()
		{
			return info.getRepairCount () > 0 && info.getLastSignDay () < 28;
		}

		/// <summary>
		/// 第几周（1~4）签满送的英雄
		/// </summary>
		public Dictionary<int, int> GetHeroList ()
		{
			Dictionary<int, int> heros = new Dictionary<int, int> ();
			foreach (var item in info.getDaySignInfoResponseItem ()) {
				if (HeroVO.GetVO (item.getItemID ()) != null) {
					heros [item.getBoxIdx ()] = item.getItemID ();
				}
			}
			return heros;
		}

		public void DoFreeCheckIn ()
		{
			if (CanFreeCheckIn ()) {
				doCheckIn (1);
			}
		}

		public void DoMoneyCheckIn ()
		{
			if (CanMoneyCheckIn () && GameFunction.TryUseMoney ((ItemId)info.getPriceType (), info.getPrice ())) {
				doCheckIn (2);
			}
		}

		void doCheckIn (byte type)
		{
			if (DKCheckInManager.current.unitIndex.isJumping) {
				return;
			}
			DKCheckInManager.current.unitIndex.isJumping = true;
			DaySignRequest req = DaySignRequest.instance ();
			req.setType (type);
			Net.Instance.sendMsg (req, true);
		}

		/// <summary>
		/// 签到成功：补签的付钱，拿到奖励，跳到下一天，跳完再刷新
		/// </summary>
		[ResponseAttibute(22)]
		public void OnDaySign (NetPacketResBase res)
		{
			sign = (DaySignResponse)res;
			if (sign.getType () == 2) {
				GameFunction.DoUseMoney ("补签", 1, (ItemId)sign.getPriceType (), sign.getPrice ());
			}
			HeroVO hero = HeroVO.GetVO (sign.getItemID ());
			if (hero != null) {
				hero.IsOwn = true;
			} else {
				GameModel.Instance.ChangeItemNum ((ItemId)sign.getItemID (), sign.getItemNum ());
			}
			GameData.Save ();
			DKCheckInManager.current.unitIndex.DoJumpNext ();
			refreshAfterJump = true;
			FreshData ();
		}

		/// <summary>
		/// 这次签到奖励的物品在签到奖励图里的序号，-1是没有
		/// </summary>
		public int GetItem ()
		{
			return sign == null ? -1 : Array.IndexOf (awardItems, (ItemId)sign.getItemID ());
		}

		public int GetItemAmount ()
		{
			return sign == null ? 0 : sign.getItemNum ();
		}
	}
}
