using System.Collections.Generic;

/// <summary>
/// 积木表 Data/excel/blocks：每种积木的血量和规则，Id 就是它的 prefab 名
/// </summary>
public class BlocksVO
{
	public int Id;
	public string Name;
	/// <summary>积木的种类，颜色块是五种颜色</summary>
	public BLOCK_TYPE Type;
	/// <summary>积木的天赋，决定它的动作</summary>
	public TALENT_TYPE Talent;
	public int Hp;
	/// <summary>会下落</summary>
	public bool CanFall;
	/// <summary>被炸会死</summary>
	public bool ExplosionKill;
	/// <summary>死时掉奖励</summary>
	public bool IsAward;
	/// <summary>旁边的积木被消除时受伤</summary>
	public bool NearSelectKill;
	/// <summary>被选中连线时消除</summary>
	public bool SelectKill;
	/// <summary>可以被选中</summary>
	public bool Selectable;
	/// <summary>重排时参与</summary>
	public bool Shuffle;
	/// <summary>分裂出的积木 prefab，0 不分裂</summary>
	public int DivType;

	static List<BlocksVO> list_vo;

	public static List<BlocksVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("blocks", binReader => new BlocksVO {
				Id = ExcelFieldReader.ReadInt(binReader),
				Name = ExcelFieldReader.ReadString(binReader),
				Type = (BLOCK_TYPE)System.Enum.Parse(typeof(BLOCK_TYPE), ExcelFieldReader.ReadString(binReader)),
				Talent = (TALENT_TYPE)System.Enum.Parse(typeof(TALENT_TYPE), ExcelFieldReader.ReadString(binReader)),
				Hp = ExcelFieldReader.ReadInt(binReader),
				CanFall = ExcelFieldReader.ReadBool(binReader),
				ExplosionKill = ExcelFieldReader.ReadBool(binReader),
				IsAward = ExcelFieldReader.ReadBool(binReader),
				NearSelectKill = ExcelFieldReader.ReadBool(binReader),
				SelectKill = ExcelFieldReader.ReadBool(binReader),
				Selectable = ExcelFieldReader.ReadBool(binReader),
				Shuffle = ExcelFieldReader.ReadBool(binReader),
				DivType = ExcelFieldReader.ReadInt(binReader),
			});
		}
		return list_vo;
	}

	public static BlocksVO GetVO(int id)
	{
		return GetVOList().Find(vo => vo.Id == id);
	}

	public static BlocksVO GetVOByType(BLOCK_TYPE type)
	{
		return GetVOList().Find(vo => vo.Type == type);
	}
}
