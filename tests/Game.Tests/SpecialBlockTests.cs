using Xunit;

public class SpecialBlockTests : BoardTest
{
    [Fact]
    public void CoversFloorsStandsAndBarsTakeTheirHitsAndHoldTheirCells()
    {
        EnterBattle(1002);
        var covered = Block(3, 2);
        for (int x = 1; x < 4; x++) Paint(4, x, BLOCK_TYPE.WOOD);
        Run(Line(4, 1, 4, 2, 4, 3));
        Run("wait 5");
        Assert.False(DKBlockManager.Slots[3, 2].hasTopCoverThing());
        Assert.Same(covered, Block(3, 2));

        for (int x = 0; x < 3; x++) Paint(1, x, BLOCK_TYPE.WOOD);
        var stand = DKBlockManager.Slots[2, 1].getStandBlock();
        Paint(2, 1, BLOCK_TYPE.WOOD);
        Paint(2, 2, BLOCK_TYPE.WOOD);
        Run(Line(1, 0, 1, 1, 2, 1, 2, 2, 1, 2));
        Run("wait 5");
        Assert.Equal(4, Count("grass"));
        Assert.True(stand == null);
        Assert.Equal(1, Block(1, 3).selectInfo.hp);

        Paint(3, 2, BLOCK_TYPE.LIGHT);
        Paint(3, 3, BLOCK_TYPE.LIGHT);
        Paint(4, 3, BLOCK_TYPE.LIGHT);
        Run(Line(3, 2, 3, 3, 4, 3));
        Run("wait 1");
        Assert.Equal(18, BattleModel.Instance.Move);
        var bar = DKBlockManager.current.obstaclesH[3, 2];
        Place(4, 2, 23);
        Paint(4, 1, BLOCK_TYPE.LIGHT);
        Paint(4, 0, BLOCK_TYPE.LIGHT);
        Run(Line(4, 0, 4, 1, 4, 2));
        Run("wait 5");
        Assert.True(bar == null);
    }

    [Fact]
    public void AwardBlocksPayTheGatesBonusAndDiamondsFallForTheGemTarget()
    {
        EnterBattle(1002);
        Place(5, 0, 29);
        Place(5, 4, 7);
        for (int x = 1; x < 4; x++) Paint(5, x, BLOCK_TYPE.FIRE);
        Run(Line(5, 1, 5, 2, 5, 3));
        Run("wait 5");
        var model = BattleModel.Instance;
        Assert.Equal(1, model.GetRewardNum(ItemId.Monster) / 2 + model.GetRewardNum(ItemId.Ultraman) + model.GetRewardNum(ItemId.Gem));
        Assert.Equal(9, model.GetTargetNum(BattleTargetType.gem));

        // the scene's odds rise with each refill that drops none
        for (int move = 0; move < 3 && Count("diamond") == 0; move++)
        {
            for (int x = 1; x < 4; x++) Paint(5, x, BLOCK_TYPE.FIRE);
            Run(Line(5, 1, 5, 2, 5, 3));
            Run("wait 5");
        }
        Assert.Equal(1, Count("diamond"));
    }

    [Fact]
    public void ASplittingBlockSendsItsPartOntoAnotherBlockAndAStuckCellIsFilledLater()
    {
        EnterBattle(1003);
        Place(3, 3, 27);
        for (int x = 2; x < 5; x++) Paint(2, x, BLOCK_TYPE.DARK);
        UnityEngine.Random.InitState(3); // the part lands on a block of column 0
        Run(Line(2, 2, 2, 3, 2, 4));
        Run("wait 5");
        Assert.Equal(0, Count("seed"));
        Assert.Equal(1, Count("sprout"));

        Place(4, 1, 30);
        Paint(1, 1, BLOCK_TYPE.LIGHT);
        Paint(2, 1, BLOCK_TYPE.LIGHT);
        Paint(3, 1, BLOCK_TYPE.LIGHT);
        Run(Line(1, 1, 2, 1, 3, 1));
        Run("wait 4.5");
        Assert.False(DKBlockManager.current.hasNullBlock());
        Assert.Equal("stone", Block(4, 1).data.Name);
    }
}
