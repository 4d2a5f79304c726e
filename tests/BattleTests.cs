/*
 * Drives the battle scenes end to end through the helpers inherited from Play. Each test loads or
 * starts a stage, clicks named objects, lets time pass with Wait, and then checks texts, grid
 * cells, monster stats and PlayerPrefs. Most tests begin with StartBattle and use the ally placed
 * at (3,2) and the enemy that later checks find at (4,3) with 8 HP. Pairs such as Wait(1.7f) and
 * Wait(0.7f) split an animation around the moment its effect lands, so changing an effect delay
 * can break them.
 */
using System.Linq;
using LefendOfSevenProject;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class BattleTests : Play
{
    [Fact]
    public void PlacingAMonsterShowsTheStartButtonAndStartingGivesTheActions()
    {
        Fresh("stage1");
        Wait(2);
        Click("StartQuest");
        Wait(2);
        // (3,2) is where the ally is placed, and the later tests use it as the ally's starting
        // cell.
        Assert.True(Cell(3, 2).canSetMonster);
        Click("GroundGrid[3][2]");
        Click("SetMonster");
        Wait(2);
        Assert.Equal("You have 1 monsters", TextOf("MonstersNumber"));
        Click("StartBattle");
        // A fresh battle grants three actions, and the tests below count down from "3/3".
        Assert.Equal("3/3", TextOf("ActionsLeft"));
        Assert.True(BattleManager.script.battleStarted);
        NoErrors();
    }

    [Fact]
    public void TappingAnAllyDealsThreeDisksAndCancellingGivesTheActionBack()
    {
        StartBattle();
        Click("GroundGrid[3][2]");
        // Tapping the ally spends one action at once, before any disk is chosen (3/3 to 2/3).
        // CancelDisks hands that action back.
        Assert.Equal("2/3", TextOf("ActionsLeft"));
        Assert.Equal(3, Roleta.roletasAtuais.Count);
        // The parent of each disk's first button must hold exactly eight children, which is
        // checked as childCount - 4 == 4.
        Assert.All(Roleta.roletasAtuais, disk => Assert.Equal(4, disk.buttonList[0].transform.parent.childCount - 4));
        Click("CancelDisks");
        Assert.Equal("3/3", TextOf("ActionsLeft"));
        // Cancelling only hides the disks; tapping the ally again shows the same three.
        Assert.All(Roleta.roletasAtuais, disk => Assert.False(disk.gameObject.activeSelf));
        Click("GroundGrid[3][2]");
        Assert.All(Roleta.roletasAtuais, disk => Assert.True(disk.gameObject.activeSelf));
        // Copied to an array so the three references survive the selection. Afterwards the two
        // unchosen disks compare equal to null, as destroyed Unity objects do, and only disks[1]
        // remains.
        Roleta[] disks = Roleta.roletasAtuais.ToArray();
        Click("SelectDisk", 2);
        Roleta chosen = disks[1];
        Assert.True(disks[0] == null && disks[2] == null && chosen != null);
        Wait(3);
        // After three seconds the chosen disk has turned, so its z angle is no longer 0.
        Assert.NotEqual(0f, chosen.transform.eulerAngles.z);
        Click("StopDisk(Clone)");
        // The stop button halts the spin by setting velocidade to 0.
        Assert.Equal(0, chosen.GetComponent<RotationScript>().velocidade);
        NoErrors();
    }
}

public class MoveAndAttackTests : Play
{
    [Fact]
    public void MoveLightsTheReachableTilesAndWalksToTheTappedOne()
    {
        StartBattle();
        UseAction("GroundGrid[3][2]", "move");
        // From (3,2) the straight neighbours (3,3) and (2,2) light up, but the diagonal (2,3) does
        // not at the ally's starting move value.
        Assert.True(Cell(3, 3).canMoveToArrow.activeSelf && Cell(2, 2).canMoveToArrow.activeSelf);
        Assert.False(Cell(2, 3).canMoveToArrow.activeSelf);
        Click("GroundGrid[3][3]");
        // The walking sprite shows while the ally moves. One second later it stands on (3,3),
        // level with the cell, and is idle again, with (3,2) freed.
        Assert.True(Ally().walkingBotSprite.activeSelf);
        Wait(1);
        Assert.Equal(Cell(3, 3), Ally().monsterGridPosition);
        Assert.Equal(Cell(3, 3).transform.position.y, Ally().transform.position.y);
        Assert.True(Ally().idleSprite.activeSelf && !Cell(3, 2).hasSomething);
        NoErrors();
    }

