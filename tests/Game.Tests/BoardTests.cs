using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Battles whose board the test arranges: blocks painted, lines drawn with the typed commands.</summary>
public abstract class BoardTest : GameTest
{
    protected static DKBlockBoard Board { get { return DKBlockBoard.current; } }

    /// <summary>From the map into the gate's battle, past its target panel (a tutorial gate has none), with the light hero (attack 100).</summary>
    protected void EnterBattle(int gateId)
    {
        GameData.GateData.maxOpenGateId = gateId;
        HeroVO.GetVO(1001).IsOwn = true;
        HeroModel.Instance.SetTeamHero(1, 1001);
        EnterAsTourist();
        EnterStageSelect();
        Run("click gate_" + gateId % 1000, "click btn_start", "wait 4.5", "click btn_go", "wait 0.5");
    }

    protected static DKBlock Block(int y, int x) { return DKBlockManager.GetBlock(y, x); }

    /// <summary>Makes the block at y, x a colour block of that colour.</summary>
    protected static void Paint(int y, int x, BLOCK_TYPE type)
    {
        var b = Block(y, x);
        b.blockType = b.realBlockType = type;
        b.data = BlocksVO.GetVO((int)type + 1);
    }

    /// <summary>How many blocks of that kind (the blocks table's name) stand in the cells.</summary>
    protected static int Count(string kind)
    {
        int n = 0;
        foreach (var slot in DKBlockManager.Slots)
            if (slot != null && slot.getData() != null && slot.getData().data.Name == kind) n++;
        return n;
    }

    /// <summary>Puts a new block of the blocks table's id in place of the block at y, x.</summary>
    protected static DKBlock Place(int y, int x, int id)
    {
        Block(y, x).OnDead();
        return Board.GenerateBlock2(id.ToString(), Board.transform, x, y).GetComponent<DKBlock>();
    }

    /// <summary>The typed commands that draw a line through the cells (y, x pairs) and let go.</summary>
    protected static string[] Line(params int[] cells)
    {
        var commands = new List<string>();
        for (int i = 0; i < cells.Length; i += 2) commands.Add((i == 0 ? "down " : "enter ") + Block(cells[i], cells[i + 1]).name);
        commands.Add("up");
        return commands.ToArray();
    }

}

public class BoardTests : BoardTest
{
    [Fact]
    public void TheGatesMasksBuildTheBoard()
    {
        EnterBattle(1002);
        string board = Run("show BlockBoard");
        for (int x = 0; x < 7; x++) Assert.Contains("  0_" + x + "_grass\n", board);
        Assert.Contains("  1_3_stone\n", board);
        Assert.Contains("\n  120\n", board);
        Assert.NotNull(DKBlockManager.current.obstaclesH[3, 2]);
        Assert.Equal("cover", DKBlockManager.Slots[3, 2].getTopCoverBlock().data.Name);
        Assert.True(DKBlockManager.Slots[2, 5].hasStandBlock());
        int colours = 0;
        foreach (var slot in DKBlockManager.Slots)
            if (DKUtils.isNormalOrTalentBlock(slot.getData())) colours++;
        Assert.Equal(37, colours);
        Assert.Contains("  4_2_city\n", board);
        Assert.Equal(DKBlockManager.Slots[6, 6].transform.position.y, Block(6, 6).transform.position.y, 2);
        Assert.Equal("Battle/Scene/Board/forest", Find("BoardImage/board").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1.2f, Find("BoardCamera/background").transform.localScale.x, 2);
    }

    [Fact]
    public void AChainClearsSpendsAMoveAndTheHeroOfItsColourHitsTheBoss()
    {
        EnterBattle(1003);
        for (int x = 0; x < 4; x++) Paint(1, x, BLOCK_TYPE.LIGHT);
        var cleared = Block(1, 0);
        Run("down " + cleared.name, "enter " + Block(1, 1).name, "enter " + Block(1, 2).name);
        Assert.Equal(600 / 900f, Find("ui_enemyBloodBar/bar").GetComponent<UISlider>().value, 2);
        Run("enter " + Block(1, 3).name, "up", "wait 0.2");
        Assert.Equal(24, BattleModel.Instance.Move);
        Run("wait 3");
        Assert.True(cleared == null);
        Assert.Equal("500/900", Text("ui_enemyBloodBar/txt_hp"));
        Assert.Equal(16, BattleModel.Instance.GetTargetNum(BattleTargetType.bead_1));
    }

