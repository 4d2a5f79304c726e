/*
 * Exercises the stage selection map: how lastStageOpen decides each stage's state, the stage
 * tooltip and entering a stage, the one-time clear prize, and dragging the camera. Stages are read
 * by child index under stagesParent, so child order has to match stage order.
 */
using LefendOfSevenProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests : Play
{
    /// <summary>
    /// Returns the Stage component on the child at this index of stagesParent.
    /// </summary>
    static Stage StageAt(int index)
    {
        return StageSelectionManager.script.stagesParent.transform.GetChild(index).GetComponent<Stage>();
    }

    [Fact]
    public void TheMapClearsStagesBelowTheLastOpenOneOpensItAndHidesTheRest()
    {
        // A new save opens only stage 0 as not cleared and hides stage 1.
        Fresh("stageSelection");
        Assert.Equal(0, PlayerPrefs.GetInt("lastStageOpen"));
        Assert.Equal("100/100", TextOf("SoulCristals"));
        Assert.True(StageAt(0).stageNotCleared.activeSelf);
        Assert.False(StageAt(1).gameObject.activeSelf);
        // With lastStageOpen at 2, stages 0 and 1 show as cleared and get the clearStage trigger.
        // Stage 2 is open, not locked, and gets openStage after 0.3 seconds. Stage 3 stays hidden.
        Fresh("stageSelection", 1, "lastStageOpen=2");
        Assert.True(StageAt(0).stageCleared.activeSelf && StageAt(1).stageCleared.activeSelf);
        Assert.Contains("clearStage", StageAt(1).stageCleared.GetComponent<Animator>().triggers);
        Assert.True(StageAt(2).stageNotCleared.activeSelf && !StageAt(2).stageLocked.activeSelf);
        Wait(0.3f);
        Assert.Contains("openStage", StageAt(2).stageNotCleared.GetComponent<Animator>().triggers);
        Assert.False(StageAt(3).gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TappingAStageShowsItsToolTipAndEnterLoadsItsScene()
    {
        Fresh("stageSelection", 1, "lastStageOpen=2");
        // Tapping stage 1 shows its name and description, and within 0.6 seconds the camera
        // reaches x = 4 to three decimals.
        Click("StageButton1");
        Assert.Equal("Green Hills", TextOf("StageName"));
        Assert.Equal("Goblims gather near the castle.", TextOf("StageDescription"));
        Wait(0.6f);
        Assert.Equal(4f, Camera.main.transform.position.x, 3);
        // Enter records stage 1 as the last stage played, and the stage1 scene is active after
        // four seconds.
        Click("Enter");
        Assert.Equal(1, PlayerPrefs.GetInt("lastStagePlayed"));
        Wait(4);
        Assert.Equal("stage1", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Fact]
    public void TheClearPrizeIsGivenOnceAndTheNextStageWaitsForAClick()
    {
        // A pending prize adds 20 cristals (100 → 120) and clears its flag on load.
        Fresh("stageSelection", 1, "SavedGame=1", "soulCristals=100", "lastStageOpen=1", "canGetStageClearPrize=1");
        Assert.Equal(120, PlayerPrefs.GetInt("soulCristals"));
        Assert.Equal(0, PlayerPrefs.GetInt("canGetStageClearPrize"));
        // After four seconds the manager waits for a tap. Continue ends the wait and leaves stage
        // 1 in the "stage Open" state.
        Wait(4);
        Assert.True(StageSelectionManager.script.waitingForClick);
        Click("Continue");
        Wait(1);
        Assert.False(StageSelectionManager.script.waitingForClick);
        Assert.Equal("stage Open", StageAt(1).stageState);
        // Reloading gives no second prize: the count stays at 120.
        Load("stageSelection");
        Assert.Equal(120, PlayerPrefs.GetInt("soulCristals"));
        NoErrors();
    }

    [Fact]
    public void DraggingTheMapMovesTheCameraAgainstTheFinger()
    {
        Fresh("stageSelection");
        Wait(1);
        // The stage tooltip is opened first so the drag can be shown to close it.
        Click("StageButton0");
        float x = Camera.main.transform.position.x;
        // Dragging 50 to the left moves the camera 0.3 to the right, against the finger.
        EventSystem.Drag(Find("Map"), new Vector2(0, 0), new Vector2(-50, 0));
        Assert.Equal(x + 0.3f, Camera.main.transform.position.x, 3);
        Assert.Null(Find("StageToolTip"));
        // Two drags of 50 to the right take the camera more than 0.29 left of its start. Only x is
        // checked for the drag with a vertical part.
        EventSystem.Drag(Find("Map"), new Vector2(0, 0), new Vector2(50, 0));
        EventSystem.Drag(Find("Map"), new Vector2(0, 0), new Vector2(50, 10));
        Assert.True(Camera.main.transform.position.x < x - 0.29f);
        // Lifting the pointer clears the move flag of CameraSlide.
        EventSystem.PointerUp(Find("Map"), new Vector2(0, 0));
        Assert.False(Find("Map").GetComponent<CameraSlide>().move);
        NoErrors();
    }
}

/// <summary>
/// Checks the idle sprite cycle, timed hide and destroy objects, and the disk and attack effects.
/// </summary>
public class ComponentTests : Play
{
    [Fact]
    public void IdleSpritesCycleLoopOrHoldAndStopOnRequest()
    {
        Fresh("stage1");
        SpriteAnimScript anim = Enemy().idleSprite.GetComponent<SpriteAnimScript>();
        SpriteRenderer renderer = anim.GetComponent<SpriteRenderer>();
        // Frames alternate roughly every half second: 0 at start, 1 by 0.55 seconds, 0 again by
        // 1.05. ficaParado holds frame 0.
        Assert.Equal(anim.sprites[0], renderer.sprite);
        Wait(0.55f);
        Assert.Equal(anim.sprites[1], renderer.sprite);
        Wait(0.5f);
        Assert.Equal(anim.sprites[0], renderer.sprite);
        anim.ficaParado();
        Wait(0.6f);
        Assert.Equal(anim.sprites[0], renderer.sprite);
        anim.voltaAndar();
        Wait(0.3f);
        // Calling ficaParado then voltaAndar at once restarts the cycle: still frame 0 after 0.3
        // seconds, frame 1 by 0.6.
        anim.ficaParado();
        anim.voltaAndar();
        Wait(0.3f);
        Assert.Equal(anim.sprites[0], renderer.sprite);
        Wait(0.3f);
        Assert.Equal(anim.sprites[1], renderer.sprite);
        anim.ficaParado();
        Wait(1);
        Assert.Equal(anim.sprites[0], renderer.sprite);
        // With semLoop set, the cycle ends on frame 1 with rodando false. _ficaParado keeps frame
        // 1 for 0.3 seconds, then returns to frame 0.
        anim.semLoop = true;
        anim.voltaAndar();
        Wait(1.6f);
        Assert.Equal(anim.sprites[1], renderer.sprite);
        Assert.False(anim.rodando);
        anim._ficaParado();
        Wait(0.3f);
        Assert.Equal(anim.sprites[1], renderer.sprite);
        Wait(0.3f);
        Assert.Equal(anim.sprites[0], renderer.sprite);
        NoErrors();
    }

    [Fact]
    public void TimedObjectsAreHiddenOrDestroyedAndResetRestartsTheClock()
    {
        Fresh("stage1");
        TextToolTip.script.callTextToolTip("hello");
        GameObject tip = Find("TextToolTip(Clone)");
        Wait(1.5f);
        // resetTime at 1.5 seconds restarts the clock. The tooltip is still there 1.5 seconds
        // later and destroyed by 2.1.
        tip.GetComponent<DestroiComTempo>().resetTime();
        Wait(1.5f);
        Assert.NotNull(Find("TextToolTip(Clone)"));
        Wait(0.6f);
        Assert.True(tip == null);
        // A popup taken from getGoldPlus is only deactivated after 1.1 seconds.
        GameObject popup = GoldManager.script.getGoldPlus();
        Wait(1.1f);
        Assert.True(popup != null && !popup.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheChosenDiskTurnsWhileSpinningAndTheAttackTrailIsSorted()
    {
        StartBattle();
        Click("GroundGrid[3][2]");
        Click("SelectDisk");
        Wait(2.5f);
        Transform disk = Find("Roleta (0)(Clone)").transform;
        float angle = disk.eulerAngles.z;
        Engine.Frame();
        // While it spins, each frame lowers the disk's z angle by its velocidade.
        Assert.Equal(angle - disk.GetComponent<RotationScript>().velocidade, disk.eulerAngles.z, 3);
        // Pattern 11 spawns attackFx, whose trail is drawn on the Effects layer at order 5.
        Ally().attackPattern = 11;
        Ally().GetComponent<Attack>().executeDamage();
        Engine.Frame();
        TrailRenderer trail = Find("attackFx(Clone)").GetComponent<TrailRenderer>();
        Assert.Equal("Effects", trail.sortingLayerName);
        Assert.Equal(5, trail.sortingOrder);
        NoErrors();
    }
}
