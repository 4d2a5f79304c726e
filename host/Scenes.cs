/*
 * Builds each scene as a tree of objects and registers one builder per scene name, so the game
 * scripts find their fields already set when the scene loads. Title is a camera, a loading screen
 * and a play button. Every stage scene and the stage selection scene begin with Hub, which adds
 * the main manager, castles, tutorial and hire dialogues, music and the soul cristal display.
 * Stage then adds the battle board, battle UI, monster selection, quest, gold and mine, while
 * StageSelection adds the map of stages and its tooltip. Small helpers such as Obj, Label, Button,
 * Close, Timed and Picture set the parent, name and starting state that every builder relies on.
 */
using System.Collections.Generic;
using LefendOfSevenProject;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The scenes, built in code the way the Unity scenes hold them: every field a script reads is set,
// every template it clones is an inactive object, every button calls what a player would tap.
public static class Scenes
{
    public static void Register()
    {
        // Prefabs go first, so the monster prefabs that Hub loads for the hire dialogues are
        // registered before any scene can be loaded.
        Prefabs.Register();
        SceneManager.Register("title", Title);
        // Each stage is registered under its enum name, e.g. stage1, and each lambda captures its
        // own loop variable.
        foreach (stageNameAtual stage in new[] { stageNameAtual.stage1, stageNameAtual.stage0, stageNameAtual.stage2, stageNameAtual.faseDemo, stageNameAtual.BattleDemo })
            SceneManager.Register(stage.ToString(), () => Stage(stage));
        SceneManager.Register("stageSelection", StageSelection);
    }

    public static GameObject Obj(string name, Transform parent, bool active = true, bool rect = false)
    {
        // rect gives a RectTransform for UI objects; otherwise the plain Transform is used.
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            // After parenting, the local position is reset to zero so the child sits at its
            // parent's origin. A null parent leaves the object as a scene root, and the active
            // state is applied last.
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, Transform parent, string text, bool active = true)
    {
        // The label is a new child holding a Text; most callers pass an empty string.
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static GameObject Button(string name, Transform parent, Object target, string method, bool active = true, bool rect = false)
    {
        GameObject go = Obj(name, parent, active, rect);
        // onClick is wired to the method named by method on target, e.g. the Play button in Title
        // calls enterGame on the StartGameManager.
        go.AddComponent<Button>().onClick.AddPersistentListener(target, method);
        return go;
    }

    // A button that hides the given object, as a close button does.
    static GameObject Close(string name, GameObject panel)
    {
        GameObject go = Obj(name, panel.transform);
        // The listener is the panel's own SetActive with false as its argument, and the close
        // button is itself a child of that panel.
        go.AddComponent<Button>().onClick.AddPersistentListener(panel, "SetActive", false);
        return go;
    }

    public static Sprite Art(string name)
    {
        // The sprite has a name and nothing else; SpriteObj and Picture name it after their
        // object, so the Tile object shows a sprite named Tile.
        return new Sprite { name = name };
    }

    public static GameObject SpriteObj(string name, Transform parent, bool active)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<SpriteRenderer>().sprite = Art(name);
        return go;
    }

    // An effect or popup that hides (desativa) or removes itself after its time.
    public static GameObject Timed(string name, Transform parent, float time, bool hide, bool active)
    {
        // Every call in this file passes active false, so the timed object is built hidden, while
        // the effect prefabs pass true.
        GameObject go = Obj(name, parent, active);
        DestroiComTempo timer = go.AddComponent<DestroiComTempo>();
        timer.tempo = time;
        timer.desativa = hide;
        return go;
    }

    static Image Picture(string name, Transform parent)
    {
        // Image is a UI component, so its holder gets a RectTransform.
        Image image = Obj(name, parent, true, true).AddComponent<Image>();
        image.sprite = Art(name);
        return image;
    }

    static GameObject Camera(Vector3 position)
    {
        // The camera is a scene root named Main Camera. Title and StageSelection place it at (0,
        // 0, -10), and Stage places it at (6.45, -3, -10) over the board.
        GameObject camera = Obj("Main Camera", null);
        camera.AddComponent<Camera>();
        camera.transform.position = position;
        return camera;
    }

