/*
 * Drives the planet-selection map. Awake collects the planets, swaps locked ones for a grey prefab
 * and centres the camera container on the current area. Update scales each planet by its distance
 * from the camera. Taps and vertical drags move the camera between planets. Entering a planet
 * zooms the star camera in, fades in that area's gate-select panel and hides the map root.
 * Everything shares curAreaIndex, which is a zero-based index into list_planet and equals the area
 * id minus one. Input handlers return early while a scripted sequence runs, the lock tips show, or
 * an entry is in progress (isEnterIng).
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using System;
using KLib;


public class AreaSelectMouseDetect : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake only when real play is active; AreaPassProcess reaches the map through it.
    /// </summary>
    public static AreaSelectMouseDetect Current;

    GameObject camera;
    public float cameraOffsetY = .6f;
    GameObject cameraContainer;

    float startZ;

    public Transform planetContainer;
    List<GameObject> list_planet = new List<GameObject>();
	Dictionary<GameObject, Vector3> dic_scale = new Dictionary<GameObject, Vector3>();
	int curAreaIndex;
	public float distanceScale = .5f;
	/// <summary>
	/// Drag distance in gesture units that equals a full move from one planet to the next.
	/// </summary>
	float maxDis = 700;
	UIGateSelect panel_gateSelect;
    UIAreaSelectInfoPanel eggPanel;

    public UIPlanetLockTips panel_planetLockTips;

	public bool IsProgramControl
	{
		get
		{
			// Input is also blocked while the planet-lock tips panel is visible.
			return AreaPassProcess.IsProgramControl || panel_planetLockTips.gameObject.activeSelf;
		}
	}

    bool isEnterIng;

	private GameObject curPlanet
	{
		get
		{
			return list_planet[curAreaIndex];
		}
	}

    float totalMoveY;

    public GameObject flyHero;

    void Awake()
    {
        if (!GlobalValues.IsRealPlay)
        {
            // Without real play the scene is swapped and Current is never assigned.
            Application.LoadLevel("GameEnterScene");
            return;
        }

        Current = this;
		Application.targetFrameRate = 50;
        SoundManager.Play(SoundLayer.BackgroundMusic, 1, true);
        BattleModel.Instance.IsInBattle = false;

        camera = GameObject.Find("CameraForStar");
        if (camera == null)
        {
            throw new Exception("未找到CameraForStar");
        }
        cameraContainer = GameObject.Find("CameraContainer");
        if (cameraContainer == null)
        {
            throw new Exception("未找到CameraContainer");
        }
        startZ = cameraContainer.transform.position.z;

        flyHero.SetActive(false);

		// Planets are found as planet_0, planet_1 and so on, until the first missing name, so a
		// gap in the numbering ends the list early.
		var i = 0;
		while (true)
		{
			var planetName = "planet_" + i;
			var go = planetContainer.Find(planetName);
			if (go == null)
			{
				break;
			}
            // Indices at or above MaxOpenArea are locked areas; for example, with MaxOpenArea 2,
            // planet_2 onward are replaced by the grey prefab at the same position.
            if (GateModel.Instance.MaxOpenArea - 1 < i)
            {
                //变成灰色星球
                var grayPlanet = ResUtil.LoadGameObject("GateSelect/Areas/blackPlanet");
                planetContainer.gameObject.AddChild(grayPlanet, true);
                grayPlanet.transform.position = go.transform.position;
                Destroy(go.gameObject);
                go = grayPlanet.transform;
            }

			list_planet.Add(go.gameObject);
			// The original scale is stored so that Update can rescale from it every frame without
			// compounding.
			dic_scale.Add(go.gameObject, go.localScale);

			i++;
		}

		curAreaIndex = GateModel.Instance.MaxOpenGate.AreaId - 1;

        eggPanel = FindObjectOfType<UIAreaSelectInfoPanel>();
        SetMainPanelVisible(false);

		panel_planetLockTips.SafeSetActive(false);

        moveToCurPlanet(immediately: true);

        GlobalEventDispatcher.AddEventListener("EnterAreaSelect".ToString(), OnBack);
    }

    public void Start()
    {
        AreaPassProcess.CheckFirstPlay();
    }

    void OnDestroy()
    {
        GlobalEventDispatcher.RemoveEventListener("EnterAreaSelect", OnBack);
    }

    /// <summary>
    /// Only acts after EnterPlanet has set hasEntered. It reopens the gate select for the area of
    /// BattleModel's gate, hides the map root and snaps the camera without tweening.
    /// </summary>
    public void CheckOpenGateSelect()
    {
        if (!GateModel.Instance.hasEntered)
        {
            return;
        }
        isEnterIng = true;
        curAreaIndex = BattleModel.Instance.GateInfo.AreaId - 1;
        createGateSelect(BattleModel.Instance.GateInfo.AreaId);
        var rootObj = transform.root.gameObject;
        rootObj.SetActive(false);
        panel_gateSelect.Data = BattleModel.Instance.GateInfo.AreaId;
        eggPanel.SafeSetActive(false);
        SetMainPanelVisible(true);
        moveToCurPlanet(true);
    }

    public void SetMainPanelVisible(bool isInGateSelect)
    {
        UIMainPanel.TopVisible = isInGateSelect;
        UIMainPanel.CenterVisible = false;
    }
    
	void OnBack(KEvent evt)
	{
        isEnterIng = false;
	}

    /// <summary>
    /// A missing stage prefab falls back to area 1. If area 1 itself is missing, panel_gateSelect
    /// is left unassigned.
    /// </summary>
    void createGateSelect(int areaId)
    {
        var prefabName = "GateSelect/Stages/" + areaId + "/stageSelect";
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Logger.LogError(string.Format("prefab:{0} 不存在!", prefabName), "使用第一章节界面替代");
            if (areaId != 1)
            {
                createGateSelect(1);
            }
            return;
        }
        panel_gateSelect = UINavigation.NavigationTo<UIGateSelect>(null, prefabName);
    }

	void Update()
	{
        // Distance is measured from the camera container minus its vertical offset, which is the
        // point moveToCurPlanet aligns with a planet.
        var cameraPos = new Vector2 (cameraContainer.transform.position.x, cameraContainer.transform.position.y - cameraOffsetY);
        foreach (var planet in list_planet)
        {
        	var pos = planet.transform.position;
            var distance = Vector2.Distance(new Vector2(pos.x, pos.y), cameraPos);
			// With distanceScale 0.5, a planet 1.2 units away gets 1 - 0.6 = 0.4 of its stored
			// scale; at 2 units the result is 0 and is clamped to 0.1.
			var scale = 1 - distance * distanceScale;
			if (scale < .1f)
			{
				scale = .1f;
			}
			planet.transform.localScale = dic_scale[planet] * scale;
        }
	}

	/// <summary>
	/// Centres the camera container on curPlanet, shifted up by cameraOffsetY and kept at its
	/// starting z. The tween time is 0.6 s per unit of distance, so 5 units take 3 s. The egg panel
	/// is hidden during the tween and shown again when it completes.
	/// </summary>
	private void moveToCurPlanet(bool immediately = false, Action onComplete = null)
	{
		var pos = curPlanet.transform.position;
        pos.y += cameraOffsetY;
        pos.z = startZ;
        if (immediately)
        {
		    cameraContainer.transform.position = pos;
            if (onComplete != null)
            {
                onComplete();
            }
        }
        else
        {
            eggPanel.SafeSetActive(false);
            var time = (Vector3.Distance(cameraContainer.transform.position, pos)) * .6f;
            Logger.Log(time);
            cameraContainer.transform.DOMove(pos, time).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                eggPanel.SafeSetActive(true);
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }
	}

    public void MoveToPlanet(int areaId, Action onComplete)
    {
        curAreaIndex = areaId - 1;
        moveToCurPlanet(false, onComplete);
    }

    public void EnterPlanet(Action onComplete = null)
    {
        isEnterIng = true;
        var pos = curPlanet.transform.position;
        pos.z = startZ;
        // curAreaIndex is zero-based, so it is past the last area when it reaches the last gate's
        // AreaId, and it is locked when it reaches MaxOpenArea; either case shows the lock tips
        // instead of entering.
        if (curAreaIndex >= GateVO.GetVOList().Last(aa => true).AreaId 
            || curAreaIndex >= GateModel.Instance.MaxOpenArea)
        {
            panel_planetLockTips.SafeSetActive(true);
            Logger.Log("MaxOpenArea", GateModel.Instance.MaxOpenArea);
            panel_planetLockTips.setIsShuiXIng(GateModel.Instance.MaxOpenArea == 3);
            isEnterIng = false;
            return;
        }

        // The UI lock is destroyed only when the fade-in completes, which blocks input for the
        // whole zoom.
        var uiLock = GameFunction.LockUI();
        createGateSelect(curAreaIndex + 1);
		panel_gateSelect.Data = curAreaIndex + 1;
		panel_gateSelect.Alpha = 0;

        // Reapplies zero alpha after creation so that the new panel stays invisible until the fade
        // below.
        MonoBehaviourAPIBridge.AddUpdate(args =>
            {
                panel_gateSelect.Alpha = 0;
            }, null, .001f, 2);

            eggPanel.StopShow();
            // The camera moves onto the planet and its orthographic size shrinks from 1 to 0.1
            // over 1.2 s, which reads as a zoom into the planet.
            camera.transform.DOMove(pos, 1.2f).SetEase(Ease.InBack).SetDelay(.01f);
            var t_camera = DOTween.To(a => camera.camera.orthographicSize = a, 1, .1f, 1.2f)
                .SetEase(Ease.InBack).SetDelay(.01f);
            // At 0.7 s, partway through the zoom, the sound plays, "EnterStageSelect" is
            // dispatched, and the panel fades in over 0.55 s.
            MonoBehaviourAPIBridge.Invoke(arg =>
            {
                Logger.Log("doEnterStageUI");
                SoundManager.Play(SoundLayer.Effect, 21, false);
                "EnterStageSelect".ToString().DispatchEvent();
                GateModel.Instance.hasEntered = true;
                var rootObj = transform.root.gameObject;
                DOTween.To(a => { panel_gateSelect.Alpha = a; }, 0, 1, .55f).OnComplete(() =>
                {
                    Destroy(uiLock);
                    DOTween.Kill(camera.transform);
                    t_camera.Kill();
                    // The camera tweens are killed and the camera is reset to its rest position
                    // and size, so the map looks normal when its root is shown again.
                    camera.transform.localPosition = Vector3.zero;
                    camera.camera.orthographicSize = 1;
                    rootObj.SetActive(false);
                    SetMainPanelVisible(true);
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }).SetEase(Ease.InSine);
            }, null, .7f);
    }

	void OnTap(TapGesture gesture)
	{
		if (IsProgramControl)
		{
			return;
		}
        if (isEnterIng)
        {
            return;
        }
		var taps = gesture.Taps;
		Logger.Log("OnTap", taps, curPlanet);
        // Each planet's child collider is tested against a ray from Camera.main out to 1000 units;
        // the first hit in list order wins.
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
		for (int i = 0; i < list_planet.Count; i++)
		{
			var planet = list_planet[i];
        	var com = planet.GetComponentInChildren<Collider>();
            if(com.Raycast(ray, out hit, 1000))
            {  
				Logger.Log("点击了行星", planet);
				// Tapping the centred planet enters it, while tapping another planet only
				// recentres the camera on it.
				if (planet == curPlanet)
				{
					EnterPlanet();
				}
				else
				{
					curAreaIndex = i;
					moveToCurPlanet();
				}
                break;
            }
		}
	}

	public void OnDrag(DragGesture gesture)
	{
		if (IsProgramControl)
		{
			return;
		}
        if (isEnterIng)
        {
            return;
        }

        var phase = gesture.Phase;
		var deltaMove = gesture.DeltaMove;

        // The current planet's PlanetSwipe, if it has one, receives every drag, including
        // horizontal ones.
        var swipe = curPlanet.GetComponentInChildren<PlanetSwipe>();
        if (swipe != null)
        {
            swipe.Swipe(gesture);
        }

		if (Mathf.Abs(deltaMove.x) > Mathf.Abs(deltaMove.y))
		{//只检测垂直移动
			return;
		}
        totalMoveY += deltaMove.y;
		// Dragging down gives a negative totalMoveY and moves toward the next index. For example,
		// totalMoveY of -350 gives dis 0.5, so the camera sits halfway to the next planet.
		var dis = -totalMoveY / maxDis;
		var isUp = dis > 0;
		dis = Mathf.Abs(dis);

		GameObject nearPlanet;
		if (isUp)
		{
			// At either end of the list, the accumulated drag is discarded.
			if (curAreaIndex == list_planet.Count - 1)
			{
				totalMoveY = 0;
				return;
			}
			nearPlanet = list_planet[curAreaIndex + 1];
		}
		else
		{
			if (curAreaIndex == 0)
			{
				totalMoveY = 0;
				return;
			}
			nearPlanet = list_planet[curAreaIndex - 1];
		}
		var lerpPos = Vector3.Lerp(curPlanet.transform.position, nearPlanet.transform.position, dis);
		lerpPos.y += cameraOffsetY;
		lerpPos.z = startZ;
        cameraContainer.transform.position = lerpPos;

        eggPanel.SafeSetActive(false);

        if (phase == ContinuousGesturePhase.Ended)
		{
			totalMoveY = 0;
			// On release, a drag past 28% of the way changes the current area; otherwise the
			// camera returns to the current planet.
			if (dis > .28f)
			{
				if (isUp)
				{
					curAreaIndex++;
				}
				else
				{
					curAreaIndex--;
				}
			}
			moveToCurPlanet();
		}
	}

    /// <summary>
    /// With isFirstPlay, the hero flies from where it was placed to the current planet; otherwise
    /// it flies from the current planet to the next one, which requires a next planet to exist. The
    /// flight lasts the Spine animation's total time and starts after 0.8 s.
    /// </summary>
    public void PlayHeroFly(bool isFirstPlay, Action OnComplete = null)
    {
        flyHero.transform.DOKill();
        flyHero.SetActive(true);

        var skeleton = flyHero.GetComponentInChildren<SkeletonAnimation>();
        var spinePlayer = skeleton.GetComponentOrAdd<SpinePlayer>();
        spinePlayer.CurrentTime = 0;
        var time = spinePlayer.TotalTime;

        var startPos = flyHero.transform.position;
        var endPos = curPlanet.transform.position;
        if (!isFirstPlay)
        {
            startPos = curPlanet.transform.position;
            endPos = list_planet[curAreaIndex + 1].transform.position;
        }
        startPos.z = flyHero.transform.position.z;
        // Both endpoints keep the hero's own z so that the tween stays in its depth plane.
        endPos.z = flyHero.transform.position.z;
        flyHero.transform.position = startPos;
        flyHero.transform.LookAt(endPos);

        // The hero stays hidden during the start delay and appears when the tween starts.
        flyHero.SetActive(false);

        flyHero.transform.DOMove(endPos, time).SetEase(Ease.InOutQuad)
            .SetDelay(.8f)
            .OnStart(() =>
            {
                flyHero.SetActive(true);
            })
            .OnComplete(() =>
            {
                flyHero.SetActive(false);
                if (OnComplete != null)
                {
                    OnComplete();
                }
            });
    }
}
