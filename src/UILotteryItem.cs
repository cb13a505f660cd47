/*
 * Plays the opening animation of one lottery slot and flies the won reward into its icon on the
 * main panel. onBindComplete loads the bag, number label and little-item layout prefabs and parks
 * them in an inactive container, and the animation paths move them out while they are shown and
 * back afterwards. Open records the result, schedules the particle effect and the shaking spine
 * movie after the given delay, then picks the hero, crit (bag of seven icons) or plain (layout of
 * icons) path. Every path ends in CallOver, which clears isPlaying and dispatches the Over event.
 * Reset readies the slot for reuse.
 */
using System;
using DG.Tweening;
using KLib;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class UILotteryItem : PanelEx<object>
{
	private const string loadPath = "UI/Lottery/";
	public const string Over = "Over";
	private GameObject itemLock;
	private GameObject itemUnLock;
	/// <summary>
	/// Objects parented here are hidden because the container itself stays inactive.
	/// </summary>
	private GameObject hideContainer;
	private SpinePlayer movie;
	private GameObject effect;
	private UILotteryHeroPanel panel_hero;
	private UISprite bag;
	private UILabel txt_num;
	private GameObject littleItems;
	public bool hasOpen;
	public bool isPlaying;
	/// <summary>
	/// Scale the bag and the flying icons start from before they grow.
	/// </summary>
	private float startScale = .6f;

	protected override void onBindComplete()
	{
		base.onBindComplete();
		hideContainer = new GameObject("hideContainer");
		gameObject.AddChild(hideContainer);
		hideContainer.SetActive(false);
		bag = ResUtil.LoadGameObject("UI/Lottery/bag").GetComponent<UISprite>();
		txt_num = ResUtil.LoadGameObject("UI/Lottery/numLabel").GetComponent<UILabel>();
		littleItems = ResUtil.LoadGameObject("UI/Lottery/littleItems");
		littleItems.SetActive(false);
		hideContainer.AddChild(bag.gameObject);
		hideContainer.AddChild(txt_num.gameObject);
		gameObject.AddChild(littleItems);
		// Keeps the count label drawn above the icons it sits with.
		txt_num.depth = 50;
		effect.SetActive(false);
	}

	/// <summary>
	/// Loads the hero panel only once. It stays active but scaled to zero for 0.2 s, then gets full
	/// scale and is deactivated, so it is hidden until showHero turns it on.
	/// </summary>
	void initHeroPanel()
	{
		if (panel_hero == null)
		{
			GameObject go_heroInfo = ResUtil.LoadGameObject("UI/Lottery/ui_heroInfoPanel");
			panel_hero = go_heroInfo.GetComponent<UILotteryHeroPanel>();
			gameObject.AddChild(panel_hero.gameObject, false);
			panel_hero.gameObject.transform.localScale = Vector3.zero;
			MonoBehaviourAPIBridge.Invoke((args) =>
			{
				panel_hero.gameObject.transform.localScale = Vector3.one;
				panel_hero.gameObject.SafeSetActive(false);
			}, null, .2f);
		}
	}

	/// <summary>
	/// Shows the lock again and leaves the movie active but stopped, undoing what Open does.
	/// </summary>
	public void Reset()
	{
		hasOpen = false;
		isPlaying = false;
		itemLock.SetActive(true);
		movie.SafeSetActive(true);
		movie.Stop();
	}

	void CallOver()
	{
		isPlaying = false;
		GlobalEventDispatcher.DispatchEvent(Over);
	}


	/// <summary>
	/// 抽奖开启动画
	/// </summary>
	public void Open(LotteryResultVO lotteryResult, float delay = 0)
	{

		if (Input.GetKey(KeyCode.H))
		{
			lotteryResult.IsHero = true;
			lotteryResult.HeroId = HeroVO.GetVOList()[3].Id;
		}

		if (Input.GetKey(KeyCode.C))
		{
			lotteryResult.IsCrit = true;
		}

		isPlaying = true;
		Logger.Log("抽奖结果", lotteryResult.ToJsonString());

		var lotteryData = GameModel.Instance.LotteryData;

		// Hero results are received at once. Item results are received later, when the first
		// flying icon lands.
		lotteryResult.AddToProduction();

		if (lotteryResult.IsHero)
		{
			lotteryResult.Receive();
		}

		MonoBehaviourAPIBridge.Invoke((args) =>
		{
			effect.SetActive(true);
			ParticleSystem particle_effect = effect.GetComponentInChildren<ParticleSystem>();
			particle_effect.Stop(true);
			particle_effect.Play(true);
		}, null, delay);

		// Uses the same delay as the particle effect, so the shake, movie and reward animation
		// begin together with it.
		MonoBehaviourAPIBridge.Invoke((args) =>
		{
			transform.DOShakeRotation(.7f, new Vector3(0, 0, 15), 155, 90).SetEase(Ease.InOutQuad);

			itemLock.SetActive(false);
			// The movie is raised 10 sorting orders while it plays, and the completion handler
			// lowers it by the same 10.
			movie.GetComponent<UIDepth>().sortingOrder += 10;
			movie.GetComponent<UIDepth>().UpdateDepth();
			SoundManager.Play(SoundLayer.Effect, 115, false);
			movie.Play();
			movie.OnPlayCompleteOnce += (aaa) =>
			{
				movie.GetComponent<UIDepth>().sortingOrder -= 10;
				movie.Stop();
				movie.SafeSetActive(false);
			};
			txt_num.SafeSetText(lotteryResult.MaterialNum);
			if (lotteryResult.IsHero)
			{
				showHero(lotteryResult);
			}
			else
			{
				if (lotteryResult.IsCrit)
				{
					showManyItem(lotteryResult);
				}
				else
				{
					showLittleItem(lotteryResult);
				}
			}
		}, null, delay);

	}

	void showLittleItem(LotteryResultVO lotteryResult)
	{
		var icon = UIMainPanel.Instance.GetIcon(lotteryResult.ItemId);
		gameObject.AddChild(txt_num.gameObject);
		txt_num.transform.localPosition = new Vector3(0, -40, 0);
		bool hasReceive = false;
		// Picks the layout child by the material index plus one, capped at 5, e.g. index 2 uses
		// layout "3" and index 7 uses layout "5".
		int index = lotteryResult.MaterialNumIndex + 1;
		if (index > 5)
			index = 5;
		Transform trans_littleItem = littleItems.transform.Find(index.ToString());
		int sequence = 1;
		// Walks the layout's children named "1", "2" and so on until one is missing, spawning one
		// icon per child at the child's position and depth.
		while (true)
		{
			var trans_circle = trans_littleItem.Find(sequence.ToString());
			if (trans_circle == null)
			{
				break;
			}
			sequence++;
			GameObject newIcon = (GameObject)Object.Instantiate(icon);
			gameObject.AddChild(newIcon);
			newIcon.transform.localPosition = trans_littleItem.transform.localPosition + trans_circle.transform.localPosition;
			newIcon.GetComponentInChildren<UISprite>().depth = trans_circle.GetComponent<UISprite>().depth;
			newIcon.transform.localScale = new Vector3(startScale, startScale, 1);
			newIcon.transform.DOShakeRotation(1f, new Vector3(0, 0, 10), 10, 90).SetEase(Ease.InOutQuad).SetDelay(0.6f);
			// Assigned inside the grow callback before the scale and alpha lines below read its
			// duration.
			Tweener tween = null;
			newIcon.transform.DOScale(trans_circle.transform.localScale, 1).SetEase(Ease.OutCubic).OnComplete(() =>
			{
				// Once grown, the icon moves to the effect layer and the count label goes back
				// into the hidden container.
				GlobalValues.UIEffectLayer.AddChildAndReActive(newIcon, false);
				hideContainer.AddChild(txt_num.gameObject);
				GameObject effect = ResUtil.LoadSceneParticle("E_jianglitw01");
				effect.GetComponentOrAdd<ConfigSortingOrder>().setSortingOrder(newIcon.GetComponentInParent<UIPanel>().sortingOrder - 1);
				effect.SetActive(false);
				newIcon.AddChild(effect, false);
				effect.transform.localPosition = Vector3.zero;
				effect.SetActive(true);
				// With the 0.7 s flight, the icon scales to 2.3 over about 0.47 s and then to 1.2
				// over 0.35 s.
				tween = newIcon.transform.DOMove(icon.transform.position, 0.7f).SetEase(Ease.InQuad).OnComplete(() =>
				{
					newIcon.transform.DOKill();
					Destroy(newIcon);
					// The flag is shared by all icons of this call, so only the first one to land
					// receives the reward and fires Over. Later icons only play the burst effect.
					if (!hasReceive)
					{
						hasReceive = true;
						lotteryResult.Receive();
						CallOver();
					}

					GameObject effect2 = ResUtil.LoadSceneParticle("E_jiangli01");
					effect2.GetComponentOrAdd<ConfigSortingOrder>().setSortingOrder(icon.GetComponentInParent<UIPanel>().sortingOrder + 5);
					effect2.transform.position = icon.transform.position;
					Destroy(effect2, 5);
				});
				newIcon.transform.DOScale(2.3f, tween.Duration() / 1.5f).SetEase(Ease.InOutCubic).OnComplete(() =>
				{
					newIcon.transform.DOScale(1.2f, tween.Duration() / 2f).SetEase(Ease.InOutCubic);
				});
				var alpha = newIcon.AddComponent<TweenAlpha>();
				alpha.duration = 0.1f;
				// Delay = 0.7 + 0 − 0.1 = 0.6 s, so the icon fades out during the last 0.1 s of
				// its flight.
				alpha.delay = tween.Duration() + tween.Delay() - alpha.duration;
				alpha.from = 1;
				alpha.to = 0;
			}).SetDelay(0.6f);
		}
	}

	void showManyItem(LotteryResultVO lotteryResult)
	{
		var icon = UIMainPanel.Instance.GetIcon(lotteryResult.ItemId);
		bool hasReceive = false;
		gameObject.AddChild(bag.gameObject);
		gameObject.AddChild(txt_num.gameObject);
		// The bag sprite is chosen by the numeric item id.
		bag.spriteName = "bag_" + (int)lotteryResult.ItemId;
		bag.transform.localPosition = new Vector3(0, 20, 0);
		txt_num.transform.localPosition = new Vector3(0, -40, 0);
		bag.transform.localScale = new Vector3(startScale, startScale, 1);
		bag.transform.DOShakeRotation(1f, new Vector3(0, 0, 10), 10, 90).SetEase(Ease.InOutQuad).SetDelay(0.6f);
		// After the bag has grown from 0.6 to full size, seven icons pop out of it and fly to the
		// main-panel icon.
		bag.transform.DOScale(1f, 1).SetEase(Ease.OutCubic).SetDelay(0.6f).OnComplete(() =>
		{
			hideContainer.AddChild(txt_num.gameObject);
			Tweener tween = null;
			for (int i = 0; i < 7; i++)
			{
				GameObject newIcon = (GameObject)Object.Instantiate(icon);
				bag.gameObject.AddChild(newIcon);
				// Earlier icons draw higher: i = 0 adds 10, i = 6 adds 4.
				newIcon.GetComponentInChildren<UISprite>().depth += (10 - i);
				// Integer Random.Range excludes the maximum, so x is in −25..24 and y in 10..39.
				Vector3 initPos = new Vector3(Random.Range(-25, 25), Random.Range(10, 40), 0);
				newIcon.transform.localPosition = initPos;
				GlobalValues.UIEffectLayer.AddChildAndReActive(newIcon, false);
				newIcon.transform.localScale = Vector3.zero;
				// Pop-ins are staggered 0.1 s apart, so the seventh starts 0.6 s after the first.
				newIcon.transform.DOScale(1, .2f).SetEase(Ease.OutCubic).SetDelay(i * 0.1f).OnComplete(() =>
				{
					GameObject effect = ResUtil.LoadSceneParticle("E_jianglitw01");
					effect.GetComponentOrAdd<ConfigSortingOrder>().setSortingOrder(newIcon.GetComponentInParent<UIPanel>().sortingOrder - 1);
					effect.SetActive(false);
					newIcon.AddChild(effect, false);
					effect.transform.localPosition = Vector3.zero;
					effect.SetActive(true);
					// The scale and fade are set in OnStart, when the shared tween already holds
					// this flight's 0.7 s duration: 1.9 over about 0.47 s, then 1.2 over 0.35 s,
					// fading after 0.6 s.
					tween = newIcon.transform.DOMove(icon.transform.position, 0.7f).SetEase(Ease.InQuad).OnStart(() =>
					{
						newIcon.transform.DOScale(1.9f, tween.Duration() / 1.5f).SetEase(Ease.InOutCubic).OnComplete(() =>
						{
							newIcon.transform.DOScale(1.2f, tween.Duration() / 2f).SetEase(Ease.InOutCubic);
						});
						var alpha = newIcon.AddComponent<TweenAlpha>();
						alpha.duration = 0.1f;
						alpha.delay = tween.Duration() + tween.Delay() - alpha.duration;
						alpha.from = 1;
						alpha.to = 0;
					}).OnComplete(() =>
						{
							newIcon.transform.DOKill();
							Destroy(newIcon);
							if (!hasReceive)
							{
								hasReceive = true;
								lotteryResult.Receive();
								// The first icon to land also parks the bag back in the hidden
								// container.
								hideContainer.AddChild(bag.gameObject);
								CallOver();
							}
							GameObject effect2 = ResUtil.LoadSceneParticle("E_jiangli01");
							effect2.GetComponentOrAdd<ConfigSortingOrder>().setSortingOrder(icon.GetComponentInParent<UIPanel>().sortingOrder + 5);
							effect2.transform.position = icon.transform.position;
							Destroy(effect2, 5);
						});
				});
			}

			return;
		});
	}


	void showHero(LotteryResultVO lotteryResult)
	{
		initHeroPanel();
		HeroVO heroVO = HeroVO.GetVO(lotteryResult.HeroId);
		// The hero fills its attribute's team slot only when that slot is empty.
		if (HeroModel.Instance.GetTeamHero(heroVO.Attr) == null)
		{
			HeroModel.Instance.SetTeamHero(heroVO.Attr, heroVO.Id);
		}
		SpinePlayer hero = ResUtil.LoadHeroSpine(heroVO.PrefabName).GetComponent<SpinePlayer>();
		// Placed one sorting order below the movie's renderer, so it stays behind the opening
		// movie.
		ConfigSortingOrder.SetSortingOrder(hero.gameObject, movie.GetComponentInChildren<Renderer>().sortingOrder - 1);
		hero.Play("daiji");
		hero.Stop();
		gameObject.AddChild(hero.gameObject);
		hero.transform.localPosition = new Vector3(0, -50, 0);
		hero.transform.localScale = new Vector3(30, 30, 1);
		// Grows from 30 to 100 after 0.6 s, then moves to the hero panel's hero position.
		hero.transform.DOScale(100f, 1f).SetEase(Ease.OutCubic).SetDelay(0.6f).OnComplete(() =>
		{
			hero.transform.DOMove(panel_hero.HeroPosition, 1f).SetEase(Ease.InOutQuad).OnComplete(() =>
			{
				// Lifted two orders above the hero panel so it draws over the panel once the panel
				// is shown.
				ConfigSortingOrder.SetSortingOrder(hero.gameObject, panel_hero.GetComponent<UIPanel>().sortingOrder + 2);
				panel_hero.SafeSetActive(true);
				// For heroes, Over fires only when the player closes the hero panel.
				panel_hero.OnClose = CallOver;
				panel_hero.Data = heroVO;
				panel_hero.Hero = hero.gameObject;
				hero.Play("shengli", true);
			});
		});
	}


	protected override void onStart()
	{
		base.onStart();
		// Keeps the movie from playing before Open is called.
		movie.Stop();
	}

	protected override void onData()
	{
		base.onData();

	}

	protected override void onActive()
	{
		base.onActive();

	}

	private void _ClickHandler(GameObject btn)
	{
		switch (btn.name)
		{
			case "bag":
				break;
			default:
				break;
		}
	}

	protected override void onSleep()
	{
		base.onSleep();
		// Hides the particle effect, which Open turns back on.
		effect.SetActive(false);
	}

	protected override void onDispose()
	{
		base.onDispose();

	}
}
