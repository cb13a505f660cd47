/*
 * Lottery dialog where each child of go_items becomes a clickable UILotteryItem. A click spends a
 * key, runs DoLottery against CurrentLotteryVO, flies a cloned key to the item and opens it with
 * the result. When UILotteryItem.Over fires, the panel refreshes the counts and, once every item
 * is opened and idle, resets them all. onActive refreshes CurrentLotteryVO before any draw can
 * happen. The back and next buttons return either from the battle scene or to gate selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using KLib;
using Object = UnityEngine.Object;

[UINavigation("Lottery/ui_lotteryPanel", NavigationType = UINavigationType.Dialog, DisablePrevPanel = true, WithLayerMask = false, TransitionIn = null, TransitionOut = null)]
public class UILotteryPanel : PanelEx<object>
{
	private GameObject btn_next;
	private GameObject btn_back;
	private GameObject go_key;
	private GameObject go_gem;
	private GameObject go_hasNoKey;
	private GameObject go_hasKey;
	private Transform content;
	private Transform go_items;
	private UILabel txt_key;
	private UILabel txt_gem;
	private SpinePlayer noKeyMovie;
	private static System.Action yh;
	List<UILotteryItem> list_item = new List<UILotteryItem>();

	protected override void onInit()
	{
		recursivelyDepth = 3;
	}

	protected override void onBindComplete()
	{
		base.onBindComplete();

		for (int i = 0; i < go_items.childCount; i++)
		{
			UILotteryItem item = go_items.GetChild(i).GetComponentOrAdd<UILotteryItem>();
			list_item.Add(item);
			item.getUIEventListener().onClick += itemClickHandler;
		}
		UIMainPanel.TopVisible = true;
		UIMainPanel.CenterVisible = true;
		GlobalEventDispatcher.AddEventListener(UILotteryItem.Over, onLotteryOver);
	}

	void onLotteryOver(KEvent evt)
	{
		updateView();
		for (int i = 0; i < list_item.Count; i++)
		{
			// Stops while any item is unopened or still playing, so reset only happens for the
			// whole set.
			if (!list_item[i].hasOpen || list_item[i].isPlaying)
				return;
		}
		for (int i = 0; i < list_item.Count; i++)
		{
			list_item[i].Reset();
		}
	}

	void itemClickHandler(GameObject itemGO)
	{
		UILotteryItem item = itemGO.GetComponent<UILotteryItem>();
		// Opened items ignore clicks until reset.
		if (item.hasOpen)
			return;
		Logger.Log("抽奖前数据", GameModel.Instance.LotteryData.ToJsonString());
		bool isAdMode = false;
		// isAdMode from UseKey is passed as isBuyKey, so those draws follow bought-key rules.
		bool useResult = GameModel.Instance.LotteryData.UseKey(out isAdMode);
		if (!useResult)
		{
			// Without a key, clip "2" plays once and then clip "1" loops after it completes.
			noKeyMovie.Play("2");
			noKeyMovie.OnPlayCompleteOnce += (aaa) =>
			{
				noKeyMovie.Play("1", true);
			};
			return;
		}
		LotteryResultVO lotteryResult;
		try
		{
			lotteryResult = LotteryUtils.DoLottery(isAdMode);
		}
		catch (Exception ex)
		{
			// The item stays unopened, the view is refreshed, and the error message is shown.
			updateView();
			Logger.LogException(ex);
			GameFunction.Alert("抽奖异常:\r\n" + ex.Message);
			return;
		}
		// Marked before the animation so repeated clicks are ignored.
		item.hasOpen = true;
		item.isPlaying = true;
		var key = (GameObject)Instantiate(go_key);
		go_key.transform.parent.gameObject.AddChild(key);
		GlobalValues.UIEffectLayer.AddChild(key, false);
		// The tween's duration also sets when the clone is destroyed and the delay passed to Open.
		var f = key.transform.DOMove(item.transform.position, .3f).Duration();
		Destroy(key, f);
		item.Open(lotteryResult, f);
		Logger.Log("抽奖后数据", GameModel.Instance.LotteryData.ToJsonString());
		updateView();
	}

	/// <summary>
	/// 更新显示
	/// </summary>
	void updateView()
	{
		txt_gem.SafeSetText(LotteryUtils.CurrentLotteryVO.BuyKeyCost);
		txt_key.SafeSetText(GameModel.Instance.Key);
		bool hasKey = GameModel.Instance.Key > 0;
		go_hasNoKey.SetActive(false);
		go_hasKey.SetActive(true);
		// The no-key state is shown only if no item is still playing.
		if (!hasKey)
		{
			for (int i = 0; i < list_item.Count; i++)
			{
				if (list_item[i].isPlaying)
					return;
			}
			txt_key.SafeSetText("3");
			go_hasNoKey.SetActive(true);
			go_hasKey.SetActive(false);
		}
	}

	protected override void onStart()
	{
		base.onStart();
		GameObject effect_star = ResUtil.LoadSceneParticle("E_xingkong");
		effect_star.transform.parent = transform;
	}

	protected override void onData()
	{
		base.onData();

	}

	protected override void onActive()
	{
		base.onActive();
		ConfigSortingOrder.AddSortingOrder(gameObject, 60);
		var panel = GetComponent<UIPanel>();
		panel.depth = panel.sortingOrder;
		// Refreshed on each activation; updateView also reads BuyKeyCost from it.
		LotteryUtils.UpdateCurrentLotteryVO();
		updateView();
	}

	void goBack(System.Action OnComplete = null)
	{
		if (BattleModel.Instance.IsInBattle)
		{
			GameFunction.LoadScene("AreaSelect_my", () =>
			{
				UINavigation.ClearAllUI();
				AreaSelectMouseDetect.Current.CheckOpenGateSelect();
				// OnComplete runs only when CheckPlay returns false for the battle's gate.
				if (!AreaPassProcess.CheckPlay(BattleModel.Instance.GateInfo))
				{
					if (OnComplete != null)
						OnComplete();
				}
			});
		}
		else
		{
			UINavigation.GoBack();
			UIGateSelect.Current.updateMainPanelVisible();
		}
	}

	void btn_back_ClickHandler(GameObject btn)
	{
		goBack();
	}

	void btn_next_ClickHandler(GameObject btn)
	{
		goBack(() =>
		{
			// After returning, the highest open gate becomes the battle gate and its setup panel
			// opens.
			var gate = GateModel.Instance.MaxOpenGate;
			BattleModel.Instance.GateId = gate.Id;
			UINavigation.NavigationTo<BattleSetUpPanel>(gate);
		});
	}

	void go_gem_ClickHandler(GameObject btn)
	{
		// BuyKeyCost gems buy 3 keys; the keys and view update only when payment succeeds.
		if (GameFunction.UseMoney("抽奖钥匙", 3, ItemId.Gem, LotteryUtils.CurrentLotteryVO.BuyKeyCost))
		{
			GameModel.Instance.LotteryData.AddKey(3, true);
			updateView();
			SoundManager.Play(SoundLayer.UI, 120);
		}
	}

	protected override void onSleep()
	{
		base.onSleep();

	}

	protected override void onDispose()
	{
		base.onDispose();
		// Removes the listener added in onBindComplete.
		GlobalEventDispatcher.RemoveEventListener(UILotteryItem.Over, onLotteryOver);
	}

}