    [Fact]
    public void ShortOrBrokenLinesClearNothing()
    {
        EnterBattle(1003);
        for (int x = 0; x < 4; x++) Paint(1, x, BLOCK_TYPE.LIGHT);
        Paint(2, 1, BLOCK_TYPE.DARK);
        var first = Block(1, 0);
        Run(Line(1, 0, 1, 1));
        Run(Line(1, 0, 1, 1, 2, 1, 1, 2));
        Run(Line(1, 0, 1, 2, 1, 3));
        Run("wait 2");
        Assert.Equal(25, BattleModel.Instance.Move);
        Assert.True(first != null);
        Assert.Equal(Vector3.one, first.transform.localScale);

        Run(Line(1, 0, 1, 1, 1, 2, 1, 1));
        Run("wait 2");
        Assert.Equal(25, BattleModel.Instance.Move);
        Run(Line(1, 0, 1, 1, 1, 2, 1, 3, 1, 2));
        Run("wait 4");
        Assert.Equal(24, BattleModel.Instance.Move);
        Assert.Equal(17, BattleModel.Instance.GetTargetNum(BattleTargetType.bead_1));
    }

    [Fact]
    public void BlocksFallIntoTheGapsNewOnesFillTheBoardAndTheTurnEnds()
    {
        EnterBattle(1003);
        Assert.Equal(BLOCK_TYPE.LIGHT, Board.generateBlockGroup.currRandBlock);
        for (int y = 0; y < 3; y++) Paint(y, 2, BLOCK_TYPE.FIRE);
        var above = Block(3, 2);
        Run(Line(0, 2, 1, 2, 2, 2));
        Assert.Equal(FLOW_TYPE.CLEARUP, Find("BoardLogic").GetComponent<DKFlowController>().flowIdx);
        Run("wait 4");
        Assert.Equal(FLOW_TYPE.ALLDONE, Find("BoardLogic").GetComponent<DKFlowController>().flowIdx);
        Assert.False(Board.dkFlow);
        Assert.Equal(2, Board.GetPrivateRound());
        Assert.Same(above, Block(0, 2));
        Assert.Equal(DKBlockManager.Slots[0, 2].transform.position.y, above.transform.position.y, 2);
        Assert.False(DKBlockManager.current.hasNullBlock());
        Assert.NotNull(Block(6, 2));
    }

    [Fact]
    public void WithNoLineLeftTheBoardShufflesOrTheBattleIsLost()
    {
        EnterBattle(1003);
        foreach (var slot in DKBlockManager.Slots)
            if (slot != null) { var xy = slot.getData().getXY(); Paint(xy.y, xy.x, (BLOCK_TYPE)((xy.x + 2 * xy.y) % 5)); }
        Assert.Equal(1, DKBlockManager.current.MaxConnectCountAndHint(BLOCK_TYPE.LIGHT));
        DKBlockManager.current.NeedShuffle();
        Run("wait 1");
        Assert.True(DKBlockManager.current.getHintBlocks().Count >= 3);
        Assert.NotNull(Find("BlockBoard/chongxin(Clone)"));
        Assert.False(BattleSceneControl.Current.IsEnd);

        foreach (var slot in DKBlockManager.Slots)
            if (slot != null) slot.getData().data = BlocksVO.GetVO(30);
        Paint(3, 3, BLOCK_TYPE.LIGHT);
        Paint(3, 4, BLOCK_TYPE.LIGHT);
        DKBlockManager.current.NeedShuffle();
        Run("wait 1.5");
        Assert.True(BattleSceneControl.Current.IsEnd);
        Assert.NotNull(Find("ui_battleFailPanel/txt_noBead"));
    }