    [Fact]
    public void MoveOptionsAreStraightLinesDiagonalsFromTwoAndOnlyFreeBoardTiles()
    {
        StartBattle();
        Move move = Ally().GetComponent<Move>();
        // With currentMove 1 only four tiles are offered.
        Ally().currentMove = 1;
        move.showPossibleMoveOptions();
        Assert.Equal(4, move.canMoveToList.Count);
        Ally().currentMove = 3;
        move.showPossibleMoveOptions();
        // With currentMove 3 the list holds 13 tiles, including the diagonal (2,1) and the cell
        // two out in a straight line, (0,2). It leaves out (4,3), where later checks find the
        // enemy, and every BASE tile.
        Assert.Contains(Cell(2, 1), move.canMoveToList);
        Assert.DoesNotContain(Cell(4, 3), move.canMoveToList);
        Assert.Contains(Cell(0, 2), move.canMoveToList);
        Assert.Equal(13, move.canMoveToList.Count);
        Assert.DoesNotContain(move.canMoveToList, tile => tile.name.Contains("BASE"));
        // Zero moves gives no tiles, and the tooltip says so.
        Ally().currentMove = 0;
        move.showPossibleMoveOptions();
        Assert.Equal("No place to move!", Find("TextToolTip(Clone)").GetComponent<UnityEngine.UI.Text>().text);
        NoErrors();
    }

    [Fact]
    public void AttackHitsThePatternCellAfterTheDamageTime()
    {
        StartBattle();
        UseAction("GroundGrid[3][2]", "move");
        Click("GroundGrid[3][3]");
        // Wait(3) lets the walk finish, so the ally attacks from (3,3), next to the enemy.
        Wait(3);
        UseAction("GroundGrid[3][3]", "attack");
        // At 1.7 s the attack scene (backdrop and attack sprite) is showing. By 2.4 s the enemy,
        // which starts at 8 HP, has taken the ally's damage and a damage number is shown.
        Wait(1.7f);
        Assert.True(Find("BlackBackdrop") != null && Ally().attackSprite.activeSelf);
        Wait(0.7f);
        Assert.Equal(8 - Ally().damage, Enemy().currentHp);
        Assert.NotNull(Find("DamageOutput(Clone)"));
        Wait(3);
        // Three seconds later the backdrop is gone and the ally is idle.
        Assert.Null(Find("BlackBackdrop"));
        Assert.True(Ally().idleSprite.activeSelf);
        NoErrors();
    }

    [Fact]
    public void AttackPatternsFollowTheLevelThresholdsAndTheirCells()
    {
        StartBattle();
        // With first argument 0, level 4 gives pattern 0, level 5 gives pattern 2 and level 10
        // gives pattern 6.
        Assert.Equal(0, BattleManager.script.getAtualAttackPattern(0, 4));
        Assert.Equal(2, BattleManager.script.getAtualAttackPattern(0, 5));
        Assert.Equal(6, BattleManager.script.getAtualAttackPattern(0, 10));
        Attack attack = Ally().GetComponent<Attack>();
        Ally().attackPattern = 1;
        // Pattern 1 from (3,2) covers (4,2), (4,3) and (4,1) in that order, since Assert.Equal
        // compares sequences element by element.
        Assert.Equal(new[] { Cell(4, 2), Cell(4, 3), Cell(4, 1) }, attack.areaAffectedByAttacks());
        Assert.True(attack.canCauseDamage(attack.areaAffectedByAttacks()) == false);
        Ally().attackPattern = 13;
        // Pattern 13 covers four cells, while pattern 20 covers only (3,3), the cell beside the
        // ally.
        Assert.Equal(4, attack.areaAffectedByAttacks().Count);
        Ally().attackPattern = 20;
        Assert.Equal(Cell(3, 3), attack.areaAffectedByAttacks().Single());
        NoErrors();
    }

