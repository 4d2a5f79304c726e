/*
 * Runs the main scene. On first launch it seeds the PlayerPrefs save with currency, level, mine
 * level and a tutorial monster. Each Start then reloads the level from PlayerPrefs, shows the
 * castle for that level, flips the stored day/night flag, may offer the hire camp, and polls
 * rewarded-ad readiness once a second. The static script field lets other components reach this
 * one; Monster uses it to drop loot on the grid. PlayerPrefs holds the level: PlayerLevelUp and
 * LevelPenalty write the new value there first and then call loadLevel, which reads it back into
 * playerLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using System;

namespace LefendOfSevenProject
{
    public class MainManager : MonoBehaviour
    {
        //static
        public static MainManager script;
        public stageNameAtual stageAtual;
        /// <summary>
        /// When ticked in the inspector, Awake deletes only the SavedGame key. The first-launch
        /// block then runs again and overwrites the seeded values, while other keys such as the
        /// tutorial flags stay.
        /// </summary>
        public bool resetGame;

        [Header("Player stats")]
        public int playerLevel;   //data saved by PlayerPrefs, this is to show the acess to level

        [Header("GameObjects")]
        public Text playerLevelText;
        public GameObject skippedQuestConfirmation;

        /// <summary>
        /// Castle objects by tier. Index 0 is the one shown below level 5, and loadLevel reaches
        /// index 8 at level 1000 or more, so it then needs at least nine entries.
        /// </summary>
        public List<GameObject> castlesList;
        public GameObject firstTutorialObj;

        /// <summary>
        /// Its children are the hire camps that callHire picks from by index.
        /// </summary>
        public GameObject hireParent;
        public GameObject hireCamp;
        public GameObject videoAdCristalButton;

        public GameObject tutorial2Object;

        /// <summary>
        /// Scene roots for day and night: checkHour activates one of diaObj and noiteObj, and
        /// switches nightAbove on only in the night branch.
        /// </summary>
        public GameObject diaObj, noiteObj,nightAbove;
        // Use this for initialization
        void Awake()
        {
            if (resetGame)
            {
                PlayerPrefs.DeleteKey("SavedGame");
            }
            //ref  to the static
            script = this;

            //if save game is not set
            if (!PlayerPrefs.HasKey("SavedGame"))
            {
                //set save
                PlayerPrefs.SetInt("SavedGame", 1);

                //set data
                PlayerPrefs.SetInt("soulCristals", 100);
                // These seeded values are written only when SavedGame is absent; an existing save
                // keeps its numbers.
                PlayerPrefs.SetInt("PlayerLevel", 1);
                PlayerPrefs.SetInt("mineLevel", 1);

                PlayerPrefs.SetInt("gold", 100);

                //first monster for tutorial
                PlayerPrefs.SetInt("MonsterID_" + 0, 1);

                // The first tutorial object is activated only on this fresh-save path.
                firstTutorialObj.SetActive(true);

                // On an existing save the field keeps its inspector value until loadLevel in Start
                // reads PlayerLevel into it.
                playerLevel = 1;

                // A fresh save starts with hora 0, so the first session that checkHour handles
                // shows day.
                PlayerPrefs.SetInt("hora", 0);
            }
            // Makes sure hora exists for every save, so checkHour and TryToshowHireCamp always
            // read a stored 0 or 1.
            if (!PlayerPrefs.HasKey("hora"))
            {
                PlayerPrefs.SetInt("hora", 0);
            }
        }

        /// <summary>
        /// Order matters here. loadLevel must fill playerLevel before TryToshowHireCamp and
        /// tutorial2 test it. TryToshowHireCamp also reads hora before checkHour flips it, so it
        /// sees the value that checkHour turns into this session's day or night.
        /// </summary>
        void Start()
        {
            loadLevel();
            StartCoroutine(checkForSkippedQuest());
            StartCoroutine(checkForVideoAdAvailableRoutine());
            TryToshowHireCamp();
            checkHour();
            tutorial2();
            
        }

        public void tutorial2()
        {
            // Runs once per save: the tutorial2 key is written before showing, so later starts at
            // level 2 or above skip it.
            if (playerLevel >= 2 && !PlayerPrefs.HasKey("tutorial2"))
            {
                PlayerPrefs.SetInt("tutorial2", 1);
                tutorial2Object.SetActive(true);
            }
        }

        /// <summary>
        /// Each call toggles hora: 0 shows day and stores 1, 1 shows night and stores 0, so
        /// consecutive launches alternate between day and night.
        /// </summary>
        public void checkHour()
        {
            //day
            if (PlayerPrefs.GetInt("hora") == 0)
            {
                diaObj.SetActive(true);
                noiteObj.SetActive(false);
                PlayerPrefs.SetInt("hora", 1);
            }
            else//night
            {
                diaObj.SetActive(false);
                noiteObj.SetActive(true);
                PlayerPrefs.SetInt("hora", 0);
                // nightAbove is only switched on here; the day branch leaves it as the scene had
                // it.
                nightAbove.SetActive(true);
            }
        }

        /// <summary>
        /// Loops for as long as the coroutine runs, checking once a second so the crystal button
        /// follows Unity Ads rewarded-video readiness.
        /// </summary>
        IEnumerator checkForVideoAdAvailableRoutine()
        {
            while (true)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    //show button-> ad crystals
                    videoAdCristalButton.SetActive(true);
                }
                else
                {
                    //hide button
                    videoAdCristalButton.SetActive(false);
                }
                yield return new WaitForSeconds(1);
            }
        }

        public void TryToshowHireCamp()
        {
            // hora 1 at this point means checkHour will show night this session, so the camp can
            // only appear in day sessions.
            if(PlayerPrefs.GetInt("hora") == 1)
            {
                return;
            }
            Debug.Log("here");
            // Levels 1 and 2 never get a camp.
            if(playerLevel <= 2)
            {
                return;
            }
            Debug.Log("here2");
            //at level 3, camp will always come
            if(playerLevel == 3)
            {
                hireCamp.SetActive(true);
                return;
            }
            Debug.Log("here3");
            //from 3 to 50, 70% of chance of showing camp
            if (script.playerLevel <= 50)
            {
                // Random.Range with int bounds excludes the upper bound, giving 0..99. The test <=
                // 70 passes for 71 of the 100 values, and the later tiers likewise pass 76, 81, 86
                // and 91.
                int randomNum = UnityEngine.Random.Range(0, 100);

                if (randomNum <= 70)
                {
                    hireCamp.SetActive(true);
                }

                return;
            }

            if (script.playerLevel <= 100)
            {
                int randomNum = UnityEngine.Random.Range(0, 100);

                if (randomNum <= 75)
                {
                    hireCamp.SetActive(true);
                }

                return;
            }

            if (script.playerLevel <= 150)
            {
                int randomNum = UnityEngine.Random.Range(0, 100);

                if (randomNum <= 80)
                {
                    hireCamp.SetActive(true);
                }

                return;
            }

            if (script.playerLevel <= 200)
            {
                int randomNum = UnityEngine.Random.Range(0, 100);

                if (randomNum <= 85)
                {
                    hireCamp.SetActive(true);
                }

                return;
            }

            // Levels of 301 and above match no branch, so the method ends without touching the
            // camp.
            if (script.playerLevel <= 300)
            {
                int randomNum = UnityEngine.Random.Range(0, 100);

                if (randomNum <= 90)
                {
                    hireCamp.SetActive(true);
                }

                return;
            }
        }

        public void callHire()
        {
            int random = 0;
            // Level 3 always opens child index 4, so hireParent needs at least five children.
            // Other levels pick uniformly among all children: with 6 children, Range(0, 6) yields
            // 0..5.
            if (playerLevel == 3)
            {
                random = 4;

                hireParent.transform.GetChild(random).gameObject.SetActive(true);
            }
            else
            {
                //call a random hire camp, where theres a ability!
                random = UnityEngine.Random.Range(0, hireParent.transform.childCount);


                hireParent.transform.GetChild(random).gameObject.SetActive(true);
            }
        }

        public void PlayerLevelUp()
        {
            // The stored level is incremented in PlayerPrefs first, then copied to the field, and
            // the castle is refreshed.
            PlayerPrefs.SetInt("PlayerLevel", PlayerPrefs.GetInt("PlayerLevel") + 1);
            playerLevel = PlayerPrefs.GetInt("PlayerLevel");
            loadLevel();
        }

        public void LevelPenalty()
        {
            // Drops three levels, clamped at 1: level 10 becomes 7, and level 2 becomes -1 and is
            // raised to 1.
            PlayerPrefs.SetInt("PlayerLevel", PlayerPrefs.GetInt("PlayerLevel") - 3);
            if(PlayerPrefs.GetInt("PlayerLevel") < 1)
            {
                PlayerPrefs.SetInt("PlayerLevel", 1);
            }
            playerLevel = PlayerPrefs.GetInt("PlayerLevel");

            // Requires BattleManager.script to be set, since its penalty object is shown from
            // here.
            BattleManager.script.levelPenaltyObject.SetActive(true);
           
            loadLevel();
        }

        IEnumerator checkForSkippedQuest()
        {
            // Waits one second after Start before checking. The flag is reset to 0 after showing,
            // so each skipped battle warns once.
            yield return new WaitForSeconds(1f);
            //if player has skipped battle, warn them about it
            if (PlayerPrefs.GetInt("skippedBattle") == 1)
            {
                skippedQuestConfirmation.SetActive(true);
                PlayerPrefs.SetInt("skippedBattle", 0);
            }
        }

        IEnumerator tutorial2Routine()
        {
            yield return new WaitForSeconds(7f);
            tutorial2Object.SetActive(true);
        }

        //will load level sprites for castle
        public void loadLevel()
        {
            //first time playing, show tip about level up
            if(playerLevel == 2 && !PlayerPrefs.HasKey("showTutorial2"))
            {
                // The test above reads playerLevel as it stood on entry, before the PlayerPrefs
                // read below. The showTutorial2 key makes it fire once, showing tutorial2Object
                // after seven seconds.
                StartCoroutine(tutorial2Routine());
                PlayerPrefs.SetInt("showTutorial2", 1);
            }

            playerLevel = PlayerPrefs.GetInt("PlayerLevel");

           

            // The text is optional; without it only the castles update.
            if(playerLevelText != null)
            {
                playerLevelText.text = "Level " + playerLevel.ToString();
            }

            // Only the tier's castle shows, also when the level changes in the scene.
            foreach (GameObject castle in castlesList)
            {
                castle.SetActive(false);
            }
            castlesList[0].SetActive(true);

            //shorting statement, better performance
            if (playerLevel < 5)
                return;

            // Thresholds are checked from highest down, so the first match wins. Level 130 fails
            // 1000, 450, 300 and 200, passes 120, and shows castlesList[4] in place of index 0.
            if(playerLevel >= 1000)
            {
                castlesList[0].gameObject.SetActive(false);

                castlesList[8].gameObject.SetActive(true);

                return;

            }else if (playerLevel >= 450)
            {
                castlesList[0].gameObject.SetActive(false);

                castlesList[7].gameObject.SetActive(true);

                return;

            }else if(playerLevel >= 300)
            {
                castlesList[0].gameObject.SetActive(false);

                castlesList[6].gameObject.SetActive(true);

                return;

            }else if (playerLevel >= 200)
            {
                castlesList[0].gameObject.SetActive(false);

                castlesList[5].gameObject.SetActive(true);

                return;

            }
            else if (playerLevel >= 120)
            {
                castlesList[0].gameObject.SetActive(false);

                castlesList[4].gameObject.SetActive(true);

                return;

            }
            else if (playerLevel >= 50)
            {
                castlesList[0].gameObject.SetActive(false);

                castlesList[3].gameObject.SetActive(true);

                return;

            }
            else if (playerLevel >= 10)
            {
                castlesList[0].gameObject.SetActive(false);

                castlesList[2].gameObject.SetActive(true);

                return;

            }
            else if (playerLevel >= 5)
            {
                castlesList[0].gameObject.SetActive(false);

                castlesList[1].gameObject.SetActive(true);
                return;

            }

        }

        // Update is called once per frame
        void Update()
        {

        }

        //loot looted
        public void createLootInGround(Item loot, GroundGrid groundPos)
        {
            // The clone is parented to the parent of MonsterList's object and moved onto the cell.
            // The cell is then marked occupied and points to the clone, and the clone's Item
            // points back to the cell.
            GameObject clone = Instantiate<GameObject>(loot.gameObject, MonsterList.script.gameObject.transform.parent.transform);
            clone.gameObject.SetActive(true);
            clone.gameObject.transform.position = groundPos.transform.position;

            groundPos.hasSomething = true;
            groundPos.whatIsInside = clone;
            clone.GetComponent<Item>().thisMonsterGroundGrid = groundPos;
            // The loot prefab must carry a Monster component as well as Item. Marking it ally
            // means makeDamage accepts hits between it and non-ally units.
            clone.GetComponent<Monster>().isAlly = true;
        }

        //loot dropped by monster
        public void createLootInGround(Item loot, GroundGrid groundPos, int soulCristals)
        {
            GameObject clone = Instantiate<GameObject>(loot.gameObject, MonsterList.script.gameObject.transform.parent.transform);
            clone.gameObject.SetActive(true);
            clone.gameObject.transform.position = groundPos.transform.position;

            groundPos.hasSomething = true;
            groundPos.whatIsInside = clone;
            // Same placement as the overload above, plus the crystal amount the item holds.
            clone.GetComponent<Item>().soulCristal = soulCristals;
            clone.GetComponent<Item>().thisMonsterGroundGrid = groundPos;
            clone.GetComponent<Monster>().isAlly = true;
        }


        //small fx
        public void jumpTextFx(GameObject target)
        {
            // Punches the target 15 units up and back over half a second.
            iTween.PunchPosition(target.gameObject, new Vector3(0, 15f, 0), 0.5f);
        }

        public void buttonClickedFx(GameObject target)
        {
            // Scales the target from 1.15 back to its current scale in a quarter second; the
            // overloads below take the start scale and the duration as arguments.
            iTween.ScaleFrom(target.gameObject, new Vector3(1.15f, 1.15f, 0), 0.25f);
        }

        public void buttonClickedFx(GameObject target, Vector3 scale)
        {
            iTween.ScaleFrom(target.gameObject, scale, 0.25f);
        }

        public void buttonClickedFx(GameObject target, Vector3 scale, float time)
        {
            iTween.ScaleFrom(target.gameObject, scale, time);
        }








    }

}
