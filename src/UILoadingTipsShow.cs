/*
 * Cycles loading tips read from a text resource. Every interval seconds a new label is cloned from
 * the hidden prefab. The previous label slides up and is destroyed, then the new one slides from
 * below into the prefab's position.
 */
using UnityEngine;
using System.Linq;
using KLib;
using DG.Tweening;

public class UILoadingTipsShow : PanelEx<object> {

	GameObject prefab_txt_content;
	UILabel curLabel;
	UILabel lastLabel;

	int curIndex;

	public float interval = 3;
	public float moveY = 100;
	public float moveDuration = 1;


	System.Collections.Generic.List<string> list_tips;
	string[] all_tips;

	protected override void onBindComplete () {
		base.onBindComplete();

		prefab_txt_content.SetActive(false);

		TextAsset ta = Resources.Load<TextAsset>("Data/loadingTips");
		// One tip per CRLF-separated line; empty lines are dropped, and getNextTips needs at least
		// one line to remain.
		all_tips = ta.text.Split(new string[]{"\r\n"},System.StringSplitOptions.RemoveEmptyEntries);
		list_tips = all_tips.ToList();


	}

	protected override void onStart () {
		base.onStart();

		InvokeRepeating("shouNextTips",interval,interval);
		shouNextTips();
	}

	void shouNextTips(){
		lastLabel = curLabel;

		curLabel = ((GameObject)Instantiate(prefab_txt_content)).GetComponent<UILabel>();

		curLabel.SafeSetActive(true);
		gameObject.AddChild(curLabel.gameObject);

		curLabel.transform.localPosition = prefab_txt_content.transform.localPosition;
		curLabel.text = getNextTips();

		if(lastLabel != null){

			// The callback reads the fields when it fires, so it relies on moveDuration ending
			// before the next tip replaces lastLabel and curLabel.
			lastLabel.transform.DOLocalMoveY(lastLabel.transform.localPosition.y+moveY,moveDuration).OnComplete(()=>{
				Destroy(lastLabel.gameObject);
				curLabel.transform.DOLocalMoveY(prefab_txt_content.transform.localPosition.y,moveDuration);
			});

			curLabel.transform.MoveBy(0,-moveY,0);

		}

	}

	string getNextTips()
	{
		// Draws tips at random without repeats; once every tip has been shown, the pool refills
		// from all_tips.
		if(list_tips.Count == 0){
			list_tips = all_tips.ToList();
		}
		int index = UnityEngine.Random.Range(0,list_tips.Count);
		string ret = list_tips[index];
		list_tips.RemoveAt(index);

		return ret;
	}


	protected override void onData () {
		base.onData();
	}

	protected override void onActive () {
		base.onActive();
	}

	void _ClickHandler(GameObject btn) {

	}

	protected override void onSleep () {
		base.onSleep();
	}

	protected override void onDispose () {
		base.onDispose();
		if(curLabel != null){
			curLabel.transform.DOKill();
		}
		if(lastLabel != null){
			lastLabel.transform.DOKill();
		}
	}
}
