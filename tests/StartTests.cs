/*
 * Checks that Play on the title screen shows the loading canvas and, after four seconds, opens
 * stage1 on a new save with the first quest's goblim. Each battle scene, loaded by its enum name,
 * sets stageAtual.
 */
using LefendOfSevenProject;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void PlayLoadsStageOneWithANewSaveAndTheFirstQuest()
    {
        Fresh("title");
        Click("Play");
        Assert.True(Find("LoadingCanvas").activeSelf);
        Wait(4);
        Assert.Equal("stage1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("SavedGame"));
        Assert.Equal("100/100", TextOf("SoulCristals"));
        Assert.Equal("Level 1", TextOf("PlayerLevel"));
        Assert.Equal("enemyGoblim(Clone)", Cell(4, 3).whatIsInside.name);
        NoErrors();
    }

    [Fact]
    public void EachBattleSceneSetsItsStage()
    {
        // Each enum name is also the scene name, and each scene's grid reaches cell (6, 4).
        foreach (stageNameAtual stage in new[] { stageNameAtual.stage0, stageNameAtual.stage1, stageNameAtual.stage2, stageNameAtual.faseDemo, stageNameAtual.BattleDemo })
        {
            Fresh(stage.ToString());
            Assert.Equal(stage, MainManager.script.stageAtual);
            Assert.NotNull(BattleManager.script.GetGroundGrid(6, 4));
        }
        NoErrors();
    }
}
