using System.Collections.Generic;
using Xunit;

public class BossSkillTests : BoardTest
{
    [Fact]
    public void TheGatesEventsCastBossSkillsCoverBlocksDropBombsAndForbidAColour()
    {
        EnterBattle(1002);
        var skills = new List<string>();
        BattleSceneControl.Current.CurrentEnemy.GetComponent<SkeletonAnimation>().state.Start += (state, track) => skills.Add(state.GetCurrent(0).Animation.Name);
        foreach (var slot in DKBlockManager.Slots) Assert.NotEqual(BLOCK_TYPE.ICE, slot.getData().blockType);

        for (int x = 0; x < 3; x++) Paint(5, x, BLOCK_TYPE.DARK);
        Run(Line(5, 0, 5, 1, 5, 2));
        Run("wait 5");
        Assert.Contains("26", skills);
        Assert.Contains("39", skills);
        Assert.Equal(FLOW_TYPE.ALLDONE, Find("BoardLogic").GetComponent<DKFlowController>().flowIdx);

        int covers = 0;
        foreach (var slot in DKBlockManager.Slots) if (slot != null && slot.hasTopCoverThing()) covers++;
        for (int x = 4; x < 7; x++) Paint(5, x, BLOCK_TYPE.LIGHT);
        Run(Line(5, 4, 5, 5, 5, 6));
        Run("wait 5");
        Assert.Equal(FLOW_TYPE.ALLDONE, Find("BoardLogic").GetComponent<DKFlowController>().flowIdx);
        int coversNow = 0, bombs = 0;
        foreach (var slot in DKBlockManager.Slots)
        {
            if (slot != null && slot.hasTopCoverThing()) coversNow++;
            if (slot != null && (slot.getData().blockType == BLOCK_TYPE.G_VBOMB || slot.getData().blockType == BLOCK_TYPE.G_FULLBOMB)) bombs++;
            Assert.NotEqual(BLOCK_TYPE.ICE, slot.getData().blockType);
        }
        Assert.Equal(covers + 1, coversNow);
        Assert.Equal(2, bombs);
    }
}
