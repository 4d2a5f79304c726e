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
        Assert.True(Cell(3, 2).canSetMonster);
        Click("GroundGrid[3][2]");
        Click("SetMonster");
        Wait(2);
        Assert.Equal("You have 1 monsters", TextOf("MonstersNumber"));
        Click("StartBattle");
        Assert.Equal("3/3", TextOf("ActionsLeft"));
        Assert.True(BattleManager.script.battleStarted);
        NoErrors();
    }

    [Fact]
    public void TappingAnAllyDealsThreeDisksAndCancellingGivesTheActionBack()
    {
        StartBattle();
        Click("GroundGrid[3][2]");
        Assert.Equal("2/3", TextOf("ActionsLeft"));
        Assert.Equal(3, Roleta.roletasAtuais.Count);
        Assert.All(Roleta.roletasAtuais, disk => Assert.Equal(4, disk.buttonList[0].transform.parent.childCount - 4));
        Click("CancelDisks");
        Assert.Equal("3/3", TextOf("ActionsLeft"));
        Assert.All(Roleta.roletasAtuais, disk => Assert.False(disk.gameObject.activeSelf));
        Click("GroundGrid[3][2]");
        Assert.All(Roleta.roletasAtuais, disk => Assert.True(disk.gameObject.activeSelf));
        Roleta[] disks = Roleta.roletasAtuais.ToArray();
        Click("SelectDisk", 2);
        Roleta chosen = disks[1];
        Assert.True(disks[0] == null && disks[2] == null && chosen != null);
        Wait(3);
        Assert.NotEqual(0f, chosen.transform.eulerAngles.z);
        Click("StopDisk(Clone)");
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
        Assert.True(Cell(3, 3).canMoveToArrow.activeSelf && Cell(2, 2).canMoveToArrow.activeSelf);
        Assert.False(Cell(2, 3).canMoveToArrow.activeSelf);
        Click("GroundGrid[3][3]");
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
        Ally().currentMove = 1;
        move.showPossibleMoveOptions();
        Assert.Equal(4, move.canMoveToList.Count);
        Ally().currentMove = 3;
        move.showPossibleMoveOptions();
        Assert.Contains(Cell(2, 1), move.canMoveToList);
        Assert.DoesNotContain(Cell(4, 3), move.canMoveToList);
        Assert.Contains(Cell(0, 2), move.canMoveToList);
        Assert.Equal(13, move.canMoveToList.Count);
        Assert.DoesNotContain(move.canMoveToList, tile => tile.name.Contains("BASE"));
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
        Wait(3);
        UseAction("GroundGrid[3][3]", "attack");
        Wait(1.7f);
        Assert.True(Find("BlackBackdrop") != null && Ally().attackSprite.activeSelf);
        Wait(0.7f);
        Assert.Equal(8 - Ally().damage, Enemy().currentHp);
        Assert.NotNull(Find("DamageOutput(Clone)"));
        Wait(3);
        Assert.Null(Find("BlackBackdrop"));
        Assert.True(Ally().idleSprite.activeSelf);
        NoErrors();
    }

    [Fact]
    public void AttackPatternsFollowTheLevelThresholdsAndTheirCells()
    {
        StartBattle();
        Assert.Equal(0, BattleManager.script.getAtualAttackPattern(0, 4));
        Assert.Equal(2, BattleManager.script.getAtualAttackPattern(0, 5));
        Assert.Equal(6, BattleManager.script.getAtualAttackPattern(0, 10));
        Attack attack = Ally().GetComponent<Attack>();
        Ally().attackPattern = 1;
        Assert.Equal(new[] { Cell(4, 2), Cell(4, 3), Cell(4, 1) }, attack.areaAffectedByAttacks());
        Assert.True(attack.canCauseDamage(attack.areaAffectedByAttacks()) == false);
        Ally().attackPattern = 13;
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
        Ally().attackPattern = 11;
        int damage = Ally().damage;
        attack.executeDamage();
        Wait(1);
        Assert.Equal(8 - damage, Enemy().currentHp);
        attack.healHability = true;
        attack.executeDamage();
        Wait(1);
        Assert.Equal(8, Enemy().currentHp);
        attack.healHability = false;
        attack.suckHp = true;
        attack.slowMove = true;
        Ally().currentHp = 5;
        attack.executeDamage();
        Wait(2.5f);
        Assert.Equal(5 + damage / 2, Ally().currentHp);
        Assert.Equal(0, Enemy().currentMove);
        Assert.True(Enemy().hasSlowMove);
        attack.suckHp = attack.slowMove = false;
        attack.randomAttack = true;
        attack.attackQuantity = 35;
        Assert.Empty(attack.areaAffectedByAttacks());
        attack.executeDamage();
        Wait(1);
        Assert.Equal(8 - 2 * damage, Enemy().currentHp);
        NoErrors();
    }
}
