using LefendOfSevenProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts each test from an empty save in its own scene, as the host registers it, and plays
// through the stand-in's event system and frame loop.
public abstract class Play
{
    static bool registered;

    protected void Load(string scene, int seed = 1)
    {
        if (!registered)
            Scenes.Register();
        registered = true;
        Random.InitState(seed);
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    // A new save, or one holding the given "key=value" entries, and the scene loaded on it.
    protected void Fresh(string scene, int seed = 1, params string[] save)
    {
        PlayerPrefs.DeleteAll();
        Engine.Errors.Clear();
        foreach (string entry in save)
            PlayerPrefs.SetInt(entry.Split('=')[0], int.Parse(entry.Split('=')[1]));
        Load(scene, seed);
    }

    // A saved game at the given level.
    protected void AtLevel(int level, int seed = 1, string scene = "stage1")
    {
        Fresh(scene, seed, "SavedGame=1", "PlayerLevel=" + level, "soulCristals=100", "gold=100", "mineLevel=1", "tutorial2=1");
    }

    protected static GameObject Find(string name, int n = 1)
    {
        return Program.Find(name, n, false);
    }

    protected static void Click(string name, int n = 1)
    {
        GameObject button = Find(name, n);
        Assert.True(button != null, "no active " + name);
        EventSystem.Click(button);
        Engine.Frame();
    }

    protected static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    protected static string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static GroundGrid Cell(int x, int y)
    {
        return BattleManager.script.GetGroundGrid(x, y);
    }

    // Stage 1 on a new save: start the quest, place the goblim on the lit tile and start the battle.
    protected void StartBattle(int seed = 1)
    {
        Fresh("stage1", seed);
        PlaceAndStart();
        Wait(3);
    }

    protected static void PlaceAndStart()
    {
        Wait(2);
        Click("StartQuest");
        Wait(2);
        Click("GroundGrid[3][2]");
        Click("SetMonster");
        Wait(2);
        Click("StartBattle");
    }

    // Taps the monster's tile, picks a disk that offers the action, spins and stops it, and
    // chooses that action.
    protected static void UseAction(string tile, string action)
    {
        Click(tile);
        Wait(1);
        Roleta disk = Find(action + "(Clone)").transform.parent.parent.GetComponent<Roleta>();
        EventSystem.Click(disk.selectRoletaButton);
        Engine.Frame();
        Wait(3);
        Click("StopDisk(Clone)");
        Wait(1);
        Click(action + "(Clone)");
    }

    protected static Monster Ally()
    {
        return BattleManager.script.monsterOnPlay[0];
    }

    protected static Monster Enemy()
    {
        return BattleManager.script.enemyMonstersOnPlay[0];
    }

    protected static void NoErrors()
    {
        Assert.Empty(Engine.Errors);
    }
}