    static void Loading()
    {
        LoadingScreen loading = Obj("LoadingScreen", null).AddComponent<LoadingScreen>();
        // The loading canvas is a hidden child with a CanvasGroup at alpha 0, and LoadingBar is a
        // Slider under it.
        loading.canvas = Obj("LoadingCanvas", loading.transform, false);
        loading.canvas.AddComponent<CanvasGroup>().alpha = 0;
        loading.bar = Obj("LoadingBar", loading.canvas.transform).AddComponent<Slider>();
    }

    static void Title()
    {
        Camera(new Vector3(0, 0, -10));
        Loading();
        StartGameManager start = Obj("StartGame", null).AddComponent<StartGameManager>();
        // Play is a child of StartGame and calls enterGame on it.
        Button("Play", start.transform, start, "enterGame");
    }

    static Dialogue Page(string name, Transform parent, string who, string body, bool active)
    {
        // The portrait sprite is named after the speaker, and the Name and Body labels start
        // empty, while nameChar and bodyMessage hold the text.
        Dialogue page = Obj(name, parent, active).AddComponent<Dialogue>();
        page.nameChar = who;
        page.bodyMessage = body;
        page.charSprite = Art(who);
        page.nameCharText = Label("Name", page.transform, "");
        page.bodyMessageText = Label("Body", page.transform, "");
        page.SpriteObj = Picture("Portrait", page.transform).gameObject;
        return page;
    }

