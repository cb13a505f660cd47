/*
 * Parses a 13×13 bomb grid and a set of dye grids from comma-separated text. Each number becomes a
 * list of cell offsets from the grid centre, so bombCircle[k] and dyeCircle[a][k] hold the cells
 * for step k. Awake publishes the instance through current, and the object survives scene loads.
 * Start parses the data, then activates two preloaded objects, the second after two seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 降下炸弹类
/// </summary>
public class DKBattlePool : MonoBehaviour {
	/// <summary>
	/// Overwritten by each instance's Awake.
	/// </summary>
	public static DKBattlePool current;
	/// <summary>
	/// 十三行十三列，数字代表炸弹每帧的坐标
	/// </summary>
	public TextAsset bombTypeTextAsset;
	/// <summary>
	/// 染色信息图
	/// </summary>
	public List<TextAsset> dyeTextAssets;
	/// <summary>
	/// 预加载的东西
	/// </summary>
	public List<GameObject> prefabLoads;
	[Serializable]
	public class PrefabData
	{
		public string name;
		public GameObject prefab;
	}
	/// <summary>
	/// 炸弹的出现轨迹，帧数位置信息
	/// </summary>
	public List<List<XY>> bombCircle = new List<List<XY>>();
	/// <summary>
	/// 染色轨迹
	/// </summary>
	public List<List<List<XY>>> dyeCircle = new List<List<List<XY>>>();
	/// <summary>
	/// 十三行 十三列
	/// 默认填充0
	/// </summary>
	int[,] bs = new int[13,13];
	void Start()
	{
		DontDestroyOnLoad(this);
		// Must run before DoInitBombCircle, which reads bs.
		InitCircleData();
		DoInitBombCircle ();
		DoInitDyeCircles();

		// prefabLoads needs at least two entries.
		StartCoroutine (startToLoad (0, 0));
		StartCoroutine (startToLoad (1, 2));
	}
	IEnumerator startToLoad(int idx,float f)
	{
		yield return new WaitForSeconds (f);
		prefabLoads[idx].gameObject.SetActive(true);
	}
	void Awake()
	{
		current = this;
	}
	/// <summary>
	/// 初始化每帧的位置 
	/// </summary>
	void InitCircleData()
	{
		if(bombTypeTextAsset!=null)
		{
			// Only the first 13 lines and 13 values are read, and fewer throws
			// IndexOutOfRangeException; Trim removes a trailing '\r'.
			string[] tTextArrs = bombTypeTextAsset.text.Split(new[]{'\n'});

			for(int i = 0;i < 13;i++)
			{
				string[] tBoolArrs = tTextArrs[i].Split(new[]{','});
				for(int j=0;j<13;j++)
				{
					if(tBoolArrs[j]!=null)
					{
						// Text that isn't an integer leaves the cell at 0.
						try{
							bs[i,j] = int.Parse(tBoolArrs[j].Trim());
						}catch(FormatException f )
						{
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// 染色图
	/// </summary>
	int[,] InitDyeData(int idx)
	{
		int [,] a = null;
		if(dyeTextAssets[idx]!=null)
		{
			string [] t1 = dyeTextAssets[idx].text.Split(new[] { '\n' });
			if(t1.Length>0)
			{
				string [] t2 = t1[0].Split(new[] { ',' });
				// The column count comes from the first line.
				a = new int[t1.Length,t2.Length];
				for(int i=0;i<t1.Length;i++)
				{
					t2 = t1[i].Split(new[] { ',' });
					for(int j=0;j<t2.Length;j++)
					{
						if(t2[j]!=null)
						{
							try{
								a[i,j] = int.Parse(t2[j].Trim());
							}catch(FormatException f )
							{
							}
						}
					}
				}
			}
		}
		// Null when the asset slot is null.
		return a;
	}



	/// <summary>
	/// 从idx获取他的坐标序列
	/// </summary>
	/// <returns>The circle by idx.</returns>
	/// <param name="n">N.</param>
	List<XY> getCircleByIdx(int n)
	{
		List<XY> tCircle = new List<XY>();
		if(n>0 && n<7)
		{
			for(int i =0;i<13;i++)
			{
				for(int j=0;j<13;j++)
				{
					if(bs[i,j] == n)
					{
						// Offsets from the centre cell (6,6): bs[2,9]==3 yields XY(3,-4) in frame
						// 3's list.
						XY tXY = new XY(j-6,i-6);

						tCircle.Add(tXY);
					}
				}
			}
		}
		return tCircle;
	}
	/// <summary>
	/// 获取形状序列
	/// </summary>
	/// <returns>The form XY.</returns>
	/// <param name="maxLength">Max length.</param>
	/// <param name="n">N.</param>
	/// <param name="cy">Cy.</param>
	/// <param name="cx">Cx.</param>
	List<XY> getFormXYBy(int maxLength,int n,int cy,int cx)
	{
		List<XY> tCircle = new List<XY>();
		if(n>0 && n<7)
		{
			for(int i =0;i<maxLength;i++)
			{
				for(int j=0;j<maxLength;j++)
				{
					if(bs[i,j] == n)
					{
						XY tXY = new XY(j-cx,i-cy);
						
						tCircle.Add(tXY);
					}
				}
			}
		}
		return tCircle;
	}
	/// <summary>
	/// Scans only the top-left maxLength square of ints, offsetting by (cx, cy).
	/// </summary>
	List<XY> getFormXYBy(int[,] ints,int maxLength,int n,int cy,int cx)
	{
		List<XY> tCircle = new List<XY>();
		if(n>0 && n<7)
		{
			for(int i =0;i<maxLength;i++)
			{
				for(int j=0;j<maxLength;j++)
				{
					if(ints[i,j] == n)
					{
						XY tXY = new XY(j-cx,i-cy);
						
						tCircle.Add(tXY);
					}
				}
			}
		}
		return tCircle;
	}

	//染色的 文件数
	void DoInitDyeCircles()
	{
		for(int i=0;i<dyeTextAssets.Count;i++)
		{
			// Added even when the grid is null, keeping dyeCircle aligned with dyeTextAssets.
			dyeCircle.Add(new List<List<XY>>());
			int[,] temp = InitDyeData(i);
			DoInitOneDyeCircle(temp,i);
		}
	}


	void DoInitOneDyeCircle(int[,] ints,int idx)
	{
		if(ints!=null)
		{
			dyeCircle[idx].Clear();
			// Entry 0 is the origin alone; the loop adds only entry 1, cells equal to 1 in the 5×5
			// corner around (2,2), e.g. ints[0,4]==1 gives XY(2,-2).
			dyeCircle[idx].Add(new List<XY>(){new XY(0,0)});
			for(int i=1;i<2;i++)
			{
				dyeCircle[idx].Add(getFormXYBy(ints,5,i,2,2));
			}
		}
	}
	void DoInitBombCircle()
	{
		if(bombTypeTextAsset!=null)
		{
			bombCircle.Clear();

			// Seven entries: 0 is the origin, k=1..6 are the cells marked k.
			bombCircle.Add(new List<XY>(){new XY(0,0)});
			for(int i=1;i<7;i++)
			{
				bombCircle.Add(getCircleByIdx(i));
			}
		}

	}
	int _id;
	/// <summary>
	/// Pre-increment: the first read returns 1, and every read consumes a number.
	/// </summary>
	public int ID{get{return ++_id;}}

	public DKCommonData commonData;
	public GameObject checkInGo;
	public GameObject[,] gameObjects;
	void Update()
	{
		if (Input.GetKeyUp (KeyCode.F)) 
		{
			DKUtils.DKPrint("Clear!!!","red");
			Resources.UnloadUnusedAssets();
		}
	}
}