    [Fact]
    public void HealDamageDrainAndSlowEachDoTheirPart()
    {
        StartBattle();
        Attack attack = Ally().GetComponent<Attack>();
        // Pattern 11 reaches the enemy, so the first executeDamage takes it from 8 to 8 - damage.
        Ally().attackPattern = 11;
        int damage = Ally().damage;
        attack.executeDamage();
        Wait(1);
        Assert.Equal(8 - damage, Enemy().currentHp);
        attack.healHability = true;
        attack.executeDamage();
        Wait(1);
        // With healHability set, the same call heals the enemy back to 8 instead of hurting it.
        Assert.Equal(8, Enemy().currentHp);
        attack.healHability = false;
        attack.suckHp = true;
        attack.slowMove = true;
        Ally().currentHp = 5;
        attack.executeDamage();
        Wait(2.5f);
        // With suckHp and slowMove the enemy is hit again, down to 8 - damage. The ally, set to 5
        // HP, gains half the damage with integer division, so damage 5 gives 5 + 2 = 7. The
        // enemy's currentMove drops to 0 and hasSlowMove is set.
        Assert.Equal(5 + damage / 2, Ally().currentHp);
        Assert.Equal(0, Enemy().currentMove);
        Assert.True(Enemy().hasSlowMove);
        attack.suckHp = attack.slowMove = false;
        attack.randomAttack = true;
        attack.attackQuantity = 35;
        // With randomAttack and attackQuantity 35 the fixed pattern is empty. executeDamage still
        // lands a hit, taking the enemy from 8 - damage to 8 - 2 * damage.
        Assert.Empty(attack.areaAffectedByAttacks());
        attack.executeDamage();
        Wait(1);
        Assert.Equal(8 - 2 * damage, Enemy().currentHp);
        NoErrors();
    }
}

public class ItemAndTurnTests : Play
{
    [Fact]
    public void ItemActionDropsAnItemOnAFreeNeighbourThatATapUses()
    {
        StartBattle();
        // The item lands on (4,2), the free cell in front of the ally. A second later it shows its
        // name and lines up with that cell, and tapping the cell uses the item and destroys it.
        UseAction("GroundGrid[3][2]", "Item");
        Assert.Equal("An item was discovered!", TextOf("TextToolTip(Clone)"));
        Item item = Cell(4, 2).whatIsInside.GetComponent<Item>();
        Wait(1);
        Assert.Equal(item.itemNameDisplay, item.itemNameText.text);
        Assert.Equal(Cell(4, 2).transform.position.x, item.transform.position.x);
        Click("GroundGrid[4][2]");
        Wait(1);
        Assert.True(item == null);
        NoErrors();
    }

    /// <summary>
    /// Creates the item from BattleManager's itemList at the given cell and runs one frame before
    /// reading the cell. It then returns the Item component found there.
    /// </summary>
    Item Drop(int index, int x, int y)
    {
        MainManager.script.createLootInGround(BattleManager.script.itemList[index].GetComponent<Item>(), Cell(x, y));
        Engine.Frame();
        return Cell(x, y).whatIsInside.GetComponent<Item>();
    }

