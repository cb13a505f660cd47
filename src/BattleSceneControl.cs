/*
 * Runs one battle scene. Awake puts the team heroes into slots pos1 to pos5 and calls
 * checkLoadComplete, which spawns each configured boss at a boss point. Start then jumps the
 * cutscene player to the starting phase and plays it once any boss warning has finished. In each
 * round, outside code calls SetAttackState to preview damage, then Attack or CancelAttack. Attack
 * animates the hit, subtracts HP along the ordered enemy list and checks for a boss death, which
 * either advances the cutscene or ends the battle. The outcome is evaluated only after
 * BeadRoundOver and callActionComplete have both run, and setResult latches isEnd so that
 * playResult is scheduled once.
 */
using DG.Tweening;
using KLib;
using Spine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LegendaryTales;

/// <summary>
/// 挂载到战斗场景
/// 1. 生成英雄与敌人
/// 2. 逻辑交互
/// </summary>
public class BattleSceneControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance, so other code can reach the scene
	/// without a reference.
	/// </summary>
	public static BattleSceneControl Current;

	/// <summary>
	/// 当动作完成时触发,比如英雄的攻击结束
	/// </summary>
	public event Action OnActionComplete;

	/// <summary>
	/// Raised with the outcome from playResult on a win and from showFailUI otherwise.
	/// </summary>
	public event Action<bool> OnBattleEnd;

	public event Action OnSceneInitComplete;

	public event Action<BattleHero> OnBossKO;

	/// <summary>
	/// Raised with true by Pause, the boss warning and setResult, and with false when play resumes
	/// or an extra chance is bought.
	/// </summary>
	public event Action<bool> OnPauseStateChange;

	public CutscenePlayer CutscenePlayer
	{
		get { return cutscenePlayer; }
	}

	#region 属性

	/// <summary>
	/// 剧情播放器
	/// </summary>
	private CutscenePlayer cutscenePlayer;

	/// <summary>
	/// 当前英雄
	/// </summary>
	private BattleHero curHero;

	/// <summary>
	/// 战场Boss列表
	/// </summary>
	private List<BattleHero> list_enemy = new List<BattleHero>();

	/// <summary>
	/// key是attr，value是hero
	/// </summary>
	private Dictionary<int, BattleHero> dic_hero = new Dictionary<int, BattleHero>();

	/// <summary>
	/// 战斗模型
	/// </summary>
	private BattleModel battleModel;

	/// <summary>
	/// 关卡信息
	/// </summary>
	private GateVO gateInfo;

	#endregion 属性

	#region UI

	/// <summary>
	/// 战斗界面UI
	/// </summary>
	public UIBattleMain battleUI;

	/// <summary>
	/// 敌人血条
	/// </summary>
	public EnemyBloodBar ui_enemyBloodBar;

	/// <summary>
	/// 免疫界面
	/// </summary>
	public UIEnemyImmune enemyImmune;

	/// <summary>
	/// 调试界面
	/// </summary>
	public UIBattleDebugPanel debugPanel;

	/// <summary>
	/// Set by updateCurHero to the chosen hero's Attack, or to 50 when the bead type has no hero.
	/// </summary>
	private int curAtk;

	/// <summary>
	/// Copied from the current boss's BossIndex each time a camera move completes.
	/// </summary>
	private int curBossIndex;
	private Camera Camera_Scene;
	public Camera uiCamera;
	public GameObject shengliMovie;

	public SpinePlayer warningMovie;

	#endregion UI

	public void Awake()
	{
		Current = this;

		UINavigation.ClearAllUI();

		Application.targetFrameRate = 40;
		// Background track 2 plays at 70% of the configured music volume.
		SoundManager.Play(SoundLayer.BackgroundMusic, 2).volume = SoundManager.GetVolume(SoundLayer.BackgroundMusic) * 0.7f;//战斗中音乐小一点

		battleModel = BattleModel.Instance;
		battleModel.IsInBattle = true;
		ui_enemyBloodBar.SafeSetActive(true); //为了一初始化就能拿到组件并隐藏
		gateInfo = BattleModel.Instance.GateInfo;

		debugPanel.mainScript = this;
		debugPanel.SafeSetActive(false);
		warningMovie.SafeSetActive(false);

		#region 初始化英雄的位置

		// A non-zero forced hero is marked owned and written into the team slot for its Attr
		// before the hero list below is read.
		int forceHero = gateInfo.ForceHero;
		if (forceHero != 0)
		{
			HeroVO vo = HeroVO.GetVO(forceHero);
			vo.IsOwn = true;
			HeroModel.Instance.SetTeamHero(vo.Attr, vo.Id);
			Logger.Log("使用强制设定英雄 " + vo.Name);
		}

		List<HeroVO> heros = BattleModel.Instance.Heros;
		GameObject posRoot = GameObject.Find("Heros");
		// Slot number i doubles as the attribute key, so dic_hero only gets keys 1 to 5, and only
		// for slots whose attribute has a hero. For example, heroes with Attr 2 and 4 give keys
		// {2, 4}, and pos1, pos3 and pos5 stay empty.
		for (int i = 1; i <= 5; i++)
		{
			Transform heroPos = posRoot.transform.Find("pos" + i);
			foreach (Transform child in heroPos.transform)
			{
				Destroy(child.gameObject);
			}
			foreach (HeroVO item in heros)
			{
				if (item.Attr == i)
				{
					GameObject hero = ResUtil.LoadHeroSpine(item.PrefabName);
					UIExtension.AddChild(heroPos.gameObject, hero);
					dic_hero.Add(i, hero.AddComponent<BattleHero>());
					dic_hero[i].heroInfo = item;
					hero.GetComponent<SpinePlayer>().Play("daiji");
					break;
				}
			}
		}
		#endregion

		// 初始化之前先加载一下特效
		BattleHero.initEffects();

		// Called at the end of Awake, so the bosses and cutscenePlayer exist before Start uses
		// them.
		checkLoadComplete();

	}

	private void Start()
	{
		Logger.Log("startMove");
		cutscenePlayer.OnMoveComplete += onMoveComplete;
		// JumpTo takes a zero-based index, so StartPhase 1 maps to cutscene 0.
		cutscenePlayer.JumpTo(gateInfo.StartPhase - 1, false);

		// Stopped here so nothing plays until CheckBossWarning hands control to Play.
		cutscenePlayer.Stop();

		CheckBossWarning(() =>
		{
			cutscenePlayer.Play();

			var cutsceneVOs = TutorialVO.GetVOList().Where(item => item.Leveid == gateInfo.Id);
			// The target panel is shown when the gate id is below MaxOpenGateId or the gate has no
			// tutorial entries. In that case OnSceneInitComplete waits for the panel's Close
			// event; otherwise it fires at once.
			if (gateInfo.Id < GateModel.Instance.MaxOpenGateId || cutsceneVOs.Count() == 0)
			{
				panel_target = UINavigation.NavigationTo<UIBattleTargetPanel>();
				panel_target.AddEventListener("Close", (evt) => {
					if (OnSceneInitComplete != null)
					{
						OnSceneInitComplete();
					}
				});
			} else
			{
				if (OnSceneInitComplete != null)
				{
					OnSceneInitComplete();
				}
			}
		});

		ui_enemyBloodBar.SafeSetActive(false);//再隐藏

		// Paired with finishLevel or failLevel in setResult.
		SDKLogic.startLevel(gateInfo.Title);
	}

	private void checkLoadComplete()
	{
		Logger.Log("LoadComplete");
		// If no CutscenePlayer is found, the method returns before any boss is created.
		cutscenePlayer = GameObject.FindObjectOfType<CutscenePlayer>();
		if (cutscenePlayer == null)
		{
			Logger.LogError("CutscenePlayer未找到！");
			return;
		}

		CancelInvoke();

		Camera_Scene = GameObject.Find("Camera_Scene").GetComponent<Camera>();

		// 显示调试界面
		debugPanel.sceneCamera = Camera_Scene.gameObject;
		debugPanel.SafeSetActive(true);

		//特效写死在boss站位了，不能动
		int index = 1;
		// Clears placeholder children from bossPoint1, bossPoint2 and so on, plus any matching
		// _start points, stopping at the first index with no bossPoint.
		while (true)
		{
			GameObject gg = GameObject.Find("bossPoint" + index);
			if (gg == null)
			{
				break;
			}
			foreach (Transform child in gg.transform)
			{
				Destroy(child.gameObject);
			}

			//可能有第二个boss点
			GameObject go = GameObject.Find("bossPoint" + index + "_start");
			if (go != null)
			{
				foreach (Transform child in go.transform)
				{
					Destroy(child.gameObject);
				}
			}
			index++;
		}

		// 创建Boss
		index = 1;
		// Boss N goes to bossPoint(StartPhase + N − 1). For example, StartPhase 2 with Boss1 to
		// Boss3 uses bossPoint2, bossPoint3 and bossPoint4. A missing point throws.
		int curBossPoint = gateInfo.StartPhase;
		while (true)
		{
			if (gateInfo["Boss" + index] == null)
				break;

			GateEnemyInfo enemyInfo = (GateEnemyInfo)gateInfo["Boss" + index];
			if (enemyInfo == null)
				break;//没有Boss就停下来

			enemyInfo.BossIndex = index;

			string bossPointName = "bossPoint" + curBossPoint;
			GameObject bossPoint = GameObject.Find(bossPointName);
			if (bossPoint == null)
			{
				throw new Exception(bossPointName + "不存在");
			}
			// Phases listed in EventEnablePhases prefer the _start point when it exists. Every
			// other phase has the events of its zero-based cutscene cleared.
			if (gateInfo.EventEnablePhases.IndexOf(curBossPoint) >= 0)
			{
				//较验第二的boss
				string bossPointStartName = "bossPoint" + curBossPoint + "_start";//较验有没有一个副boss点
				GameObject bossPoint2 = GameObject.Find(bossPointStartName);
				if (bossPoint2 == null)
				{
					Logger.Log(string.Format("{0}不存在，改用{1}", bossPointStartName, bossPointName));//只有一个boss是正常的
				}
				else
				{
					bossPoint = bossPoint2;
				}
			} else
			{
				//屏蔽配置boss类型的branch2、branch3剧情
				cutscenePlayer.CutsceneList[curBossPoint - 1].events = new EventClip[] { };
			}


			HeroVO heroInfo = HeroVO.GetVO(enemyInfo.Id);
			GameObject prefab = ResUtil.LoadHeroSpine(heroInfo.PrefabName);
			UIExtension.AddChild(bossPoint, prefab);
			GameObject shadow = ResUtil.LoadSpine("shadow");
			UIExtension.AddChild(prefab, shadow);
			var fs = prefab.AddComponent<FogSpine>();
			fs.targetCamera = Camera_Scene.transform;
			BattleHero hero = prefab.AddComponent<BattleHero>();
			hero.heroInfo = heroInfo;
			hero.gateBossInfo = enemyInfo;
			// MaxHP is taken from the configured HP, so the blood bar starts full.
			hero.HP = enemyInfo.HP;
			hero.MaxHP = hero.HP;
			hero.Idle();

			// A random start time keeps the idle loops of several bosses out of step.
			hero.spinePlayer.CurrentTime = UnityEngine.Random.Range(0, hero.spinePlayer.TotalTime);

			// List order is fight order; CurrentEnemy is always element 0.
			list_enemy.Add(hero);
			curBossPoint++;
			index++;
		}

		CurrentEnemy.SafeSetActive(true);

		// Turning off autoPlay leaves playback to Start and CheckBossWarning.
		cutscenePlayer.autoPlay = false;
		cutscenePlayer.Stop();

		Logger.Log("BattleSceneControl 顺利初始化", cutscenePlayer, list_enemy.Count, cutscenePlayer.CutsceneCount);

		GlobalEventDispatcher.DispatchEvent("BattleSceneLoadComplete".ToString());
	}

	/// <summary>
	/// Repeats the cutscene setup in Start, but plays directly after any warning, with no target
	/// panel and no OnSceneInitComplete.
	/// </summary>
	private void startMove()
	{
		Logger.Log("startMove");
		cutscenePlayer.OnMoveComplete += onMoveComplete;
		cutscenePlayer.JumpTo(gateInfo.StartPhase - 1, false);

		cutscenePlayer.Stop();

		CheckBossWarning(cutscenePlayer.Play);
	}

	private UIBattleTargetPanel panel_target;

	/// <summary>
	/// 镜头滚动动画完成。可能会有尸体残留
	/// </summary>
	private void onMoveComplete()
	{
		Logger.Log("onMoveComplete");

		BattleHero e = CurrentEnemy;
		if (e != null)
		{
			// Stored so CurrentBossIndex reports the boss the camera has just reached.
			curBossIndex = e.gateBossInfo.BossIndex;

			ui_enemyBloodBar.SafeSetActive(true);
			ui_enemyBloodBar.MaxHP = e.MaxHP;
			ui_enemyBloodBar.NowHP = e.HP;
			enemyImmune.SetAttr(e.gateBossInfo.immuneList);

			// Takes a point 3.8 units above the boss point, projects it scene camera to screen to
			// UI camera, then clamps it in local space. For example, a UIFullScreenHeight of 1280
			// caps local y at 590.
			Vector3 pos = new Vector3(0, 3.8f, 0);
			pos = e.transform.parent.TransformPoint(pos);
			pos = uiCamera.ScreenToWorldPoint(Camera_Scene.WorldToScreenPoint(pos));
			pos.z = 0;
			ui_enemyBloodBar.transform.position = pos;
			pos = ui_enemyBloodBar.transform.localPosition;
			int maxH = GlobalValues.UIFullScreenHeight / 2 - 50;
			if (pos.y > maxH)
			{
				pos.y = maxH; //不能超过屏幕把数字iconboss现实
			}
			ui_enemyBloodBar.transform.localPosition = pos;

			// Also covers a boss that overflow damage already killed before the camera arrived.
			checkBossDead();
		}

		checkNext();

		callActionComplete();
	}

	private void Update()
	{
		// Editor debug keys: P wins, F fails, K kills the current boss, Minus lowers every target,
		// and M removes one move.
		if (Input.GetKeyDown(KeyCode.P))
		{
			DebugWin();
		}
		if (Input.GetKeyDown(KeyCode.F))
		{
			DebugFail();
		}
		if (Input.GetKeyDown(KeyCode.K))
		{
			DebugKillBoss();
		}
		if (Input.GetKeyDown(KeyCode.Minus))
		{
			DebugReduceAllTarget();
		}
		if (Input.GetKeyDown(KeyCode.M))
		{
			battleModel.Move--;
		}
	}

	#region 调试使用
	/// <summary>
	/// 调试 强行通关
	/// </summary>
	public void DebugWin()
	{
		Logger.Log("强行胜利");
		// A delay of 0 makes playResult run on the next invoke instead of after one second.
		setResult(true, 0);
	}

	public void DebugFail()
	{
		Logger.Log("强行失败");
		setResult(false, 0);
	}

	/// <summary>
	/// 强行杀死Boss
	/// </summary>
	public void DebugKillBoss()
	{
		Logger.Log("强行杀死Boss");
		reduceEnemyHP(CurrentEnemy.HP);
		checkBossDead();
	}

	public void DebugReduceAllTarget()
	{
		Logger.Log("强行减少所有目标");

		// Each target count drops by one, and counts already at 0 are left alone.
		foreach (var battleTargetVO in battleModel.GetCurrentTargets())
		{
			if (battleTargetVO.num > 0)
				battleModel.SetTargetNum(battleTargetVO.type, battleTargetVO.num - 1);
		}
		checkResult();
	}

	#endregion

	#region Battle逻辑

	/// <summary>
	/// 根据珠子的类型更新当前英雄
	/// </summary>
	private void updateCurHero(int beadType)
	{
		// Bead types map straight to the slot keys from Awake. A type with no hero clears curHero
		// and falls back to an attack of 50.
		if (dic_hero.ContainsKey(beadType))
		{
			curHero = dic_hero[beadType];
			curAtk = curHero.heroInfo.Attack;
		}
		else
		{
			curHero = null;
			curAtk = 50;
		}
	}

	public void ForgetCurHero()
	{
		// 666 is outside the slot keys 1 to 5, so this clears curHero.
		updateCurHero(666);
	}

	/// <summary>
	/// 设置成即将攻击状态
	/// </summary>
	/// <param name="beadType"></param>
	/// <param name="hitCount"></param>
	/// <param name="damage"></param>
	public void SetAttackState(int beadType, int hitCount, int damage, bool isImmune = false)
	{
		if (isEnd)
		{
			return;
		}
		Logger.LogWarning("SetAttackState", beadType, hitCount, damage, isImmune);

		updateCurHero(beadType);

		// A non-positive hitCount rolls the preview back through CancelAttack instead of queueing
		// damage.
		if (hitCount <= 0)
		{
			Logger.LogError("SetAttackState 参数错误 hitCount:" + hitCount);
			CancelAttack();
			return;
		}

		// The damage queued here is what Attack later applies through ui_enemyBloodBar.ReduceHP.
		ui_enemyBloodBar.SetReduceHP(damage, hitCount);//加ui

		if (CurrentEnemy != null)
		{
			//有人类的时候才开始在格子上显示数字
			if (curHero != null)
			{
				curHero.ReadyAttack(beadType, hitCount);//加动画
			}
			if (isImmune)
			{
				enemyImmune.Show(beadType);
			}
			else
			{
				enemyImmune.Hide();
			}
		}
	}

	/// <summary>
	/// 攻击
	/// </summary>
	public void Attack(int beadType, int hitCount, int damage, bool isImmune = false)
	{
		if (isEnd)
		{
			return;
		}

		Logger.LogWarning("Attack", beadType, hitCount, damage, isImmune);

		// Both flags are reset so checkNext waits for this attack to finish and for the next
		// BeadRoundOver.
		hasCalledActionComplete = false;
		isRoundOver = false;
		// With no enemy left, the action completes at once and no HP changes.
		if (CurrentEnemy == null)
		{
			if (curHero != null)
			{
				curHero.Idle();//加动画
			}
			callActionComplete();
			return;
		}

		if (curHero == null)
			ShowNoHeroAttack(isImmune);
		else
			ShowHeroAttack(isImmune);
	}

	private void ShowNoHeroAttack(bool isImmune)
	{
		var curEnemy = CurrentEnemy;
		GameObject shield = null;
		if (isImmune)
		{
			//【免疫】免伤盾Buff
			shield = ResUtil.LoadGameObject(
				"Common/Spine/UI/uidonghua/dadun/dadun");
			UIExtension.AddChild(curEnemy.gameObject, shield);
			ConfigSortingOrder.AddSortingOrder(shield, 2);
		}

		// With no hero animation, HP drops immediately. The death check waits 0.9 seconds so the
		// shield stays visible.
		reduceEnemyHP(ui_enemyBloodBar.ReduceHP);
		ui_enemyBloodBar.DoReduceHP();
		MonoBehaviourAPIBridge.Invoke(aaa =>
		{
			checkBossDead();
			if (shield != null)
			{
				Destroy(shield);
			}
		}, timeDelta: 0.9f);
	}

	private void ShowHeroAttack(bool isImmune)
	{
		curHero.Attack();//加动画
		//让英雄的攻击生效，播特效

		BattleHero e = CurrentEnemy;
		// The effect is parented to the boss straight away but stays inactive until the 0.5-second
		// delay. The death check then runs 0.9 seconds later, about 1.4 seconds after Attack.
		GameObject effectGO = ResUtil.LoadParticle(curHero.heroInfo.SkillPrefabName);
		ConfigSortingOrder.AddSortingOrder(effectGO, 3);
		effectGO.SetActive(false);
		MonoBehaviourAPIBridge.Invoke(arg =>
		{
			effectGO.SetActive(true);

			GameObject shield = null;

			if (isImmune)
			{
				//【免疫】免伤盾Buff
				shield = ResUtil.LoadGameObject("Common/Spine/UI/uidonghua/dadun/dadun");
				UIExtension.AddChild(e.gameObject, shield);
				ConfigSortingOrder.AddSortingOrder(shield, 2);
			}
			else
			{
				// An immune hit shows the shield instead of the hit reaction. The blood-bar damage
				// is still applied below.
				e.BeHit();
			}
			ShakeScreen();

			reduceEnemyHP(ui_enemyBloodBar.ReduceHP);
			ui_enemyBloodBar.DoReduceHP();
			MonoBehaviourAPIBridge.Invoke(aaa =>
			{
				checkBossDead();
				if (shield != null)
				{
					Destroy(shield);
				}
			}, timeDelta: 0.9f);

			if (curHero.heroInfo.SkillSoundId != 0)
			{
				SoundManager.Play(SoundLayer.Effect, curHero.heroInfo.SkillSoundIdToAudioVO);
			}
		}, timeDelta: 0.5f);

		UIExtension.AddChild(e.gameObject, effectGO); //加特效 
		effectGO.transform.localPosition = curHero.heroInfo.SkillPosition;
		effectGO.transform.SetGlobalScale(Vector3.one);//这个特效经常突然变大是由于它是ezGUI的代码写的，被理论缩放了，在它重设globalScale的时候会还原成0.86.
	}

	/// <summary>
	/// 提前退出设置的状态
	/// </summary>
	public void CancelAttack()
	{
		if (isEnd)
			return;

		Logger.LogWarning("CancelAttack");
		//英雄变会
		ui_enemyBloodBar.CancelReduceHP();
		if (curHero == null)
		{
			return;
		}
		curHero.Idle(); //加动画
		enemyImmune.Hide();
	}

	/// <summary>
	/// 检测Boss是否死亡
	/// </summary>
	private void checkBossDead()
	{
		enemyImmune.Hide();
		if (CurrentEnemy != null && CurrentEnemy.IsDead)
		{
			showBossDead();

			bool result = checkResult();
			// When another enemy remains and checkResult returned false, the cutscene advances,
			// and action completion is left to onMoveComplete.
			if (!result && CurrentEnemy != null)
			{
				//进入下一个阶段
				GoNextScene();
			}
			else
			{
				callActionComplete();
			}
		} else
		{
			callActionComplete();
		}
	}

	/// <summary>
	/// Requires a non-empty enemy list. It plays sound 6 and a dead effect that removes itself
	/// after one play, then destroys the boss object 0.2 seconds later.
	/// </summary>
	private void showBossDead()
	{
		SoundManager.Play(SoundLayer.Effect, 6);
		//创建"BOSS已击破"的Spine动画:boss已击破
		GameObject deadFx = ResUtil.LoadSpine("bossDeadEffect");
		deadFx.GetComponent<SpinePlayer>().OnPlayCompleteOnce += (p1) =>
		{
		 	Destroy(deadFx);
		};
		UIExtension.AddChild(CurrentEnemy.transform.parent.gameObject, deadFx);
		deadFx.GetComponent<Renderer>().sortingOrder = 1;
		GameObject enemyToDestroy = CurrentEnemy.gameObject; //存成变量可以正常销毁
		MonoBehaviourAPIBridge.Invoke(args =>
												{
													Destroy(enemyToDestroy);
												
												}, timeDelta: 0.2f);

		if (OnBossKO != null)
		{
			// Listeners get the boss before it is removed from the list.
			OnBossKO(CurrentEnemy);
		}

		// Removing the head makes the next boss current, and the bar is loaded with that boss's
		// HP.
		list_enemy.RemoveAt(0);

		ui_enemyBloodBar.SafeSetActive(false); //Boss死亡时直接隐藏
		if (CurrentEnemy != null)
		{
			ui_enemyBloodBar.MaxHP = CurrentEnemy.MaxHP;
			ui_enemyBloodBar.NowHP = CurrentEnemy.HP;
		}
	}

	private void reduceEnemyHP(int reduceHP)
	{
		// Damage left over from one enemy carries into the next. When HP reads exactly 0 after
		// subtraction, the KillBoss target drops by one. For example, a boss with 30 HP takes 30:
		// the change is 0, HP becomes 0, KillBoss is decremented and the loop stops.
		for (int i = 0; i < list_enemy.Count; i++)
		{
			int redueceHPChange = reduceHP - list_enemy[i].HP;
			list_enemy[i].HP -= reduceHP;
			if (list_enemy[i].HP == 0)
			{
				battleModel.SetTargetNum(BattleTargetType.KillBoss, battleModel.GetTargetNum(BattleTargetType.KillBoss) - 1);
			}
			if (redueceHPChange > 0)
			{
				reduceHP = redueceHPChange;
			} else
			{
				break;
			}
		}
	}

	/// <summary>
	/// Together with isRoundOver, gates checkNext. Both must be true before the outcome is
	/// evaluated.
	/// </summary>
	private bool hasCalledActionComplete;
	public bool IsEnd => isEnd;
	/// <summary>
	/// Once set, attack, cancel and pause calls are ignored. Only the extra-chance handler in
	/// playResult clears it.
	/// </summary>
	private bool isEnd;
	private bool result;
	private bool isRoundOver;

	/// <summary>
	/// 步数耗尽坐1秒，好满足丢发结束1秒规则
	/// </summary>
	private void checkNext()
	{
		if (isEnd)
			return;
		// The two flags can be set in either order; whichever is set second triggers checkResult.
		if (!isRoundOver || !hasCalledActionComplete)
		{
			return;
		}

		checkResult();
	}

	/// <summary>
	/// 检测是否战斗结束
	/// </summary>
	/// <returns>true 表示战斗结束</returns>
	private bool checkResult()
	{
		// Finished targets win even when no moves are left. It returns true only for a win,
		// although running out of moves still calls setResult(false).
		if (battleModel.TargetsFinished)
		{
			//胜利
			setResult(true);
			return true;
		}

		if (battleModel.Move <= 0)
		{
			Logger.Log("步数用尽", battleModel.Move);
			setResult(false);
			return false;
		}

		return false;
	}

	private void setResult(bool isWin, float delay = 1, bool isGiveUp = false)
	{
		// Latches the first outcome; later calls only log an error.
		if (isEnd)
		{
			Logger.LogError("已经结束了，但是又调了一次 setResult");
			return;
		}
		isEnd = true;

		result = isWin;
		if (result)
		{
			Logger.Log("胜利");
			SDKLogic.finishLevel(gateInfo.Title);
		} else
		{
			Logger.Log("失败");
			SDKLogic.failLevel(gateInfo.Title);
		}

		// playResult receives isGiveUp as its data after delay seconds, which defaults to 1.
		MonoBehaviourAPIBridge.Invoke(playResult, isGiveUp, delay);
		OnPauseStateChange(true);
	}

	private void callActionComplete()
	{
		if (hasCalledActionComplete)
		{
			return;
		}

		// The flag is set before checkNext so that checkNext sees the action as complete.
		hasCalledActionComplete = true;
		checkNext();

		if (OnActionComplete != null)
		{
			OnActionComplete();
		}
	}

	private void playResult(object data)
	{
		bool isGiveUp = (bool)data;

		if (result)
		{
			SoundManager.Play(SoundLayer.BackgroundMusic, 3);

			// The pass count is read before PassGate, so lottery key 3 is granted only on the
			// first clear.
			if (GateModel.Instance.GetGatePassCount(gateInfo.Id) == 0)
			{
				GameModel.Instance.LotteryData.AddKey(3, false);
			}
			GateModel.Instance.PassGate(gateInfo.Id);
			shengliMovie.SetActive(true);
			foreach (BattleHero item in dic_hero.Values)
			{
				item.Win();
			}

			// Boss死掉特效
			while (CurrentEnemy != null)
			{
				showBossDead();
			}

			//最后一张CG
			GoToScene(gateInfo.EndPhase - 1);

			if (OnBattleEnd != null)
			{
				OnBattleEnd(result);
			}
		} else if (isGiveUp)
		{
			// Giving up goes straight to the result screen, with the lottery hidden.
			showFailUI(!isGiveUp);
		} else
		{
			// Only the default fail reason raises the pause event again here. Fail sets NoBead.
			if (failReason == default(BattleFailReason))
			{
				OnPauseStateChange(true);
			}
			var ui = UINavigation.NavigationTo<UIBattleFailPanel>(gateInfo);
			ui.SetReason(failReason);
			ui.OnAddChance += () => {
				// Buying a chance adds 5 moves and clears isEnd, so a later setResult can end the
				// battle again.
				battleModel.Move += 5;
				isEnd = false;
				OnPauseStateChange(false);
			};
			ui.OnOver += () => {
				showFailUI(!isGiveUp);
			};
		}

		GameData.Save(false);

		//最后再统一发送事件
		callActionComplete();
	}

	private void showFailUI(bool canLottery)
	{
		UIBattleResult result_ui = UINavigation.NavigationTo<UIBattleResult>(result);
		// The lottery is shown only when it is allowed and the gate has never been passed.
		result_ui.GetComponentInChildren<UIBattleLotteryPanel>().SetLotteryVisible(
			canLottery && GateModel.Instance.GetGatePassCount(gateInfo.Id) == 0);

		if (OnBattleEnd != null)
		{
			OnBattleEnd(result);
		}
	}

	#region 属性


	/// <summary>
	/// 当前英雄，可能为null
	/// </summary>
	public BattleHero CurrentHero
	{
		get { return curHero; }
	}

	public BattleHero GetHero(int attr)
	{
		if (dic_hero.ContainsKey(attr))
		{
			return dic_hero[attr];
		}
		// Falls back to slot 1. If slot 1 has no hero either, the dictionary indexer throws
		// KeyNotFoundException.
		return dic_hero[1]; //默认给1，防止Bug
	}

	public Vector3 GetCurrentHeroScreenPosition()
	{
		return uiCamera.WorldToScreenPoint(CurrentHero.transform.position);
	}

	/// <summary>
	/// 这一轮珠子滚动结束。（提前出发攻击了不算）
	/// </summary>
	public void BeadRoundOver()
	{
		Logger.Log("BeadRoundOver");

		// The result waits until the attack has also called callActionComplete.
		isRoundOver = true;

		checkNext();
	}
	#endregion

	#endregion

	#region Public

	/// <summary>
	/// 触发战败
	/// </summary>
	public void Fail()
	{
		// playResult reads this reason to choose the fail panel's text.
		failReason = BattleFailReason.NoBead;
		setResult(false);
	}
	private BattleFailReason failReason;

	/// <summary>
	/// 放弃关卡
	/// </summary>
	public void GiveUpGate()
	{
		// No delay, and isGiveUp makes playResult skip the fail panel.
		setResult(false, 0, true);
	}

	/// <summary>
	/// 暂停
	/// </summary>
	public void Pause()
	{
		if (isEnd)
		{
			return;
		}
		UIBattlePausePanel panel = UINavigation.NavigationTo<UIBattlePausePanel>(gateInfo);
		// Only the panel's Continue resumes play. Pausing is refused once the battle has ended.
		panel.OnContinue += () =>
		{
			if (OnPauseStateChange != null)
			{
				OnPauseStateChange(false);
			}
		};

		if (OnPauseStateChange != null)
		{
			OnPauseStateChange(true);
		}
	}

	/// <summary>
	/// 显示结算
	/// </summary>
	public void ShowResultUI()
	{
		var ui_jiesuan = UINavigation.NavigationTo<UIBattleResult>(result);

		// Moves the victory animation under the result screen.
		UIExtension.AddChild(ui_jiesuan.gameObject, shengliMovie, false);
	}

	public void ShakeScreen()
	{
		// Completing the running shake first returns the camera to rest before the new 0.7-second
		// shake starts.
		DOTween.Kill(Camera_Scene.transform, complete: true);
		Camera_Scene.transform.DOShakePosition(.7f, new Vector3(2f, 0.7f, 0.7f), 10, 90, false );
	}

	#endregion

	public List<BattleHero> GetEnemyList()
	{
		// Returns a copy, so callers cannot reorder or empty the fight list.
		return new List<BattleHero>(list_enemy);
	}

	public List<BattleHero> GetHeroList()
	{
		return dic_hero.Values.ToList();
	}

	/// <summary>
	/// 取出当前第一个敌人，用于攻击计算，可能为空
	/// </summary>
	public BattleHero CurrentEnemy
	{
		get
		{
			if (list_enemy.Count > 0)
			{
				return list_enemy[0];
			} else
			{
				return null;
			}
		}
	}

	/// <summary>
	/// 当前Boss的Index，用于选择结束剧情
	/// </summary>
	public int CurrentBossIndex
	{
		get { return curBossIndex; }
	}

	/// <summary>
	/// For an enemy flagged IsBoss, it pauses play, locks UI input, swaps the music for the warning
	/// animation, and calls nextAction only after the animation completes. Otherwise nextAction
	/// runs at once.
	/// </summary>
	private void CheckBossWarning(Action nextAction)
	{
		if (CurrentEnemy != null && CurrentEnemy.gateBossInfo.IsBoss)
		{
			if (OnPauseStateChange != null)
			{
				OnPauseStateChange(true);
			}

			//出现时顶掉其他剧情，把点击无效
			GameObject lockGO = GameFunction.LockUI();
			SoundManager.Stop(SoundLayer.BackgroundMusic);
			warningMovie.SafeSetActive(true);
			warningMovie.Play("0");
			warningMovie.OnEventOnce += (type, pp) =>
			{
				if (type == "warning")
				{
					// Sound 118 is tied to the animation's warning event rather than to its start.
					SoundManager.Play(SoundLayer.Effect, 118);
				}
			};
			warningMovie.OnPlayCompleteOnce += (pp) =>
			{
				warningMovie.SafeSetActive(false);
				SoundManager.Play(SoundLayer.BackgroundMusic, 117);
				if (OnPauseStateChange != null)
				{
					OnPauseStateChange(false);
				}
				lockGO.DestroySelf();
				nextAction();
			};
		} else
		{
			nextAction();
		}
	}

	/// <summary>
	/// 跳至下一段剧情
	/// </summary>
	private void GoNextScene()
	{
		Logger.Log("GoNextScene");
		CheckBossWarning(cutscenePlayer.GoNext);
	}

	/// <summary>
	/// 跳至下一段剧情
	/// </summary>
	private void GoToScene(int index)
	{
		// PlayTo takes the zero-based cutscene index.
		cutscenePlayer.PlayTo(index, false);
	}



	private void OnDestroy()
	{
		SoundManager.Stop(SoundLayer.BackgroundMusic);
		// Resets the model that Awake flagged as in battle.
		battleModel.Reset();
	}

}
