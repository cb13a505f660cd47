using Xunit;

public class BombTests : BoardTest
{
    [Fact]
    public void ABombInALineExplodesItsCellAndTheCellsAboveAndBelow()
    {
        EnterBattle(1003);
        Paint(3, 1, BLOCK_TYPE.WOOD);
        Paint(3, 2, BLOCK_TYPE.WOOD);
        Place(3, 3, 23);
        DKBlock below = Block(2, 3), above = Block(4, 3), twoAbove = Block(5, 3);
        Run(Line(3, 1, 3, 2, 3, 3));
        Run("wait 4");
        Assert.Equal(24, BattleModel.Instance.Move);
        Assert.True(below == null && above == null);
        Assert.True(twoAbove != null);
        Assert.False(DKBlockManager.current.hasNullBlock());
    }

    [Fact]
    public void ABossBombClearedBesideALineExplodesItsRings()
    {
        EnterBattle(1003);
        Place(3, 3, 20);
        for (int x = 2; x < 5; x++) Paint(2, x, BLOCK_TYPE.WOOD);
        DKBlock ring3 = Block(3, 6), ring5 = Block(6, 5), left = Block(3, 0);
        Run(Line(2, 2, 2, 3, 2, 4));
        Run("wait 5");
        Assert.True(ring3 == null && left == null);
        Assert.True(ring5 != null);
        Assert.False(DKBlockManager.current.hasNullBlock());
    }

    [Fact]
    public void AFlameBesideABombSetsBothOffAtTheTurnsEnd()
    {
        EnterBattle(1003);
        DKBlock flame = Place(3, 3, 26), bomb = Place(3, 4, 23);
        DKBlock belowBomb = Block(2, 4), aside = Block(3, 5);
        for (int x = 1; x < 4; x++) Paint(5, x, BLOCK_TYPE.ICE);
        Run(Line(5, 1, 5, 2, 5, 3));
        Run("wait 5");
        Assert.True(flame == null && bomb == null && belowBomb == null);
        Assert.True(aside != null);
    }
}