    [Fact]
    public void PotionHealsNeighboursEggsNeedTwoActionsAndACristalIsSaved()
    {
        StartBattle();
        // Item 0 on (4,2) heals both neighbours, the ally to 30 and the enemy to 28, and frees its
        // cell.
        Drop(0, 4, 2).useItem();
        Engine.Frame();
        Assert.Equal(30, Ally().currentHp);
        Assert.Equal(28, Enemy().currentHp);
        Assert.False(Cell(4, 2).hasSomething);
        // With one action left the egg stays and no monster joins. With two actions it hatches
        // into a level 3 ally at (2,2), records MonsterID_2 as 1 and shows the discovery tooltip.
        BattleManager.script.actions = 1;
        Item egg = Drop(1, 2, 2);
        egg.useItem();
        Engine.Frame();
        Assert.True(egg != null && BattleManager.script.monsterOnPlay.Count == 1);
        BattleManager.script.actions = 2;
        egg.useItem();
        Engine.Frame();
        Assert.True(egg == null);
        Monster eagle = Cell(2, 2).whatIsInside.GetComponent<Monster>();
        Assert.Equal(3, eagle.level);
        Assert.True(eagle.isAlly);
        Assert.Equal(1, PlayerPrefs.GetInt("MonsterID_2"));
        Assert.Equal("You found a new monster!", TextOf("TextToolTip(Clone)"));
        // Item 2 stores its cristal in PlayerPrefs at once, with no frame run before the check,
        // which gives 101.
        Drop(2, 3, 1).useItem();
        Assert.Equal(101, PlayerPrefs.GetInt("soulCristals"));
        NoErrors();
    }

    [Fact]
    public void LevelActionRaisesTheMonsterUntilItsMaxLevel()
    {
        StartBattle();
        UseAction("GroundGrid[3][2]", "level");
        // One level-up takes the ally to level 2 with 13 HP and updates the level tooltip.
        Assert.Equal(2, Ally().level);
        Assert.Equal(13, Ally().currentHp);
        Assert.Equal("Lv 2", TextOf("ToolTipLevel"));
        int damageAfterLevelUp = Ally().damage;
        // initiateStats recomputes the stats, and the damage after the level-up must equal the
        // value it gives.
        Ally().initiateStats();
        Assert.Equal(Ally().damage, damageAfterLevelUp);
        // At maxLevel the level action leaves the level unchanged and shows the max-level tooltip.
        Ally().level = Ally().maxLevel;
        Wait(3);
        UseAction("GroundGrid[3][2]", "level");
        Assert.Equal(Ally().maxLevel, Ally().level);
        Assert.Equal("Monster reached Max Level!", TextOf("TextToolTip(Clone)"));
        NoErrors();
    }

    [Fact]
    public void SpendingTheLastActionLetsTheEnemyActThenRestoresTheActions()
    {
        StartBattle();
        // With one action left, spending it hands the turn to the enemy: within three seconds
        // enemyTurn is set and the banner appears. Five seconds later the enemy has moved off
        // (4,3), the turn is back and 3/3 actions are restored.
        BattleManager.script.actions = 1;
        UseAction("GroundGrid[3][2]", "level");
        Wait(3);
        Assert.True(BattleManager.script.enemyTurn);
        Assert.NotNull(Find("EnemyTurn(Clone)"));
        Wait(5);
        Assert.NotEqual(Cell(4, 3), Enemy().monsterGridPosition);
        Assert.False(BattleManager.script.enemyTurn);
        Assert.Equal("3/3", TextOf("ActionsLeft"));
        NoErrors();
    }

    [Fact]
    public void AnEnemyAttacksWhenItsPatternReachesAnAllyAndWalksOtherwise()
    {
        StartBattle();
        Attack attack = Enemy().GetComponent<Attack>();
        // From (4,3) the enemy's pattern reaches no ally, so makeEnemyAction makes it walk
        // instead.
        Assert.False(attack.canCauseDamage(attack.areaAffectedByAttacks()));
        Enemy().makeEnemyAction();
        Wait(2);
        Assert.NotEqual(Cell(4, 3), Enemy().monsterGridPosition);
        // Once the enemy stands on (4,2), moved there here if its own walk ended elsewhere, its
        // pattern reaches the ally. Its next action is then an attack, leaving the ally, which
        // starts at 10 HP, at 10 - enemy damage.
        if (Enemy().monsterGridPosition != Cell(4, 2))
            Enemy().GetComponent<Move>().moveTo(Cell(4, 2));
        Wait(2);
        Assert.True(attack.canCauseDamage(attack.areaAffectedByAttacks()));
        Enemy().makeEnemyAction();
        Wait(4);
        Assert.Equal(10 - Enemy().damage, Ally().currentHp);
        NoErrors();
    }
}

