/*
 * Runs two scripted sequences on the area map, and sets the static IsProgramControl flag while
 * they run so that the map ignores player input. On first play, it flies the hero onto the current
 * planet and then starts the battle for the highest open gate. When the last gate of an area is
 * cleared and a next gate exists, CheckPlay creates a persistent instance of this component, which
 * opens the area-pass panel. Once "EnterAreaSelect" fires, the instance flies the hero to the next
 * planet, moves the camera there, enters it and opens battle setup for the new gate. The flag is
 * cleared only in each sequence's final callback.
 */
using UnityEngine;

public class AreaPassProcess : MonoBehaviour {

    public static bool IsProgramControl { get; private set; }

    public static void CheckFirstPlay()
    {
        if (GameData.PlayerData.IsFirstPlay)
        {
            IsProgramControl = true;
            GameData.PlayerData.IsFirstPlay = false;
            GameData.Save();
            GlobalValues.UIGlobalMask.SetActive(true);
            AreaSelectMouseDetect.Current.PlayHeroFly(true, () =>
            {
                IsProgramControl = false;
                GlobalValues.UIGlobalMask.SetActive(false);
                GameFunction.EnterBattle(GateModel.Instance.MaxOpenGate);
            });
        }
    }

    public static bool CheckPlay(GateVO gateVO)
    {
        if (gateVO.IsLastGateInArea && gateVO.Next != null)
        {
            IsProgramControl = true;
            MonoBehaviourAPIBridge.Invoke(args =>
            {
                var go = new GameObject("AreaPassProcess", typeof(AreaPassProcess));
                // Kept across scene loads until onEnterAreaSelect destroys it.
                DontDestroyOnLoad(go);
            }, null, .02f);
            return true;
        }
        return false;
    }

	void Start () 
    {
        KLib.GlobalEventDispatcher.AddEventListener("EnterAreaSelect", onEnterAreaSelect);

        var pass = UINavigation.NavigationTo<UIAreaPassPanel>();
        pass.OnNext += () =>
        {
            var gateSelect = FindObjectOfType<UIGateSelect>();
            gateSelect.GoBack();
        };
	}

    void onEnterAreaSelect(KLib.KEvent evt)
    {
        KLib.GlobalEventDispatcher.RemoveEventListener("EnterAreaSelect", onEnterAreaSelect);
        Destroy(gameObject);

        AreaSelectMouseDetect.Current.PlayHeroFly(false, () =>
        {
            var nextGate = GateModel.Instance.MaxOpenGate;
            AreaSelectMouseDetect.Current.MoveToPlanet(nextGate.AreaId, () =>
            {
                MonoBehaviourAPIBridge.Invoke(bbb =>
                {
                    AreaSelectMouseDetect.Current.EnterPlanet(() =>
                    {
                        UINavigation.NavigationTo<BattleSetUpPanel>(nextGate);
                        IsProgramControl = false;
                    });
                }, null, .8f);
            });
        });
    }

	void Update () {
	
	}
}
