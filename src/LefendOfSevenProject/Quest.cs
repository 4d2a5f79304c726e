/*
 * Builds the battle setup for the current player level and passes it to other singletons. Start
 * picks a level: the player's own, or a random lower one after a paid skip. createNewQuest maps
 * that level to action counts, monsters to place and enemy count, registers one enemy per
 * enemiesOnPlay with MonsterList, and clones one skull marker per enemy. updateDisplay then writes
 * the numbers to the UI and to BattleManager and recomputes the skip price. startQuest later opens
 * monster placement, while skippQuest spends gold, sets the skippedBattle flag in PlayerPrefs and
 * reloads the stage so the next Start reads that flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject
{
    /// <summary>
    /// Other scripts reach this component through the static script field, so one Quest per scene
    /// is expected; if there are several, the last one to run Awake is the one they see.
    /// </summary>
    public class Quest : MonoBehaviour
    {
        /// <summary>
        /// Actions the player gets per turn. createNewQuest sets it for every level of 1 or more,
        /// and startQuest and updateDisplay copy it to BattleManager, so an Inspector value is
        /// replaced before play.
        /// </summary>
        [Header("Settings")]
        public int ActionsPerTurn;
        /// <summary>
        /// Number of monsters the player places, shown in mosntersToSetText by updateDisplay.
        /// </summary>
        public int MonstersToSet;
        /// <summary>
        /// Reset to MonstersToSet whenever createNewQuest matches a level; nothing in this class
        /// changes it afterwards, and it is hidden from the Inspector because code sets it.
        /// </summary>
        [HideInInspector]
        public int remainingMonstersToSet;

        /// <summary>
        /// Overwritten in updateDisplay with 500 + 100 × playerLevel, so a value typed in the
        /// Inspector lasts only until the first updateDisplay; skippQuest compares gold against it.
        /// </summary>
        public int skippQuestPrice;

        /// <summary>
        /// Also the number of skull markers setSkulls clones, and the number of setEnemyMonster
        /// calls in each level block.
        /// </summary>
        public int enemiesOnPlay; //nº de monstros
        /// <summary>
        /// Forwarded to BattleManager.enemyActionsPerTurn by updateDisplay.
        /// </summary>
        public int enemyActions; //ações por turno
        /// <summary>
        /// Singleton handle assigned in Awake.
        /// </summary>
        public static Quest script;


        [Header("GameObjects")]
        public Text actionsText;
        public Text mosntersToSetText;
        /// <summary>
        /// Its first child is the template that setSkulls clones, so it must have at least one
        /// child or GetChild(0) throws.
        /// </summary>
        public GameObject targetsParent;
        public Text skippQuestText;

        /// <summary>
        /// Activated by skippQuest when gold is short; nothing in this class hides it again.
        /// </summary>
        public GameObject dontHaveMoneyScreen;

        // Use this for initialization
        void Awake()
        {
            // Assigned in Awake so that Quest.script is already set when any Start method of the
            // scene's objects runs, including other objects' Start methods.
            script = this;
        }

        /// <summary>
        /// Needs MainManager.script and MonsterList.script to be assigned by now, because
        /// createNewQuest reads both.
        /// </summary>
        void Start()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh save takes the else
            // branch. The flag is not cleared in this class, so while it stays 1 every Start picks
            // a random level.
            if (PlayerPrefs.GetInt("skippedBattle") == 1)
            {
                // The integer Random.Range excludes its upper bound. At playerLevel 10 this gives
                // 1–9; at playerLevel 1 min equals max, so Unity returns 1.
                createNewQuest(Random.Range(1, MainManager.script.playerLevel));
            }
            else
                createNewQuest(MainManager.script.playerLevel);

        }

        void Update()
        {

        }

        public void LoadQuest()
        {

        }

        /// <summary>
        /// At most one block runs for any level. Levels 1–3 hit the separate ifs and miss every
        /// range of the else-if chain, which starts at 4 and ends with the open-ended 360-and-above
        /// case. A level of 0 or below matches nothing, leaves every field as it was, and still
        /// runs updateDisplay.
        /// </summary>
        public void createNewQuest(int playerLevel) //roda a cada nova batalha.
        {
            // Every block follows the same pattern. It sets the four counters and resets
            // remainingMonstersToSet. It then calls setEnemyMonster exactly enemiesOnPlay times
            // and clones that many skulls.
            if (playerLevel == 1)
            {
                ActionsPerTurn = 3;
                MonstersToSet = 1;
                remainingMonstersToSet = MonstersToSet;
                enemiesOnPlay = 1;
                enemyActions = 1;

                // Levels 1–3 use the four-integer overload of setEnemyMonster; every block from
                // level 4 on uses the (int, bool, int) overload.
                MonsterList.script.setEnemyMonster(1, 4, 3, 1);
                setSkulls(enemiesOnPlay);
            }


            if (playerLevel == 2)
            {
                ActionsPerTurn = 3;
                MonstersToSet = 1;
                remainingMonstersToSet = MonstersToSet;
                enemiesOnPlay = 1;
                enemyActions = 1;

                MonsterList.script.setEnemyMonster(1, 5, 4, 1);
                setSkulls(enemiesOnPlay);
            }

            if (playerLevel == 3)
            {
                ActionsPerTurn = 3;
                MonstersToSet = 2;
                remainingMonstersToSet = MonstersToSet;
                enemiesOnPlay = 2;
                enemyActions = 2;

                MonsterList.script.setEnemyMonster(1, 5, 1, 1);
                MonsterList.script.setEnemyMonster(1, 3, 3, 1);
                setSkulls(enemiesOnPlay);
            }

            // This if begins the else-if chain. Its ranges are half-open, so level 6 falls into
            // the next block and level 4 or 5 lands here.
            if (playerLevel >= 4 && playerLevel < 6)
            {
                ActionsPerTurn = 4;
                MonstersToSet = 2;
                remainingMonstersToSet = MonstersToSet;
                enemiesOnPlay = 2;
                enemyActions = 1;

                MonsterList.script.setEnemyMonster(1, true, 1);
                MonsterList.script.setEnemyMonster(1, true, 1);
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 6 && playerLevel < 10)
            {
                // This is the only block where enemiesOnPlay (3) exceeds MonstersToSet (2).
                ActionsPerTurn = 4;
                MonstersToSet = 2;
                remainingMonstersToSet = MonstersToSet;
                enemiesOnPlay = 3;
                enemyActions = 2;

                MonsterList.script.setEnemyMonster(1, true, 1);
                MonsterList.script.setEnemyMonster(1, true, 1);
                MonsterList.script.setEnemyMonster(1, true, 1);
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 10 && playerLevel < 15)
            {
                // From level 10, ActionsPerTurn drops from 4 back to 3 while MonstersToSet rises
                // to 3.
                ActionsPerTurn = 3;
                MonstersToSet = 3;
                remainingMonstersToSet = MonstersToSet;
                enemiesOnPlay = 3;
                enemyActions = 2;

                MonsterList.script.setEnemyMonster(1, true, 2);
                MonsterList.script.setEnemyMonster(2, true, 2);
                MonsterList.script.setEnemyMonster(12, true, 1);
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 15 && playerLevel < 20)
            {
                ActionsPerTurn = 3;
                MonstersToSet = 3;
                remainingMonstersToSet = MonstersToSet;
                enemiesOnPlay = 3;
                enemyActions = 3;

                MonsterList.script.setEnemyMonster(1, true, 3);
                MonsterList.script.setEnemyMonster(12, true, 2);
                MonsterList.script.setEnemyMonster(2, true, 2);
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 20 && playerLevel < 25)
            {
                ActionsPerTurn = 3;
                MonstersToSet = 3;
                // From this block on, remainingMonstersToSet is assigned after the setEnemyMonster
                // calls rather than before them. It is still set before setSkulls and
                // updateDisplay run.
                enemiesOnPlay = 3;
                enemyActions = 3;

                MonsterList.script.setEnemyMonster(1, true, 3);
                MonsterList.script.setEnemyMonster(7, true, 3);
                MonsterList.script.setEnemyMonster(2, true, 3);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 25 && playerLevel < 35)
            {
                // From level 25 the action, placement, enemy and enemy-action counts all carry the
                // same number: 4 here, and 5 in every block from level 35 upward.
                ActionsPerTurn = 4;
                MonstersToSet = 4;
                enemiesOnPlay = 4;
                enemyActions = 4;

                MonsterList.script.setEnemyMonster(1, true, 3);
                MonsterList.script.setEnemyMonster(7, true, 4);
                MonsterList.script.setEnemyMonster(2, true, 3);
                MonsterList.script.setEnemyMonster(12, true, 4);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 35 && playerLevel < 45)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(1, true, 4);
                MonsterList.script.setEnemyMonster(7, true, 4);
                MonsterList.script.setEnemyMonster(2, true, 3);
                MonsterList.script.setEnemyMonster(12, true, 3);
                MonsterList.script.setEnemyMonster(8, true, 4);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 45 && playerLevel < 65)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(7, true, 5);
                MonsterList.script.setEnemyMonster(2, true, 5);
                MonsterList.script.setEnemyMonster(12, true, 4);
                MonsterList.script.setEnemyMonster(8, true, 3);
                MonsterList.script.setEnemyMonster(13, true, 5);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 65 && playerLevel < 75)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(13, true, 5);
                MonsterList.script.setEnemyMonster(7, true, 5);
                MonsterList.script.setEnemyMonster(2, true, 5);
                MonsterList.script.setEnemyMonster(12, true, 5);
                MonsterList.script.setEnemyMonster(8, true, 5);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 75 && playerLevel < 85)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 6);
                MonsterList.script.setEnemyMonster(7, true, 5);
                MonsterList.script.setEnemyMonster(14, true, 6);
                MonsterList.script.setEnemyMonster(12, true, 5);
                MonsterList.script.setEnemyMonster(8, true, 6);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 85 && playerLevel < 100)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 6);
                MonsterList.script.setEnemyMonster(7, true, 6);
                MonsterList.script.setEnemyMonster(12, true, 7);
                MonsterList.script.setEnemyMonster(14, true, 7);
                MonsterList.script.setEnemyMonster(8, true, 7);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 100 && playerLevel < 120)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 7);
                MonsterList.script.setEnemyMonster(7, true, 7);
                MonsterList.script.setEnemyMonster(6, true, 7);
                MonsterList.script.setEnemyMonster(14, true, 7);
                MonsterList.script.setEnemyMonster(8, true, 7);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 120 && playerLevel < 140)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(13, true, 8);
                MonsterList.script.setEnemyMonster(7, true, 8);
                MonsterList.script.setEnemyMonster(6, true, 7);
                MonsterList.script.setEnemyMonster(14, true, 6);
                MonsterList.script.setEnemyMonster(8, true, 10);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 140 && playerLevel < 160)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 10);
                MonsterList.script.setEnemyMonster(12, true, 10);
                MonsterList.script.setEnemyMonster(6, true, 7);
                MonsterList.script.setEnemyMonster(13, true, 8);
                MonsterList.script.setEnemyMonster(5, true, 9);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 160 && playerLevel < 170)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 10);
                MonsterList.script.setEnemyMonster(7, true, 10);
                MonsterList.script.setEnemyMonster(6, true, 10);
                MonsterList.script.setEnemyMonster(14, true, 10);
                MonsterList.script.setEnemyMonster(5, true, 10);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 170 && playerLevel < 180)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 10);
                MonsterList.script.setEnemyMonster(7, true, 10);
                MonsterList.script.setEnemyMonster(6, true, 10);
                MonsterList.script.setEnemyMonster(9, true, 8);
                MonsterList.script.setEnemyMonster(5, true, 11);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 180 && playerLevel < 190)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 10);
                MonsterList.script.setEnemyMonster(7, true, 10);
                MonsterList.script.setEnemyMonster(6, true, 10);
                MonsterList.script.setEnemyMonster(11, true, 10);
                MonsterList.script.setEnemyMonster(5, true, 10);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 190 && playerLevel < 200)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 11);
                MonsterList.script.setEnemyMonster(7, true, 11);
                MonsterList.script.setEnemyMonster(6, true, 12);
                // The same first argument can appear twice in one block, as 3 does here.
                MonsterList.script.setEnemyMonster(3, true, 13);
                MonsterList.script.setEnemyMonster(5, true, 12);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }


            else if (playerLevel >= 200 && playerLevel < 230)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(9, true, 13);
                MonsterList.script.setEnemyMonster(10, true, 13);
                MonsterList.script.setEnemyMonster(11, true, 14);
                MonsterList.script.setEnemyMonster(3, true, 15);
                MonsterList.script.setEnemyMonster(5, true, 13);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 230 && playerLevel < 260)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 15);
                MonsterList.script.setEnemyMonster(7, true, 16);
                MonsterList.script.setEnemyMonster(11, true, 17);
                MonsterList.script.setEnemyMonster(10, true, 18);
                MonsterList.script.setEnemyMonster(9, true, 19);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 260 && playerLevel < 280)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 16);
                MonsterList.script.setEnemyMonster(10, true, 17);
                MonsterList.script.setEnemyMonster(11, true, 18);
                MonsterList.script.setEnemyMonster(10, true, 18);
                MonsterList.script.setEnemyMonster(9, true, 18);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 280 && playerLevel < 300)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(11, true, 22);
                MonsterList.script.setEnemyMonster(10, true, 23);
                MonsterList.script.setEnemyMonster(11, true, 20);
                MonsterList.script.setEnemyMonster(10, true, 22);
                MonsterList.script.setEnemyMonster(11, true, 24);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 300 && playerLevel < 330)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(11, true, 25);
                MonsterList.script.setEnemyMonster(9, true, 24);
                MonsterList.script.setEnemyMonster(9, true, 23);
                MonsterList.script.setEnemyMonster(10, true, 22);
                MonsterList.script.setEnemyMonster(11, true, 26);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 330 && playerLevel < 360)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(11, true, 28);
                MonsterList.script.setEnemyMonster(10, true, 26);
                MonsterList.script.setEnemyMonster(9, true, 28);
                MonsterList.script.setEnemyMonster(10, true, 24);
                MonsterList.script.setEnemyMonster(10, true, 27);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            else if (playerLevel >= 360)
            {
                ActionsPerTurn = 5;
                MonstersToSet = 5;
                enemiesOnPlay = 5;
                enemyActions = 5;

                MonsterList.script.setEnemyMonster(3, true, 30);
                MonsterList.script.setEnemyMonster(7, true, 30);
                MonsterList.script.setEnemyMonster(6, true, 30);
                MonsterList.script.setEnemyMonster(10, true, 30);
                MonsterList.script.setEnemyMonster(5, true, 30);
                remainingMonstersToSet = MonstersToSet;
                setSkulls(enemiesOnPlay);
            }

            // updateDisplay runs after whichever block matched, so the texts, the BattleManager
            // counters and the skip price reflect the fields just set.
            updateDisplay();



        }

        /// <summary>
        /// Clones are added as the last children of targetsParent, so child 0 stays the template
        /// across calls. A quant of 0 or less clones nothing. Existing clones are never removed, so
        /// a second createNewQuest adds to the markers already there.
        /// </summary>
        public void setSkulls(int quant)
        {
            while (quant > 0)
            {
                quant--;
                // Because each clone is activated after Instantiate, the template itself can stay
                // inactive while its copies show.
                GameObject newSkull = Instantiate(targetsParent.transform.GetChild(0).gameObject, targetsParent.transform);
                newSkull.SetActive(true);
            }
        }

        /// <summary>
        /// This method only opens monster placement, shows the prompt and re-sends ActionsPerTurn.
        /// It does not build a quest, so it relies on Start having already run createNewQuest.
        /// </summary>
        public void startQuest()
        {
            BattleManager.script.canSetMonsters = true;
            TextToolTip.script.callTextToolTip("Choose a place to set a monster!");
            BattleManager.script.ActionsPerTurn = ActionsPerTurn;
        }

        /// <summary>
        /// Example: at playerLevel 7 the price is 500 + 700 = 1200. With exactly 1200 gold the
        /// &gt;= check passes, and GoldManager.addGold(-1200) spends it. stage1 then reloads with
        /// skippedBattle set to 1.
        /// </summary>
        public void skippQuest()
        {


            // Gold is read straight from PlayerPrefs here, while spending goes through
            // GoldManager.
            if (PlayerPrefs.GetInt("gold") >= skippQuestPrice)
            {
                GoldManager.script.addGold(-skippQuestPrice);
                PlayerPrefs.SetInt("skippedBattle", 1);
                LoadingScreen.script.loadScene("stage1");
            }


            else
            {
                // When gold is short, nothing is spent and the skippedBattle flag is left
                // unchanged.
                dontHaveMoneyScreen.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Besides refreshing the two texts, this method is where BattleManager receives both
        /// action counts and where the skip price is set.
        /// </summary>
        public void updateDisplay()
        {
            actionsText.text = ActionsPerTurn.ToString();
            mosntersToSetText.text = MonstersToSet.ToString();

            BattleManager.script.ActionsPerTurn = ActionsPerTurn;
            BattleManager.script.enemyActionsPerTurn = enemyActions;

            // The price uses MainManager.script.playerLevel rather than the level passed to
            // createNewQuest. After a skip, the easier random quest still costs the full-level
            // price: at level 12 that is 500 + 1200 = 1700, whatever level was rolled.
            skippQuestPrice = 500 + (MainManager.script.playerLevel * 100);

            skippQuestText.text = skippQuestPrice.ToString();
        }
    }
}