public class EndOfBattleTests : Play
{
    [Fact]
    public void KillingTheLastEnemyDropsLootLevelsTheKillerAndTheReloadGrantsThePrize()
    {
        StartBattle();
        UseAction("GroundGrid[3][2]", "move");
        Click("GroundGrid[3][3]");
        Wait(3);
        // At 1 HP one hit kills the enemy. It drops loot worth 5 cristals on its cell (4,3), and
        // the killer rises to level 2.
        Enemy().currentHp = 1;
        UseAction("GroundGrid[3][3]", "attack");
        Wait(4);
        Assert.True(Enemy().isDead);
        Assert.Equal(5, Cell(4, 3).whatIsInside.GetComponent<Item>().soulCristal);
        Assert.Equal(2, Ally().level);
        // The prize flag is stored first and applied only after StageClear and the reload. The
        // reload gives player level 2 and 120/120 cristals and resets the flag to 0.
        Assert.Equal(1, PlayerPrefs.GetInt("canGetStageClearPrize"));
        Wait(6);
        Assert.NotNull(Find("StageClear"));
        Wait(6);
        Assert.Equal("Level 2", TextOf("PlayerLevel"));
        Assert.Equal("120/120", TextOf("SoulCristals"));
        Assert.Equal(0, PlayerPrefs.GetInt("canGetStageClearPrize"));
        NoErrors();
    }

    [Fact]
    public void LosingTheLastMonsterEndsInGameOverAndTheReloadAppliesThePenalty()
    {
        StartBattle();
        // Player level 5 before the loss becomes 2 after the reload, and LevelPenalty is shown.
        PlayerPrefs.SetInt("PlayerLevel", 5);
        Ally().currentHp = 1;
        // A hit of 3 on an ally at 1 HP kills it, and the ally leaves an item on (3,2). Enemy(),
        // passed as the second argument, rises to level 2.
        Ally().makeDamage(3, Enemy());
        Wait(1.5f);
        Assert.True(Ally().isDead && Cell(3, 2).whatIsInside.GetComponent<Item>() != null);
        Assert.Equal(2, Enemy().level);
        Wait(4.5f);
        Assert.NotNull(Find("GameOver"));
        Assert.NotNull(Find("gameOver"));
        Wait(7);
        Assert.Equal("Level 2", TextOf("PlayerLevel"));
        Assert.NotNull(Find("LevelPenalty"));
        NoErrors();
    }

    [Fact]
    public void TheStageEndsOnlyWhenEveryPlacedEnemyIsDead()
    {
        StartBattle();
        System.Collections.Generic.List<Monster> enemies = BattleManager.script.enemyMonstersOnPlay;
        Monster first = enemies[0];
        // An empty enemy list does not count as a cleared stage.
        enemies.Clear();
        Assert.False(BattleManager.script.checkEndStage());
        enemies.Add(first);
        // setEnemyMonster adds a second enemy, so one death is not enough. Once both are dead
        // checkEndStage reports true, and a second call reports false, so the end is reported
        // once.
        MonsterList.script.setEnemyMonster(1, 6, 4, 1);
        first.isDead = true;
        Assert.False(BattleManager.script.checkEndStage());
        enemies[1].isDead = true;
        Assert.True(BattleManager.script.checkEndStage());
        Assert.False(BattleManager.script.checkEndStage());
        NoErrors();
    }

    [Fact]
    public void PrizeAndPenaltyFlagsAreAppliedOnce()
    {
        Fresh("stage1");
        // With both flags set and player level 10, the load leaves level 8 and 120 cristals. A
        // second load changes neither value, so each flag is cleared once applied.
        PlayerPrefs.SetInt("PlayerLevel", 10);
        PlayerPrefs.SetInt("canGetStageClearPrize", 1);
        PlayerPrefs.SetInt("gameOverPenalty", 1);
        Load("stage1");
        Assert.Equal("Level 8", TextOf("PlayerLevel"));
        Assert.Equal(120, PlayerPrefs.GetInt("soulCristals"));
        Load("stage1");
        Assert.Equal("Level 8", TextOf("PlayerLevel"));
        Assert.Equal(120, PlayerPrefs.GetInt("soulCristals"));
        NoErrors();
    }