    // What every scene with a MainManager holds: the castle hub and the services it calls.
    static MainManager Hub(stageNameAtual stage)
    {
        // stageAtual records which scene this is: Stage passes the stage being built, and
        // StageSelection passes stageSelection.
        MainManager main = Obj("MainManager", null).AddComponent<MainManager>();
        main.stageAtual = stage;
        main.playerLevelText = Label("PlayerLevel", main.transform, "");
        main.skippedQuestConfirmation = Obj("SkippedBattleWarning", main.transform, false);
        Label("Text", main.skippedQuestConfirmation.transform, "You skipped a battle: this one is easier, but the price was paid.");
        Close("CloseWarning", main.skippedQuestConfirmation);
        GameObject castles = Obj("Castles", main.transform);
        main.castlesList = new List<GameObject>();
        // Nine castle sprites are made, and only Castle0 starts active.
        for (int i = 0; i < 9; i++)
            main.castlesList.Add(SpriteObj("Castle" + i, castles.transform, i == 0));
        main.firstTutorialObj = Obj("FirstTutorial", main.transform, false);
        string[] pages = { "Welcome to the castle, my lord!", "Tap the gold to collect it, and upgrade the mine.",
            "Start a quest, place your monsters and win the battle!" };
        // There are three tutorial pages, and only Tutorial1 starts active. Each page has its own
        // Next button that calls nextDialogue on that page.
        for (int i = 0; i < pages.Length; i++)
        {
            Dialogue page = Page("Tutorial" + (i + 1), main.firstTutorialObj.transform, "Advisor", pages[i], i == 0);
            Button("Next", page.transform, page, "nextDialogue");
        }
        main.hireParent = Obj("HireDialogues", main.transform);
        // The arrays are parallel: i = 0 gives Hire3 for Henry at cost 60, unlocked at level 1,
        // and i = 4 gives Hire7 for StoneCrow at cost 120, level 3. Each id equals that monster's
        // index in the Prefabs table, where Henry is 3 and StoneCrow is 7.
        int[] hireIds = { 3, 4, 5, 6, 7 }, costs = { 60, 90, 150, 200, 120 }, levels = { 1, 2, 4, 6, 3 };
        string[] files = { "Henry", "Jot", "Sir Howle", "Ivy", "StoneCrow" };
        for (int i = 0; i < 5; i++)
        {
            GameObject dialogue = Obj("Hire" + hireIds[i], main.hireParent.transform, false);
            dialogue.AddComponent<Animator>();
            Dialogue page = dialogue.AddComponent<Dialogue>();
            page.nameCharText = Label("Name", dialogue.transform, "");
            page.bodyMessageText = Label("Body", dialogue.transform, "");
            page.SpriteObj = Picture("Portrait", dialogue.transform).gameObject;
            Hire hire = dialogue.AddComponent<Hire>();
            // This load relies on Prefabs.Register having run. The path uses the prefab name from
            // files, so Sir Howle keeps its space, and the Monster component comes from Body.
            hire.monsterToHire = ((GameObject)Resources.Load("Prefabs/Monsters/" + files[i], typeof(GameObject))).GetComponent<Monster>();
            hire.cost = costs[i];
            hire.unlockAtLevel = levels[i];
            // Confirm and cancel call hireMonster and cancelHire on the Hire, and completeAction
            // is a Close button that hides the whole dialogue.
            hire.confirmButton = Button("ConfirmHire", dialogue.transform, hire, "hireMonster");
            hire.cancelButton = Button("CancelHire", dialogue.transform, hire, "cancelHire");
            hire.completeAction = Close("CloseHire", dialogue);
        }
        // The hire camp button starts hidden and calls callHire on MainManager.
        main.hireCamp = Button("HireCamp", main.transform, main, "callHire", false);
        videoAdScript ad = Obj("VideoAd", null).AddComponent<videoAdScript>();
        // The ad object is a scene root with prize none. The cristal ad button under MainManager
        // starts hidden and calls playCristalAdd on that object.
        ad.prize = prizeType.none;
        main.videoAdCristalButton = Button("VideoAdButton", main.transform, ad, "playCristalAdd", false);
        main.tutorial2Object = Obj("Tutorial2", main.transform, false);
        Label("Text", main.tutorial2Object.transform, "Level 2! Soul cristals train your monsters before a battle.");
        Close("CloseTutorial2", main.tutorial2Object);
        // Day, Night and NightAbove all start hidden.
        main.diaObj = SpriteObj("Day", main.transform, false);
        main.noiteObj = SpriteObj("Night", main.transform, false);
        main.nightAbove = SpriteObj("NightAbove", main.transform, false);
        Loading();
        MusicManager music = Obj("Music", null).AddComponent<MusicManager>();
        // Only prepareForBattle starts active; battleInTheForest and gameOver start hidden.
        music.prepareForBattle = Obj("prepareForBattle", music.transform);
        music.battleInTheForest = Obj("battleInTheForest", music.transform, false);
        music.gameOver = Obj("gameOver", music.transform, false);
        SoulCristalDisplay cristals = Obj("SoulCristals", null).AddComponent<SoulCristalDisplay>();
        // The display's Text sits on the same object as SoulCristalDisplay.
        cristals.gameObject.AddComponent<Text>();
        GameObject popups = Obj("SoulCristalPopups", null);
        // The added-cristals popup lives under its own root, starts hidden with a two-second
        // timer, and holds the Message and Amount labels.
        cristals.addSoulCristalAnim = Timed("SoulCristalsAdded", popups.transform, 2, false, false);
        AddSoulCristalsDisplay added = cristals.addSoulCristalAnim.AddComponent<AddSoulCristalsDisplay>();
        added.textoPrincipal = Label("Message", added.transform, "");
        added.quantText = Label("Amount", added.transform, "");
        return main;
    }

