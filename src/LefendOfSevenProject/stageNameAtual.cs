/*
 * The name of each value is loaded as a scene by Stage.enterStage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace LefendOfSevenProject
{
    public enum stageNameAtual { stageSelection, faseDemo, stage0, stage1, BattleDemo, stage2 }
}