    [Fact]
    public void TutorialStageButtonPlacesItsMonstersAndTheDemoItsEnemies()
    {
        Fresh("stage0");
        Wait(1);
        // stage0 has no StartBattle button. TutorialPlacement puts the ally on (4,2) as the only
        // monster on play, an enemy on (6,1) and something on (1,1).
        Assert.True(Find("StartBattle") == null);
        Click("TutorialPlacement");
        Assert.True(Cell(4, 2).whatIsInside.GetComponent<Monster>().isAlly);
        Assert.Single(BattleManager.script.monsterOnPlay, Cell(4, 2).whatIsInside.GetComponent<Monster>());
        Assert.False(Cell(6, 1).whatIsInside.GetComponent<Monster>().isAlly);
        Assert.NotNull(Cell(1, 1).whatIsInside);
        Fresh("faseDemo");
        Wait(2.5f);
        // faseDemo puts StoneCrow enemies at x 1, 2, 4 and 5 of row 0, with seven enemies in all.
        foreach (int x in new[] { 1, 2, 4, 5 })
            Assert.Equal("StoneCrow(Clone)", Cell(x, 0).whatIsInside.name);
        Assert.Equal(7, BattleManager.script.enemyMonstersOnPlay.Count);
        NoErrors();
    }

    [Fact]
    public void CameraFollowsTheActingMonsterAndTheFieldViewClearsTheOverlay()
    {
        StartBattle();
        Click("GroundGrid[3][2]");
        Wait(2);
        // Tapping the ally makes it the followed object, and two seconds later the camera's y is
        // within 0.1 of -3.
        Assert.Equal(Ally().gameObject, BattleManager.script.monsterToFollow);
        Assert.InRange(Camera.main.transform.position.y, -3.1f, -2.9f);
        Click("CancelDisks");
        // Tapping the enemy's cell opens its tooltip, and ResetMap clears both the follow target
        // and the tooltip.
        Click("GroundGrid[4][3]");
        Assert.NotNull(Find("Enemy"));
        Assert.Equal("Enemy Goblim", TextOf("ToolTipName"));
        Click("ResetMap");
        Assert.Null(BattleManager.script.monsterToFollow);
        Assert.Null(Find("MonsterToolTip"));
        // Holding ViewBattleField hides the overlay and removes Clouds; releasing it restores
        // SkyNight and the clouds.
        EventSystem.PointerDown(Find("ViewBattleField"), new Vector2(0, 0));
        Assert.Equal(0, Find("Overlay").GetComponent<CanvasGroup>().alpha);
        Assert.Null(Find("Clouds"));
        EventSystem.PointerUp(Find("ViewBattleField"), new Vector2(0, 0));
        Assert.Equal(1, Find("SkyNight").GetComponent<CanvasGroup>().alpha);
        Assert.NotNull(Find("Clouds"));
        Wait(2.5f);
        Assert.Null(Find("TextToolTip(Clone)"));
        NoErrors();
    }

    [Fact]
    public void BattleMusicReplacesThePreparationTrackAndEffectsCleanUp()
    {
        Fresh("stage1");
        Wait(2);
        Click("StartQuest");
        Wait(2);
        Click("GroundGrid[3][2]");
        Click("SetMonster");
        // The placement sound object is gone about a second later, and starting the battle swaps
        // the prepareForBattle track for battleInTheForest.
        Assert.NotNull(Find("setMonsterSound(Clone)"));
        Wait(1.1f);
        Assert.Null(Find("setMonsterSound(Clone)"));
        Assert.NotNull(Find("prepareForBattle"));
        Wait(2);
        Click("StartBattle");
        Assert.NotNull(Find("battleInTheForest"));
        Assert.Null(Find("prepareForBattle"));
        NoErrors();
    }
}