    [Fact]
    public void AfterTheHintIntervalWithoutATouchAHintLineShakes()
    {
        EnterBattle(1001);
        var hint = DKBlockManager.current.getHintBlocks();
        Assert.True(hint.Count >= 3);
        var block = Block((int)hint[0].y, (int)hint[0].x);
        Run("down " + block.name, "up", "wait 4.5");
        Assert.Equal(0, DG.Tweening.DOTween.Kill(block.transform));
        Run("wait 0.7");
        Assert.Equal(1, DG.Tweening.DOTween.Kill(block.transform));
    }

    [Fact]
    public void ALongLinePreviewsItsBonusAndShowsItsQuality()
    {
        EnterBattle(1003);
        for (int x = 0; x < 5; x++) Paint(1, x, BLOCK_TYPE.LIGHT);
        Run("down " + Block(1, 0).name, "enter " + Block(1, 1).name, "enter " + Block(1, 2).name, "enter " + Block(1, 3).name, "enter " + Block(1, 4).name);
        Assert.Equal("1.2", Text("battleLabel/clearValue"));
        Assert.Null(Find("battleLabel/damage"));
        Run("wait 0.2");
        Assert.True(Find("battleLabel/clearValue").transform.localScale.x > 1);
        Run("up", "wait 0.3");
        Assert.Null(Find("battleLabel/clearValue"));
        Assert.NotNull(Find("AtkResult1(Clone)"));
        Run("wait 1");
        Assert.Equal("300/900", Text("ui_enemyBloodBar/txt_hp"));
    }

    [Fact]
    public void ADamageBonusShowsInThePreviewMultipliesTheDamageAndShowsTheSkillText()
    {
        EnterBattle(1003);
        for (int x = 0; x < 3; x++) Paint(1, x, BLOCK_TYPE.LIGHT);
        Board.damageCaculate.damageupRaise = 50;
        Run("down " + Block(1, 0).name, "enter " + Block(1, 1).name, "enter " + Block(1, 2).name);
        Assert.Equal("1.5", Text("battleLabel/damageValue"));
        Assert.Null(Find("battleLabel/clearValue"));
        Run("up", "wait 0.7");
        Assert.NotNull(Find("AtkResult4(Clone)"));
        Run("wait 1");
        Assert.Equal("450/900", Text("ui_enemyBloodBar/txt_hp"));
    }

    [Fact]
    public void TheRefillAimsAtTheBossOnceTheBeadsAreDoneAndDropsFewTargetBlocksOnAPoorTurn()
    {
        EnterBattle(1003);
        var group = Board.generateBlockGroup;
        var targets = BattleModel.Instance.GetCurrentTargets();
        targets.Clear();
        targets.Add(new BattleTargetVO(BattleTargetType.bead_1, 0));
        targets.Add(new BattleTargetVO(BattleTargetType.KillBoss, 1));
        group.RefreshRandTarget2();
        Assert.True(group.isKillBoss);

        targets.Clear();
        targets.Add(new BattleTargetVO(BattleTargetType.bead_1, 20));
        group.RefreshRandTarget2();
        Assert.Equal(BLOCK_TYPE.LIGHT, group.currRandBlock);
        DKLevel.current.globalInfo.temp1[BLOCK_TYPE.LIGHT] = 0; // no light line on the board
        group.move = 5;
        var less = DKLevel.current.currDiffInfo.lessConst;
        less.fixProb = 1;
        less.min = less.max = 2;
        group.RefreshTargetInfo();
        Assert.Equal(2, group.constGenerateAmount);
    }

    [Fact]
    public void ARefillStopsAtABarAcrossItsColumn()
    {
        EnterBattle(1002);
        DKBlockManager.current.obstaclesV[2, 3] = DKUtils.GenBlockByName("120").GetComponent<DKBlock>(); // between rows 2 and 3
        for (int y = 1; y < DKLevel.current.rows; y++)
        {
            var b = Block(y, 3);
            DKBlockManager.Slots[y, 3].RemoveBlock(b);
            Object.Destroy(b.gameObject);
        }
        Board.MakeNewBlockDown();
        Assert.NotNull(Block(3, 3));
        Assert.Null(Block(2, 3));
    }
}
