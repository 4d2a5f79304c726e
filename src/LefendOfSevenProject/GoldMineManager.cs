/*
 * Runs the gold mine. Its level is stored in PlayerPrefs and sets both the gold earned per second
 * and the upgrade cost, and it unlocks one orc object per level. Start launches a one-second
 * income loop and calls loadMine, which reads or creates the level and refreshes the texts.
 * upgradeMine spends soul crystals, raises the level and reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace LefendOfSevenProject {
    public class GoldMineManager : MonoBehaviour {

        public int goldPerSecond;
        public Text goldPerSecondText;
        public int mineLevel;
        public Text mineLevelText;
        public Text upgradeCostText;
        public int startUpGradeCost;

        public List<GameObject> orcsList;


        // Start is called before the first frame update
        void Start() {
            StartCoroutine(getGoldRoutine());

            loadMine();
        }

        // Update is called once per frame
        void Update() {

        }


        public void loadMine() {
            if(!PlayerPrefs.HasKey("mineLevel")) {
                PlayerPrefs.SetInt("mineLevel", 1);
                this.mineLevel = 1;
                this.mineLevelText.text = this.mineLevel.ToString();
            }else {
                this.mineLevel = PlayerPrefs.GetInt("mineLevel");
                this.mineLevelText.text = this.mineLevel.ToString();
            }

            // Income and cost both come from the level: level 3 gives +3 gold per second and an
            // upgrade cost of 300.
            this.goldPerSecond = mineLevel;
            this.goldPerSecondText.text = "+" + this.goldPerSecond.ToString();
            this.startUpGradeCost = mineLevel * 100;
            this.upgradeCostText.text = "-" + this.startUpGradeCost.ToString();


            // Activates the first mineLevel orcs; the Count check skips levels beyond the list
            // size, so level 5 with 3 orcs turns on indices 0 to 2.
            for (int i = this.mineLevel; i > 0; i--) {
                if (orcsList.Count >= i) {
                    orcsList[i-1].gameObject.SetActive(true);
                }
            }

        }


        /// <summary>
        /// Loops for the lifetime of the component, adding goldPerSecond once a second through
        /// GoldManager.
        /// </summary>
        IEnumerator getGoldRoutine() {
            while (true) {

                yield return new WaitForSeconds(1f);
                GoldManager.script.addGold(this.goldPerSecond);
            }
        }

        public void upgradeMine() {
            // Does nothing when the saved crystal count is below the cost. Otherwise the cost is
            // taken both from the saved count and from MonsterSelection's running total.
            if (PlayerPrefs.GetInt("soulCristals") >= startUpGradeCost) {
                this.mineLevel += 1;
                PlayerPrefs.SetInt("mineLevel", this.mineLevel);
                PlayerPrefs.SetInt("soulCristals", PlayerPrefs.GetInt("soulCristals") - startUpGradeCost);
                MonsterSelection.script.soulCristalsToUse -= startUpGradeCost;

                SoulCristalDisplay.script.updateDisplay();
                MainManager.script.buttonClickedFx(EventSystem.current.currentSelectedGameObject.gameObject);
                MusicManager.script.playSetMonsterSound();

                for (int i = this.mineLevel; i > 0; i--) {
                    if (orcsList.Count >= i) {
                        orcsList[i-1].gameObject.SetActive(true);
                    }
                }

                loadMine();
            }
        }
    }
}
