/*
 * Static helpers for scene flow and currency. EnterBattle and LoadScene each place a copy of the
 * global UI mask over the UI through LockUI, then defer the real work by 0.1 seconds through
 * MonoBehaviourAPIBridge. EnterBattle removes the mask as soon as the deferred call starts;
 * LoadScene removes it when the SceneLoader reports completion. UseMoney pairs TryUseMoney's
 * balance check with DoUseMoney's deduction and purchase report. IsCallingServer reads and writes
 * the server mask's active state.
 */
using UnityEngine;
using KLib;
using System;


public class GameFunction
{
	public static void EnterBattle(GateVO vo,bool usePower=true)
	{
		var loadingUI=LockUI ();
		MonoBehaviourAPIBridge.Invoke(delegate(object args) {
			loadingUI.DestroySelf();

			// Power is spent only when usePower is true; if UsePower returns false, the recharge
			// panel opens and no scene loads.
			if(usePower && !GameModel.Instance.UsePower(vo.CostPower))
			{
				UINavigation.NavigationTo<UIRechargePowerPanel>();
				return;
			}


			UIUtils.DestroyAllChildren(GlobalValues.UIEffectLayer);
			BattleModel.Instance.GateId = vo.Id;
			// The gate's scene replaces the current one, and the Battle scene is then loaded
			// additively on top of it.
			Application.LoadLevel(vo.SceneName);
			GateModel.Instance.hasEntered = true;
			Application.LoadLevelAdditive("Battle");
		}, null, 0.1f);
	}

	public static UIAlertPanel Alert(string message,Action OnClose=null)
	{
		var panel= UINavigation.NavigationTo<UIAlertPanel>(message);
		panel.OnClose+= OnClose;
		return panel;
	}

	public static void LoadScene(string sceneName,Action OnComplete=null)
	{
		GameObject loadingUI=LockUI ();
		MonoBehaviourAPIBridge.Invoke(delegate(object args) {
			var go= new GameObject("SceneLoader");
			var loader= go.AddComponent<SceneLoader>();
			loader.sceneName= sceneName;
			loader.OnComplete+=delegate {
				GameObject.Destroy(loadingUI);
				if(OnComplete !=null)
					OnComplete();
			};


		} , null, 0.1f);

	}

	public static GameObject LockUI()
	{
		var newObject = (GameObject)GameObject.Instantiate(GlobalValues.UIGlobalMask);
		newObject.SetActive(true);
		UINavigation.GetUIRoot().gameObject.AddChild(newObject);

		return newObject;
	}

	public static bool IsCallingServer
	{
		get{
			return GlobalValues.ServerUIMask.activeSelf;
		}
		set{
			GlobalValues.ServerUIMask.SetActive(value);
		}
	}


	///计算消耗
	public static bool UseMoney(string buyItemName ,int buyItemNum ,ItemId type,int num,bool openShopWhenFail=true)
	{
		//判断
		bool result= TryUseMoney(type,num,openShopWhenFail);
		if(result)
		{
			DoUseMoney(buyItemName,buyItemNum,type,num);
		}

        return result;
    }

	public static void DoUseMoney(string buyItemName,int buyItemNum,ItemId type,int num)
	{
		GameModel.Instance.ChangeItemNum(type,-num);
        SDKLogic.buy(buyItemName, buyItemNum, type, num);
    }

	public static bool TryUseMoney(ItemId type,int num,bool openShopWhenFail=true)
	{
		// On a shortfall this returns false, and it opens the shop for that currency only when
		// requested and the SDK reports a login.
		if(GameModel.Instance.GetItemNum(type)<num){
			if(openShopWhenFail && SDKLogic.HasLogin())
			{
				UINavigation.NavigationTo<UIShopPanel>(type);
			}
			return false;
		}
		else
		{
			return true;
		}
	}


	public static void GC()
	{
		Logger.Log ("GC !!!");
		EventDispatcherExtension.GC ();
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}



}
