/*
 * Moves a camera over a grid of two rows and five columns and highlights the chosen column in a
 * bottom bar. Every public move method ends in Go, which updates the bar sprites, tweens the
 * camera to the chosen transform, stores the new column and row, and slides a marker image to the
 * matching number image. The stored column and row are the only state, and the edge checks in the
 * step methods keep them inside the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DKHeroInventory : MonoBehaviour
{
	private POS_LR_TYPE currLRPos; 
	private POS_TB_TYPE currTBPos;	
	public Camera camera = null;
	public List<Transform> currPosTransforms;
	public Image rectImage = null;
	public List<Image> numImageList;
	public List<GameObject> blockBottomBar;
	public List<SpriteRenderer> highLightBlocks;
	public List<SpriteRenderer> lowLightBlocks;
	
	public enum POS_LR_TYPE{
		P1 = 0,
		P2,
		P3,
		P4,
		P5		
	}
	
	public enum POS_TB_TYPE{
		TOP= 0,
		DOWN		
	}
	
	public void GoRight(){
		
		if (currLRPos == POS_LR_TYPE.P5)
			return;
		
		Go(currLRPos+1, currTBPos);		
	}
	
	public void GoLeft(){
		
		if (currLRPos == POS_LR_TYPE.P1)
			return;
		
		Go(currLRPos-1, currTBPos);
	}
	
	private void Go(POS_LR_TYPE idx, POS_TB_TYPE idx2){
		
		ShowSelectBlock((int)idx);
		
		// Transforms are read row by row, five per row: column P3 (2) in row DOWN (1) gives index
		// 2 + 1*5 = 7, so the list needs ten entries.
		var t = currPosTransforms[(int)idx + (int)idx2*5];		
		var p1 = t.position;
		
		p1.z = -10f;
		
		camera.transform.DOMove(p1, 1f).SetAs(new TweenParams().SetLoops(1).SetEase(Ease.OutQuad)).Play();
		
		currLRPos = idx;
		currTBPos = idx2;
		
		rectImage.rectTransform.DOMove(numImageList[(int)idx].rectTransform.position, 0.5f).Play();		
		
	}
	
	private void ShowSelectBlock(int idx){
        if (blockBottomBar != null && blockBottomBar.Count > 0)
        {
            // Every slot is reset to its dim sprite before the chosen one is lit, so the bar,
            // highlight and lowlight lists each need at least five entries.
            for (int i = 0; i < 5; i++)
            {
                blockBottomBar[i].GetComponent<SpriteRenderer>().sprite = lowLightBlocks[i].sprite;
            }

            blockBottomBar[idx].GetComponent<SpriteRenderer>().sprite = highLightBlocks[idx].sprite;
        }
	}
	
	public void Go1(){
		Go(POS_LR_TYPE.P1, currTBPos);
	}
	
	public void Go2(){
		Go(POS_LR_TYPE.P2, currTBPos);
	}
	
	public void Go3(){
		Go(POS_LR_TYPE.P3, currTBPos);
	}
	
	public void Go4(){
		Go(POS_LR_TYPE.P4, currTBPos);
	}
	
	public void Go5(){
		Go(POS_LR_TYPE.P5, currTBPos);
	}
	
	public void GoTop(){
		if (currTBPos == POS_TB_TYPE.TOP)
			return;
		
		Go(currLRPos, POS_TB_TYPE.TOP);
		
	}
	
	public void GoDown(){
		if (currTBPos == POS_TB_TYPE.DOWN)
			return;
		
		Go(currLRPos, POS_TB_TYPE.DOWN);
		
	}
	
	private void DoInit(){
		
	}
	
	// Use this for initialization
	void Start () {
		ShowSelectBlock(0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
