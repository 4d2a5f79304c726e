/*
 * Exercises the castle hub scene "stage1": save creation, player level and castle tiers, day and
 * night, the hire camp, tutorials, gold and mine income, soul cristals, the video ad, quests and
 * monster selection. Each test starts from a wiped save through Fresh or AtLevel, taps UI objects
 * by name, advances time with Wait, and checks PlayerPrefs keys and on-screen text. Values written
 * straight into PlayerPrefs or a script field only show once a Load or the method that reads them
 * runs, so the order of steps inside a test matters. Each test ends with NoErrors, which fails if
 * the engine logged any error during the run.
 */
using System.Linq;
using LefendOfSevenProject;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CastleTests : Play
{
    [Fact]
    public void ANewGameIsSavedOnceAndShowsTheFirstTutorial()
    {
        // No entries are given, so there is no SavedGame key and loading the scene has to create
        // the new save that these defaults come from.
        Fresh("stage1");
        Assert.Equal(100, PlayerPrefs.GetInt("soulCristals"));
        Assert.Equal(1, PlayerPrefs.GetInt("mineLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("MonsterID_0"));
        Assert.NotNull(Find("FirstTutorial"));
        // Load does not wipe PlayerPrefs, so the second load sees the existing save: the first
        // tutorial stays hidden and the gold display reads the stored 500.
        PlayerPrefs.SetInt("gold", 500);
        Load("stage1");
        Assert.Null(Find("FirstTutorial"));
        Assert.Equal("500", TextOf("Gold"));
        NoErrors();
    }

    [Fact]
    public void LevelShowsItsCastleTierAndThePenaltyStopsAtOne()
    {
        AtLevel(4);
        Assert.Equal("Level 4", TextOf("PlayerLevel"));
        Assert.NotNull(Find("Castle0"));
        // Each pass sets the level one below a threshold and calls PlayerLevelUp to reach it. For
        // example, level 4 goes to 5 and castlesList[1] must be shown while castle 0 is hidden.
        int[] levels = { 5, 10, 50, 120, 200, 300, 450, 1000 };
        for (int tier = 1; tier <= 8; tier++)
        {
            PlayerPrefs.SetInt("PlayerLevel", levels[tier - 1] - 1);
            MainManager.script.PlayerLevelUp();
            Assert.True(MainManager.script.castlesList[tier].activeSelf && !MainManager.script.castlesList[0].activeSelf);
        }
        // From level 10 the penalty leaves level 7, three levels lower. From level 2 it stops at 1
        // instead of going below it.
        PlayerPrefs.SetInt("PlayerLevel", 10);
        MainManager.script.LevelPenalty();
        Assert.Equal("Level 7", TextOf("PlayerLevel"));
        PlayerPrefs.SetInt("PlayerLevel", 2);
        MainManager.script.LevelPenalty();
        Assert.Equal("Level 1", TextOf("PlayerLevel"));
        Assert.NotNull(Find("LevelPenalty"));
        NoErrors();
    }

    [Fact]
    public void DayAndNightAlternateAndDecideWhoMovesFirst()
    {
        // A battle started on a new save happens by day, so the player moves first and the
        // YourTurn banner is spawned.
        StartBattle();
        Assert.NotNull(Find("Day"));
        Assert.False(BattleManager.script.enemyTurn);
        Assert.NotNull(Find("YourTurn(Clone)"));
        // This reloads without wiping the save, and the scene comes back as night with hora at 0.
        // The battle started from here lets the enemy move first and removes the Night object.
        Load("stage1");
        Assert.NotNull(Find("Night"));
        Assert.NotNull(Find("NightAbove"));
        Assert.Equal(0, PlayerPrefs.GetInt("hora"));
        PlaceAndStart();
        Assert.True(BattleManager.script.enemyTurn);
        Assert.Null(Find("Night"));
        NoErrors();
    }

    [Fact]
    public void TheHireCampFollowsTheHourAndLevelRules()
    {
        AtLevel(3);
        Assert.NotNull(Find("HireCamp"));
        GameObject camp = MainManager.script.hireCamp;
        // Each tuple is (level, hora, expected). Hora 1 hides the camp, and levels 2 and 301 hide
        // it. Only level 3 at hora 0 shows it.
        foreach ((int level, int hora, bool shown) in new[] { (3, 1, false), (2, 0, false), (301, 0, false), (3, 0, true) })
        {
            // The camp is hidden before each call so the assertion reflects only that call to
            // TryToshowHireCamp.
            camp.SetActive(false);
            PlayerPrefs.SetInt("hora", hora);
            MainManager.script.playerLevel = level;
            MainManager.script.TryToshowHireCamp();
            Assert.Equal(shown, camp.activeSelf);
        }
        NoErrors();
    }

    [Fact]
    public void HiringPaysUnlocksAndReloadsOrIsCancelled()
    {
        // Level 3, hora 0 and a finished tutorial2 make the camp appear with no tutorial in the
        // way, and 500 gold covers the price.
        Fresh("stage1", 1, "SavedGame=1", "PlayerLevel=3", "gold=500", "hora=0", "tutorial2=1");
        Click("HireCamp");
        Assert.Equal("Hire this mosnter for 120 gold?", TextOf("Body"));
        Assert.Equal("Stone Crow", TextOf("Name"));
        // Confirming takes the 120 gold price (500 − 120 = 380) and marks MonsterID_7 as owned.
        Click("ConfirmHire");
        Assert.Equal(380, PlayerPrefs.GetInt("gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("MonsterID_7"));
        Wait(4);
        Assert.Null(Find("HireDialogues/Hire7"));
        // With monster 7 already owned, tapping the camp only gives its greeting and the camp goes
        // away.
        PlayerPrefs.SetInt("hora", 0);
        PlayerPrefs.SetInt("gold", 10);
        Load("stage1");
        Click("HireCamp");
        Assert.Equal("I'll do my best to protect the kingdom!!!", TextOf("Body"));
        Assert.Null(Find("HireCamp"));
        // Without monster 7 and with only 10 gold, below the 120 price, confirming leaves
        // MonsterID_7 at 0 and shows the farewell.
        PlayerPrefs.SetInt("hora", 0);
        PlayerPrefs.DeleteKey("MonsterID_7");
        Load("stage1");
        Click("HireCamp");
        Click("ConfirmHire");
        Assert.Equal("Really?! See you next time!", TextOf("Body"));
        Assert.Equal(0, PlayerPrefs.GetInt("MonsterID_7"));
        Click("CloseHire");
        Assert.Null(Find("Hire7"));
        // This selects the camp and turns on child 3 of hireParent directly, then runs one frame
        // so its dialogue text is set.
        EventSystem.current.currentSelectedGameObject = MainManager.script.hireCamp;
        MainManager.script.hireParent.transform.GetChild(3).gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal("Your castle level is too low for me, I'll look for another one!", TextOf("Body"));
        NoErrors();
    }

    [Fact]
    public void TutorialPagesAdvanceAndTheWarningsShow()
    {
        Fresh("stage1");
        Assert.Equal("Welcome to the castle, my lord!", TextOf("Body"));
        // Each Next advances one page. After the third page both Tutorial3 and the Next button are
        // gone.
        Click("Next");
        Assert.Null(Find("Tutorial1"));
        Assert.Equal("Tap the gold to collect it, and upgrade the mine.", TextOf("Body"));
        Click("Next");
        Click("Next");
        Assert.Null(Find("FirstTutorial/Tutorial3"));
        Assert.Null(Find("Next"));
        // A saved game flagged skippedBattle shows Tutorial2 first. The warning is still absent
        // right after load and appears within 1.1 seconds, and the flag is reset to 0.
        Fresh("stage1", 1, "SavedGame=1", "PlayerLevel=2", "skippedBattle=1");
        Assert.NotNull(Find("Tutorial2"));
        Assert.Null(Find("SkippedBattleWarning"));
        Wait(1.1f);
        Assert.NotNull(Find("SkippedBattleWarning"));
        Assert.Equal(0, PlayerPrefs.GetInt("skippedBattle"));
        NoErrors();
    }
}

/// <summary>
/// Covers gold tapping, the mine, soul cristals and the video ad reward.
/// </summary>
public class ResourceTests : Play
{
    [Fact]
    public void TappingGoldAddsOneAndItsPopupIsHiddenThenReused()
    {
        Fresh("stage1");
        Wait(1.5f);
        // The baseline is read from GoldManager just before the tap, so mine income earned during
        // the wait does not upset the +1 check.
        int gold = GoldManager.script.gold;
        Click("GoldButton");
        Assert.Equal(gold + 1, PlayerPrefs.GetInt("gold"));
        GameObject popup = Find("GoldPlus(Clone)");
        Assert.Equal("+1", popup.GetComponent<UnityEngine.UI.Text>().text);
        // After 1.1 seconds the popup is only deactivated, not destroyed. The next tap reuses it,
        // so goldPlusPool does not grow.
        Wait(1.1f);
        Assert.True(popup != null && !popup.activeSelf);
        int pool = GoldManager.script.goldPlusPool.Count;
        Click("GoldButton");
        Assert.Equal(pool, GoldManager.script.goldPlusPool.Count);
        NoErrors();
    }

    [Fact]
    public void TheMinePaysItsLevelEachSecondAndUpgradesForLevelTimesAHundred()
    {
        Fresh("stage1");
        Wait(3);
        // A level 1 mine pays 1 gold a second: 100 + 3 = 103 after three seconds. The upgrade cost
        // reads 1 × 100.
        Assert.Equal(103, PlayerPrefs.GetInt("gold"));
        Assert.Equal("-100", TextOf("MineUpgradeCost"));
        // The upgrade is paid in soul cristals (100 → 0), not gold. It raises income to +2, sets
        // the next cost to 2 × 100 = 200 and shows Orc1.
        Click("UpgradeMine");
        Assert.Equal(2, PlayerPrefs.GetInt("mineLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("soulCristals"));
        Assert.Equal("+2", TextOf("MineIncome"));
        Assert.Equal("-200", TextOf("MineUpgradeCost"));
        Assert.NotNull(Find("Orc1"));
        // With 0 cristals left, a second upgrade leaves the level at 2, and the mine now adds 2
        // gold per second.
        Click("UpgradeMine");
        Assert.Equal(2, PlayerPrefs.GetInt("mineLevel"));
        int gold = PlayerPrefs.GetInt("gold");
        Wait(1);
        Assert.Equal(gold + 2, PlayerPrefs.GetInt("gold"));
        NoErrors();
    }

    [Fact]
    public void AddingSoulCristalsSavesShowsAndPopsTheAmount()
    {
        Fresh("stage1");
        // The call raises both the current and the maximum count, 100 → 105/105, saves it and
        // posts a message.
        SoulCristalDisplay.script.addSoulCristals(5);
        Engine.Frame();
        Assert.Equal("105/105", TextOf("SoulCristals"));
        Assert.Equal(105, PlayerPrefs.GetInt("soulCristals"));
        Assert.Equal("Max soul cristal inscreased by 5", TextOf("Message"));
        NoErrors();
    }

    [Fact]
    public void TheAdButtonRewardsCristalsAndALevelAfterThreeSeconds()
    {
        Fresh("stage1");
        Wait(1.1f);
        Click("VideoAdButton");
        // Three seconds after the tap the reward doubles the cristals, 100 → 200, and raises the
        // level from 1 to 2.
        Wait(3);
        Assert.Equal(200, PlayerPrefs.GetInt("soulCristals"));
        Assert.Equal("Level 2", TextOf("PlayerLevel"));
        // A reward with the current prize keeps the VideoAd object. A timeWarp prize removes it.
        videoAdScript.script.reward();
        Assert.NotNull(Find("VideoAd"));
        videoAdScript.script.prize = prizeType.timeWarp;
        videoAdScript.script.reward();
        Assert.Null(Find("VideoAd"));
        NoErrors();
    }
}

/// <summary>
/// Checks the quest shown for each player level, its skip price and the skip flow.
/// </summary>
public class QuestTests : Play
{
    [Fact]
    public void TheFirstQuestIsShownAndSkippingItNeedsTheGold()
    {
        Fresh("stage1");
        Assert.Equal("3", TextOf("QuestActions"));
        Assert.Equal("1", TextOf("QuestMonsters"));
        Assert.Equal("600", TextOf("SkipPrice"));
        // Exactly one skull under targetsParent is active for the first quest.
        Assert.Single(Quest.script.targetsParent.transform.Cast<Transform>(), skull => skull.gameObject.activeSelf);
        Wait(1.5f);
        Click("SkipQuest");
        Assert.NotNull(Find("NoMoney"));
        // Both the save and GoldManager's own gold field are set, and the skip charges 600 (700 →
        // 100).
        PlayerPrefs.SetInt("gold", 700);
        GoldManager.script.gold = 700;
        Click("SkipQuest");
        Assert.Equal(100, PlayerPrefs.GetInt("gold"));
        Wait(4);
        Assert.NotNull(Find("SkippedBattleWarning"));
        Click("StartQuest");
        Assert.Equal("Choose a place to set a monster!", TextOf("TextToolTip(Clone)"));
        NoErrors();
    }

    [Fact]
    public void QuestLevelsSetTheirActionsEnemiesAndPrice()
    {
        // The asserted skip prices fit 600 + 100 × (level − 1): level 2 gives 700 and level 360
        // gives 36500.
        AtLevel(2);
        Assert.Equal("enemyGoblim(Clone)", Cell(5, 4).whatIsInside.name);
        Assert.Equal("700", TextOf("SkipPrice"));
        AtLevel(3);
        Assert.NotNull(Cell(5, 1).whatIsInside);
        Assert.NotNull(Cell(3, 3).whatIsInside);
        Assert.Equal("2", TextOf("QuestMonsters"));
        AtLevel(4);
        // Level 4 puts its enemies on two distinct grid cells.
        Assert.Equal(2, BattleManager.script.enemyMonstersOnPlay.Select(enemy => enemy.monsterGridPosition).Distinct().Count());
        Assert.Equal("4", TextOf("QuestActions"));
        AtLevel(6);
        // Find with n = 3 looks for a third skull, so level 6 shows at least three.
        Assert.NotNull(Find("Skull(Clone)", 3));
        // At level 360 there are five enemies, each at level 30, and five actions per turn.
        AtLevel(360);
        Assert.Equal(5, BattleManager.script.enemyMonstersOnPlay.Count);
        Assert.All(BattleManager.script.enemyMonstersOnPlay, enemy => Assert.Equal(30, enemy.level));
        Assert.Equal(5, BattleManager.script.ActionsPerTurn);
        Assert.Equal("36500", TextOf("SkipPrice"));
        NoErrors();
    }
}

/// <summary>
/// Checks the monster picker opened from a lit tile, level-ups bought with soul cristals, placement
/// and buying.
/// </summary>
public class MonsterSelectionTests : Play
{
    [Fact]
    public void TheSelectionScreenBrowsesPreviewsAndPlacesMonsters()
    {
        // Owning MonsterID_2 besides the starting monster gives two entries. Next and Previous
        // wrap around between Goblim and Hill Eagle.
        Fresh("stage1", 1, "MonsterID_2=1");
        Wait(2);
        Click("StartQuest");
        Wait(2);
        Click("GroundGrid[3][2]");
        Assert.Equal("Goblim", TextOf("MonsterName"));
        Click("NextMonster");
        Assert.Equal("Hill Eagle", TextOf("MonsterName"));
        Click("NextMonster");
        Assert.Equal("Goblim", TextOf("MonsterName"));
        Click("PreviousMonster");
        Assert.Equal("Hill Eagle", TextOf("MonsterName"));
        Click("PreviousMonster");
        // Five LevelUp taps end at level 4 with 40 cristals left to use. Switching to Hill Eagle
        // resets the budget to 100.
        for (int i = 0; i < 5; i++)
            Click("LevelUp");
        Assert.Equal("4", TextOf("MonsterLevel"));
        Assert.Equal(40, MonsterSelection.script.soulCristalsToUse);
        Click("NextMonster");
        Assert.Equal(100, MonsterSelection.script.soulCristalsToUse);
        Click("LevelUp");
        Click("SetMonster");
        Monster eagle = Cell(3, 2).whatIsInside.GetComponent<Monster>();
        // The placed monster's level and hp are checked only after one frame has run.
        Engine.Frame();
        Assert.Equal(2, eagle.level);
        Assert.Equal(11, eagle.currentHp);
        // One level-up to level 2 used 30 of the 100 cristals, leaving 70.
        Assert.Equal(70, MonsterSelection.script.soulCristalsToUse);
        // The placed monster leaves the available list and the tile's arrow is hidden. Tapping the
        // tile again shows it with no Next button.
        Assert.Single(MonsterList.script.availableMonsterList);
        Assert.False(Cell(3, 2).canAddMonsterArrowObj.activeSelf);
        Click("GroundGrid[3][2]");
        Assert.Equal("Hill Eagle", TextOf("MonsterName"));
        Assert.Null(Find("NextMonster"));
        NoErrors();
    }

    [Fact]
    public void BuyingAMonsterNeedsItsPriceInGold()
    {
        Fresh("stage1");
        Wait(2);
        Click("StartQuest");
        Wait(2);
        Click("GroundGrid[3][2]");
        // With the starting 100 gold, tapping BuyMonster removes the button.
        Click("BuyMonster");
        Assert.Null(Find("BuyMonster"));
        NoErrors();
    }
}