    static void Stage(stageNameAtual stage)
    {
        Hub(stage);
        GameObject board = Obj("Board", null);
        BattleManager battle = Obj("BattleManager", null).AddComponent<BattleManager>();
        Quest quest = Obj("Quest", null).AddComponent<Quest>();

        // The grid is 7 across and 5 down; the player gets 3 actions a turn and the enemy 1.
        battle.hasGrid = true;
        battle.quantidadeHorz = 7;
        battle.quantVer = 5;
        battle.ActionsPerTurn = 3;
        battle.enemyActionsPerTurn = 1;
        battle.introTime = 1;
        battle.m_groundGridList = new List<GroundGrid>();
        GameObject ground = Obj("Ground", board.transform);
        // BASE ground is a single tile whose Button calls selectGroundGrid on its own GroundGrid.
        // Of its children, only Selection and Tile start active.
        battle.groundObject = Obj("BASE ground", ground.transform);
        GroundGrid tile = battle.groundObject.AddComponent<GroundGrid>();
        battle.groundObject.AddComponent<Button>().onClick.AddPersistentListener(tile, "selectGroundGrid");
        tile.canAddMonsterArrowObj = SpriteObj("AddArrow", tile.transform, false);
        tile.selectionButton = Obj("Selection", tile.transform);
        tile.spriteObj = SpriteObj("Tile", tile.transform, true);
        tile.canMoveToArrow = SpriteObj("MoveArrow", tile.transform, false);
        tile.canTouchGlow = SpriteObj("Glow", tile.transform, false);
        // A tile shows (0.5, 1, 0.5) when a monster can be set there, (1, 0.5, 0.5) when one is
        // there, and white when it is empty.
        tile.availableToSetMonsterColor = new Color(0.5f, 1, 0.5f);
        tile.hasMonsterColor = new Color(1, 0.5f, 0.5f);
        tile.hasNothingColor = Color.white;
        MonsterList list = Obj("MonsterList", board.transform).AddComponent<MonsterList>();
        battle.cameraCenterFollowObject = Obj("CameraCenter", board.transform);
        // The follow point sits at (6.45, -3, 0), the same x and y as the stage camera and the
        // same x as BigDiskPosition.
        battle.cameraCenterFollowObject.transform.position = new Vector3(6.45f, -3, 0);
        battle.nullMonster = Obj("NullMonster", board.transform);

        Transform ui = Obj("BattleUI", null).transform;
        battle.CanvasBattleUI = ui.gameObject;
        // Start battle starts hidden, with an Animator and a label for the monster count.
        battle.startBattleButton = Button("StartBattle", ui, battle, "startBattle", false);
        battle.startBattleButton.AddComponent<Animator>();
        battle.startBattleMonsterNumberText = Label("MonstersNumber", battle.startBattleButton.transform, "");
        battle.cantInteractCanvas = Obj("CantInteract", ui);
        battle.entryDisplay = Obj("Entry", ui);
        battle.actionUIDisplay = Obj("Actions", ui, false);
        battle.actionText = Label("ActionsLeft", battle.actionUIDisplay.transform, "");
        battle.actionRestoreText = Label("ActionsRestored", ui, "");
        GameObject disks = Obj("Disks", ui);
        battle.roletaPositionList = new List<GameObject>();
        // This makes three disk slots under Disks, at local x 2, 6 and 10 (2 + 4 * i) and y -8.
        for (int i = 0; i < 3; i++)
        {
            GameObject position = Obj("DiskPosition" + i, disks.transform);
            position.transform.localPosition = new Vector3(2 + 4 * i, -8, 0);
            battle.roletaPositionList.Add(position);
        }
        battle.bigRoletaPosition = Obj("BigDiskPosition", disks.transform);
        battle.bigRoletaPosition.transform.localPosition = new Vector3(6.45f, -5, 0);
        battle.roletaSpeedUI = Obj("DiskSpeedUI", ui, false);
        battle.RoletaSpeedText = Label("DiskSpeedText", battle.roletaSpeedUI.transform, "");
        battle.roletaSpeedBar = Obj("DiskSpeedBar", battle.roletaSpeedUI.transform).AddComponent<Slider>();
        // The disk speed slider runs up to 25. Its panel and the stop and cancel buttons all start
        // hidden.
        battle.roletaSpeedBar.maxValue = 25;
        battle.stopRoletaButton = Button("StopDisk", ui, battle, "stopRoulete", false);
        battle.stopRoletaButton.AddComponent<Animator>();
        battle.cancelRouletesButton = Button("CancelDisks", ui, battle, "cancelRoletes", false);
        battle.blackBGforAttacks = Obj("BlackBackdrop", ui, false);
        // The black backdrop starts hidden, with its CanvasGroup at alpha 0.
        battle.blackBGforAttacks.AddComponent<CanvasGroup>().alpha = 0;
        battle.yourTurnBanner = Label("YourTurn", ui, "Your turn!", false).gameObject;
        battle.enemyTurnBanner = Label("EnemyTurn", ui, "Enemy turn!", false).gameObject;
        battle.resetMapButton = Button("ResetMap", ui, battle, "resetCameraMap");
        battle.levelUpAnim = Timed("LevelUpFx", board.transform, 1, false, false);
        battle.deathAnim = Timed("DeathFx", board.transform, 1, false, false);
        battle.loseHeartAnimParticle = Timed("LoseHeartFx", board.transform, 1, false, false);
        // Damage and heal numbers share the Popup layout: hidden, with a one-second timer.
        battle.damageOutputPrefab = Popup("DamageOutput", board.transform);
        battle.healingOutPut = Popup("HealOutput", board.transform);
        // The slow icon is made active and then hidden, so it ends inactive like the other
        // templates.
        battle.slowMove = SpriteObj("SlowMoveIcon", board.transform, true);
        battle.slowMove.SetActive(false);
        GameObject levelUpHolder = Obj("LevelUpToolTipHolder", ui);
        levelUpHolder.AddComponent<Animator>();
        // Banners and result messages are hidden Text objects whose text is fixed here, e.g. You
        // lost 3 levels for the level penalty.
        battle.levelUpToolTipAnim = Label("LevelUpToolTip", levelUpHolder.transform, "Level up!", false).gameObject;
        battle.stageClearAnim = Label("StageClear", ui, "Stage clear!", false).gameObject;
        battle.gameOverAnim = Label("GameOver", ui, "Game over", false).gameObject;
        battle.levelPenaltyObject = Label("LevelPenalty", ui, "You lost 3 levels", false).gameObject;
        battle.brancoMat = new Material { name = "white" };
        // The monster tooltip is a hidden Canvas holding the stat labels, the Ally and Enemy
        // markers, a picture and its own set of attack pattern symbols.
        battle.canvasToolTip = Obj("MonsterToolTip", ui, false).AddComponent<Canvas>();
        Transform tip = battle.canvasToolTip.transform;
        battle.currentName = Label("ToolTipName", tip, "");
        battle.currentHp = Label("ToolTipHp", tip, "");
        battle.currentDamage = Label("ToolTipDamage", tip, "");
        battle.currentMove = Label("ToolTipMove", tip, "");
        battle.currentLevel = Label("ToolTipLevel", tip, "");
        battle.allyToolTip = Label("Ally", tip, "Ally").gameObject;
        battle.enemyToolTip = Label("Enemy", tip, "Enemy").gameObject;
        battle.ToolTipSprite = Picture("ToolTipSprite", tip).gameObject;
        battle.attackPatternParent = Patterns(tip);

        MonsterSelection selection = Obj("MonsterSelection", null).AddComponent<MonsterSelection>();
        GameObject screen = Obj("MonsterScreen", selection.transform, false);
        selection.canvasOverlayStats = screen;
        selection.monsterName = Label("MonsterName", screen.transform, "");
        selection.monsterHp = Label("MonsterHp", screen.transform, "");
        selection.monsterMove = Label("MonsterMove", screen.transform, "");
        selection.monsterLevel = Label("MonsterLevel", screen.transform, "");
        selection.monsterMaxLevel = Label("MonsterMaxLevel", screen.transform, "");
        selection.monsterRarity = Label("MonsterRarity", screen.transform, "");
        selection.soulCristals = Label("MonsterSoulCristals", screen.transform, "");
        selection.levelUpCost = Label("LevelUpCost", screen.transform, "");
        selection.monsterDamage = Label("MonsterDamage", screen.transform, "");
        selection.atackPatternParent = Patterns(screen.transform);
        selection.monsterSprite = Picture("MonsterSprite", screen.transform).gameObject;
        selection.selectionScreen = Obj("SelectionScreen", screen.transform);
        // MonsterSelection and BattleManager both point at the same SelectionScreen object.
        battle.selectionScreen = selection.selectionScreen;
        selection.trainingOptionDisplay = Obj("Training", screen.transform);
        Button("LevelUp", selection.trainingOptionDisplay.transform, selection, "LevelUpSelectedMonster");
        selection.confirmSetMonsterButton = Button("SetMonster", screen.transform, selection, "SetMonster");
        selection.buyMonsterButton = Button("BuyMonster", screen.transform, selection, "buyMonster");
        // selectionButtons lists Next, Previous and SetMonster, and the last is the same object as
        // confirmSetMonsterButton.
        selection.selectionButtons = new List<GameObject>
        {
            Button("NextMonster", screen.transform, selection, "nextMonsterSelection"),
            Button("PreviousMonster", screen.transform, selection, "antMonterSelection"),
            selection.confirmSetMonsterButton,
        };
        // The monster screen starts hidden, and CloseMonsterScreen hides it again.
        Close("CloseMonsterScreen", screen);
        selection.spriteInitialPosition = Obj("SpriteStart", screen.transform);
        selection.spriteFinalPosition = Obj("SpriteEnd", screen.transform);

        quest.actionsText = Label("QuestActions", quest.transform, "");
        quest.mosntersToSetText = Label("QuestMonsters", quest.transform, "");
        quest.skippQuestText = Label("SkipPrice", quest.transform, "");
        quest.targetsParent = Obj("Targets", quest.transform);
        // A single hidden skull sprite sits under Targets.
        SpriteObj("Skull", quest.targetsParent.transform, false);
        quest.dontHaveMoneyScreen = Obj("NoMoney", quest.transform, false);
        Label("Text", quest.dontHaveMoneyScreen.transform, "Not enough gold!");
        Close("CloseNoMoney", quest.dontHaveMoneyScreen);
        GameObject startQuest = Button("StartQuest", quest.transform, quest, "startQuest");
        // StartQuest carries two listeners, added in this order: startQuest on the Quest, then
        // startQuest on the BattleManager.
        startQuest.GetComponent<Button>().onClick.AddPersistentListener(battle, "startQuest");
        Button("SkipQuest", quest.transform, quest, "skippQuest");

        GoldManager gold = Obj("Gold", null).AddComponent<GoldManager>();
        gold.gameObject.AddComponent<Text>();
        gold.goldPlusPool = new List<GameObject>();
        // GoldPlus is the only Timed object in this file built with desativa on; the pool list
        // starts empty.
        gold.goldPlusGameObject = Timed("GoldPlus", Obj("GoldPopups", null).transform, 1, true, false);
        gold.goldPlusGameObject.AddComponent<Text>();
        Button("GoldButton", gold.transform, gold, "touchAddGold");
        GoldMineManager mine = Obj("GoldMine", null).AddComponent<GoldMineManager>();
        mine.goldPerSecondText = Label("MineIncome", mine.transform, "");
        mine.mineLevelText = Label("MineLevel", mine.transform, "");
        mine.upgradeCostText = Label("MineUpgradeCost", mine.transform, "");
        mine.orcsList = new List<GameObject>();
        // Five orc sprites are made, all hidden at start.
        for (int i = 0; i < 5; i++)
            mine.orcsList.Add(SpriteObj("Orc" + i, mine.transform, false));
        Button("UpgradeMine", mine.transform, mine, "upgradeMine");

        TextToolTip toolTips = Obj("TextToolTips", null).AddComponent<TextToolTip>();
        // The text tooltip object starts hidden with a two-second timer and carries the Text that
        // the tooltip writes to.
        toolTips.toolTipObject = Timed("TextToolTip", toolTips.transform, 2, false, false);
        toolTips.textToDisplay = toolTips.toolTipObject.AddComponent<Text>();
        ViewBattleField view = Obj("ViewBattleField", null).AddComponent<ViewBattleField>();
        // Overlay, Sky and SkyNight are CanvasGroups under ViewBattleField, and Clouds is a plain
        // child.
        view.groupToClear = Obj("Overlay", view.transform).AddComponent<CanvasGroup>();
        view.sky = Obj("Sky", view.transform).AddComponent<CanvasGroup>();
        view.skyNight = Obj("SkyNight", view.transform).AddComponent<CanvasGroup>();
        view.cloudsParticle = Obj("Clouds", view.transform);
        // Only stage0 gets the TutorialPlacement button, which calls setMonstersOnPlay on the
        // BattleManager.
        if (stage == stageNameAtual.stage0)
            Button("TutorialPlacement", ui, battle, "setMonstersOnPlay");
        // The stage camera starts over the board and follows with dampTime 0.3.
        Camera(new Vector3(6.45f, -3, -10)).AddComponent<FollowCamera>().dampTime = 0.3f;
    }

    // A popup that shows a number and removes itself.
    static GameObject Popup(string name, Transform parent)
    {
        GameObject popup = Timed(name, parent, 1, false, false);
        // The Amount label becomes DamageOutput's damageText.
        popup.AddComponent<DamageOutput>().damageText = Label("Amount", popup.transform, "");
        return popup;
    }

    // The 21 attack pattern symbols, one child each, as the patterns are numbered.
    static GameObject Patterns(Transform parent)
    {
        GameObject patterns = Obj("AttackPattern", parent);
        // Pattern0 to Pattern20 all start hidden, and each child's index equals its pattern
        // number.
        for (int i = 0; i < 21; i++)
            SpriteObj("Pattern" + i, patterns.transform, false);
        return patterns;
    }

    static void StageSelection()
    {
        // Hub is built with stageSelection as its stage.
        Hub(stageNameAtual.stageSelection);
        StageSelectionManager manager = Obj("StageSelectionManager", null).AddComponent<StageSelectionManager>();
        GameObject map = Obj("Map", null);
        map.AddComponent<CameraSlide>();
        // The table below gives each map stage in order: the scene it enters, its shown name and
        // its description. Entry i becomes stageNumber i.
        manager.stagesParent = Obj("Stages", map.transform);
        (stageNameAtual scene, string name, string description)[] stages =
        {
            (stageNameAtual.stage0, "Training Field", "Learn to place monsters and fight."),
            (stageNameAtual.stage1, "Green Hills", "Goblims gather near the castle."),
            (stageNameAtual.stage2, "Twin Goblims", "Two goblims guard the road."),
            (stageNameAtual.faseDemo, "Stone Crow Nest", "A flock of stone crows waits in the rocks."),
        };
        for (int i = 0; i < stages.Length; i++)
        {
            Stage stage = Obj("Stage" + i, manager.stagesParent.transform, false).AddComponent<Stage>();
            // Stages are spaced 4 units apart on x, so Stage0 sits at 0 and Stage3 at 12.
            stage.transform.localPosition = new Vector3(4 * i, 0, 0);
            stage.stageNumber = i;
            stage.stageToEnter = stages[i].scene;
            stage.StageName = stages[i].name;
            stage.stageDescription = stages[i].description;
            // Locked starts shown; Cleared and NotCleared start hidden, each with an Animator.
            stage.stageLocked = SpriteObj("Locked", stage.transform, true);
            stage.stageCleared = SpriteObj("Cleared", stage.transform, false);
            stage.stageCleared.AddComponent<Animator>();
            stage.stageNotCleared = SpriteObj("NotCleared", stage.transform, false);
            stage.stageNotCleared.AddComponent<Animator>();
            // StageEnter starts hidden and holds StageButton plus the index, which calls
            // updateStageToolTip on the manager.
            stage.stageEnterButton = Obj("StageEnter", stage.transform, false);
            Button("StageButton" + i, stage.stageEnterButton.transform, manager, "updateStageToolTip");
            stage.stageText = Label("Number", stage.transform, "");
        }
        // The stage tooltip is a hidden scene root, and its Enter button calls EnterStage.
        manager.toolTip = Obj("StageToolTip", null, false);
        manager.nameStageToolTipText = Label("StageName", manager.toolTip.transform, "");
        manager.stageDescriptionToolTipText = Label("StageDescription", manager.toolTip.transform, "");
        Button("Enter", manager.toolTip.transform, manager, "EnterStage");
        // Continue is a scene-root button that calls waitForClick on the manager.
        Button("Continue", null, manager, "waitForClick");
        Camera(new Vector3(0, 0, -10));
    }
}
