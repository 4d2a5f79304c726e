/*
 * Runs the monster stats panel: it steps through MonsterList.script.availableMonsterList, previews
 * paid level-ups, unlocks a monster for purchase and places the chosen one on the cell last picked
 * in BattleManager. Three fields carry state between calls: monsterAtualSelection indexes the
 * available list, levelSelection counts preview levels added on top of level 1, and
 * soulCristalRebound sums what those previews cost. Moving to another monster calls giveRebound,
 * which refunds that sum and drops the preview. SetMonster keeps the spend by zeroing both fields
 * after placing. MonsterList must have filled its available list before the screen opens, because
 * every path indexes that list directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LefendOfSevenProject
{
    public class MonsterSelection : MonoBehaviour
    {
        public Text monsterName;
        public Text monsterHp;
        public Text monsterMove;
        public Text monsterLevel;
        public Text monsterMaxLevel;
        public Text monsterRarity;
        public Text soulCristals;
        public Text levelUpCost;
        public Text monsterDamage;
        public GameObject atackPatternParent;
        public GameObject canvasOverlayStats;
        /// <summary>
        /// Set in Awake; the last instance to wake is the one other scripts reach.
        /// </summary>
        public static MonsterSelection script;
        public GameObject monsterSprite;
        /// <summary>
        /// Index into MonsterList.script.availableMonsterList; the next and previous handlers wrap
        /// it into 0..Count-1, and opening the screen resets it to 0.
        /// </summary>
        private int monsterAtualSelection;
        /// <summary>
        /// Preview levels bought on top of level 1; a placed monster gets level 1 + levelSelection,
        /// and LevelUpSelectedMonster stops it at maxLevel - 1.
        /// </summary>
        public int levelSelection;
        /// <summary>
        /// Soul crystals already charged for the current preview; giveRebound returns them, and
        /// SetMonster discards the record.
        /// </summary>
        public int soulCristalRebound;
        /// <summary>
        /// Read from PlayerPrefs in Start and not changed later in this class, so level-up
        /// affordability and the left number of the crystal counter both use this starting amount.
        /// </summary>
        public int soulCristalsToUse;
        public GameObject trainingOptionDisplay;
        public GameObject selectionScreen;
        /// <summary>
        /// Toggled together by ShowNavigateAndSelectionOptions and hideNavigateAndSelectionOptions.
        /// </summary>
        public List<GameObject> selectionButtons = new List<GameObject>();
        public GameObject spriteInitialPosition;
        public GameObject spriteFinalPosition;
        public GameObject confirmSetMonsterButton;
        public GameObject buyMonsterButton;
        

        private void Awake()
        {

            script = this;
        }

        // Start is called before the first frame update
        void Start()
        {
            
            monsterAtualSelection = 0;
            soulCristalsToUse = PlayerPrefs.GetInt("soulCristals");
        }

        // Update is called once per frame
        void Update()
        {
        }

        
        public void LevelUpSelectedMonster()
        {
            // Affordability is checked first, so a level-up the player cannot afford does nothing,
            // not even the click sound.
            if (soulCristalsToUse >= MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject.GetComponent<Monster>().levelUpCost)
            {
                // With maxLevel 3, levelSelection goes from 0 to 1 and from 1 to 2 (shown levels 2
                // and 3); at 2 the check 3 >= 3 returns, so the shown level never exceeds
                // maxLevel.
                if (levelSelection + 1 >= MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject
                        .GetComponent<Monster>().maxLevel)
                {
                    return;
                }

                GameObject btn = (EventSystem.current.currentSelectedGameObject);  // play sound
                MainManager.script.buttonClickedFx(btn);

                levelSelection++;
                // The cost is charged at once through BattleManager and also added to the rebound,
                // so giveRebound can hand the whole preview spend back if the player moves on.
                soulCristalRebound += MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject
                        .GetComponent<Monster>().levelUpCost;
                BattleManager.script.addSoulCristals(-MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject
                        .GetComponent<Monster>().levelUpCost);
                // Passes the raw levelSelection; updateMonsterAfterLevel adds 1 for the shown
                // level and multiplies the per-level gains by it.
                updateMonsterAfterLevel(MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject.GetComponent<Monster>(),
                    levelSelection);
            }
        }

        /// <summary>
        /// Refunds everything spent on the current preview and resets it to level 1. Both
        /// navigation handlers call it, and SetMonster zeroes both fields first so a placed
        /// monster's levels are not refunded.
        /// </summary>
        public void giveRebound()
        {
            Debug.Log("give rebound");
            BattleManager.script.addSoulCristals(soulCristalRebound);
            soulCristalRebound = 0;
            levelSelection = 0;
        }

        public void ShowNavigateAndSelectionOptions()
        {
            foreach (GameObject btn in selectionButtons)
            {
                btn.gameObject.SetActive(true);
            }
        }
        
        public void hideNavigateAndSelectionOptions()
        {
            foreach (GameObject btn in selectionButtons)
            {
                btn.gameObject.SetActive(false);
            }
        }

        public void buyMonster()  // called when buying monster in market
        {
           // Compares saved gold with the price of the entry currently selected in
           // availableMonsterList.
           if(PlayerPrefs.GetInt("gold")>=MonsterList.script.availableMonsterList[monsterAtualSelection]
                   .gameObject.GetComponent<Monster>().monsterPrice)
           {
               Debug.Log("Monster bought" +MonsterList.script.availableMonsterList[monsterAtualSelection]
                   .gameObject.GetComponent<Monster>().monsterName);
               // Hides the UI object EventSystem reports as selected, which is the clicked button
               // when this runs from a click.
               EventSystem.current.currentSelectedGameObject.gameObject.SetActive(false);
               // Writes the unlock flag that MonsterList.checkForAvailableMonsters reads;
               // availableMonsterList is not touched here, so the monster appears there only when
               // that method runs again.
               PlayerPrefs.SetInt("MonsterID_"+MonsterList.script.availableMonsterList[monsterAtualSelection]
                   .gameObject.GetComponent<Monster>().monsterID,1);
           }

        }
        /// <summary>
        /// Shows the prefab's base stats at its stored level with no preview applied; BattleManager
        /// picks the attack pattern from the monster ID and level.
        /// </summary>
        public void updateMonsterDisplay(Monster monsterToDisplay)
        {
            monsterName.text = monsterToDisplay.monsterName;
            monsterHp.text = monsterToDisplay.startingHp.ToString();
            monsterMove.text = monsterToDisplay.startingMove.ToString();
            monsterLevel.text = monsterToDisplay.level.ToString();
            monsterMaxLevel.text = "Max Level: " + monsterToDisplay.maxLevel.ToString();
            monsterRarity.text = monsterToDisplay.monsterRarity.ToString();
            updateRarityColor(monsterToDisplay.monsterRarity);
            soulCristals.text = soulCristalsToUse +"/"+(PlayerPrefs.GetInt("soulCristals")).ToString();
            levelUpCost.text = "-"+monsterToDisplay.levelUpCost.ToString();
            monsterDamage.text = "Damage: " + monsterToDisplay.damage.ToString();
            updateAttackPatter(BattleManager.script.getAtualAttackPattern(monsterToDisplay.monsterID, monsterToDisplay.level));
            monsterSprite.gameObject.SetActive(false); // reset so that the animation maybe plays in other monsters
            monsterSprite.gameObject.SetActive(true);
            // The UI Image takes its sprite from the idleSprite object's SpriteRenderer, and
            // SetNativeSize then resizes the Image to that sprite.
            monsterSprite.GetComponent<Image>().sprite = monsterToDisplay.idleSprite.GetComponent<SpriteRenderer>().sprite;  // change sprite according to monster
            monsterSprite.GetComponent<Image>().SetNativeSize();
            
            ShowNavigateAndSelectionOptions();
            canvasOverlayStats.SetActive(true);
            if (monsterToDisplay.onPlay)
            {
                trainingOptionDisplay.gameObject.SetActive(false);  // if on play cant train
            }
            else
            {
                trainingOptionDisplay.gameObject.SetActive(true);  // if on play cant train
            }
        }
        // this update the monster each time a level is increased
        public void updateMonsterAfterLevel(Monster monsterToDisplay, int levelIncrease)  
        {
   
            MusicManager.script.playLevelUpSound();
            
            monsterName.text = monsterToDisplay.monsterName;
            // Example: startingHp 10, hpIncreasePerLevel 2 and levelIncrease 2 give 10 + 2*2 = 14,
            // shown beside level 3.
            monsterHp.text = ((monsterToDisplay.startingHp) + (monsterToDisplay.hpIncreasePerLevel * levelIncrease)).ToString();   //  -- base hp + (hp increase per level * level of monster) -- 
            monsterMove.text = monsterToDisplay.startingMove.ToString();
            monsterLevel.text = (levelIncrease+1).ToString();
            monsterMaxLevel.text = "Max Level: " + monsterToDisplay.maxLevel.ToString();
            // Reads the levelSelection field rather than the levelIncrease parameter; the two are
            // equal when LevelUpSelectedMonster is the caller.
            updateAttackPatter(BattleManager.script.getAtualAttackPattern(monsterToDisplay.monsterID, 1+levelSelection));
            Debug.Log("monster attack pattern"+ monsterToDisplay.attackPattern);
            monsterRarity.text = monsterToDisplay.monsterRarity.ToString();
            updateRarityColor(monsterToDisplay.monsterRarity);
            levelUpCost.text = "-"+monsterToDisplay.levelUpCost.ToString();
            // Damage grows the same way: damage 5, damagePerLevel 3 and levelIncrease 2 show 11.
            monsterDamage.text = "Damage: " + (monsterToDisplay.damage + monsterToDisplay.damagePerLevel * levelIncrease).ToString();
            ShowNavigateAndSelectionOptions();
            canvasOverlayStats.SetActive(true);
            if (monsterToDisplay.onPlay)
            {
                trainingOptionDisplay.gameObject.SetActive(false);  // if on play cant train
            }
            else
            {
                trainingOptionDisplay.gameObject.SetActive(true);  // if on play cant train
            }
            
            // effects
            MainManager.script.jumpTextFx(monsterHp.gameObject);
            MainManager.script.jumpTextFx(monsterDamage.gameObject);
            MainManager.script.jumpTextFx(monsterLevel.gameObject);
            MainManager.script.jumpTextFx(monsterDamage.gameObject);
            // Hides the confirm button while BattleManager does not allow placing.
            if (BattleManager.script.canSetMonsters == false)  // A glitch to remove training button
            {
                confirmSetMonsterButton.SetActive(false);
            }
        }

        public void ShowMonsterInfo(Monster monsterToDisplay)   // knowing allies monster
        {
    
            MusicManager.script.playNextPageSound();  // play soud
            
            // update all info
            monsterName.text = monsterToDisplay.monsterName;
            monsterHp.text = monsterToDisplay.startingHp.ToString();
            monsterMove.text = monsterToDisplay.startingMove.ToString();
            monsterLevel.text = monsterToDisplay.level.ToString();
            monsterRarity.text = monsterToDisplay.monsterRarity.ToString();
            updateRarityColor(monsterToDisplay.monsterRarity);
            monsterDamage.text = "Damage: " + monsterToDisplay.damage.ToString();
            soulCristals.text = soulCristalsToUse +"/"+(PlayerPrefs.GetInt("soulCristals")).ToString();
            monsterMaxLevel.text = "Max Level: " + monsterToDisplay.maxLevel.ToString();
            levelUpCost.text = "-"+monsterToDisplay.levelUpCost.ToString();
            updateAttackPatter(BattleManager.script.getAtualAttackPattern(monsterToDisplay.monsterID, monsterToDisplay.level));
            monsterSprite.GetComponent<Image>().sprite = monsterToDisplay.idleSprite.GetComponent<SpriteRenderer>().sprite;  // change sprite according to monster
            monsterSprite.GetComponent<Image>().SetNativeSize();
            monsterSprite.gameObject.SetActive(false); // reset so that the animation maybe plays in other monsters
            monsterSprite.gameObject.SetActive(true);
            ShowNavigateAndSelectionOptions(); // giving false to nav and selection first so that i can remove nav options bellow and maintain the selection buttons
            hideNavigateAndSelectionOptions();

            // For a monster already on the map, the live currentHp and currentMove replace the
            // starting values written above, while damage stays the base value.
            if (monsterToDisplay.onPlay)
            {
                monsterHp.text = monsterToDisplay.currentHp.ToString();
                monsterMove.text = monsterToDisplay.currentMove.ToString();
                monsterDamage.text = "Damage: " + monsterToDisplay.damage.ToString();
            }
            
            canvasOverlayStats.SetActive(true);
            if (monsterToDisplay.onPlay)
            {
                trainingOptionDisplay.gameObject.SetActive(false);  // if on play cant train
            }
            else
            {
                trainingOptionDisplay.gameObject.SetActive(true);  // if on play cant train
            }
        }

        public void updateSoulCristal()  // called every time the value changes
        {
            // Left number is the starting amount held in soulCristalsToUse; right number is the
            // current PlayerPrefs value.
            soulCristals.text = soulCristalsToUse +"/"+(PlayerPrefs.GetInt("soulCristals")).ToString();
        }
        public void updateRarityColor(rarity m_monsterRarity)
        {
            // Only the label colour changes; a rarity outside these four cases keeps the previous
            // colour.
            switch (m_monsterRarity)  // when changing rarity change rarity, color and rebound
            {
                case rarity.Common:
                    monsterRarity.color = new Color32(137, 255, 191, 255);  
                    break;
                case rarity.Rare:
                    monsterRarity.color = new Color32(111, 165, 255, 255);
                    break;
                case rarity.Epic:
                    
                    monsterRarity.color = new Color32(247, 111, 255, 255);
                    break;
                case rarity.Legend:
                    monsterRarity.color = new Color32(255, 114, 38, 255);
                    break;
            }
        }

        public void updateAttackPatter(int m_atackPatter)
        {

            foreach (Transform smbl in atackPatternParent.transform)
            {
                smbl.gameObject.SetActive(false);
            }
            // Every pattern child is hidden first, so exactly one stays visible. The child order
            // must follow BattleManager's pattern numbers, and the index must be below childCount.
            atackPatternParent.transform.GetChild(m_atackPatter).gameObject.SetActive(true);
        }

        public void openMonsterSelectionScreen()  // called on button click when choosing a monster
        {
            MusicManager.script.playNextPageSound();
            // Index 0 needs availableMonsterList to hold at least one entry when the screen opens.
            monsterAtualSelection = 0;
            if (BattleManager.script.battleStarted == false)  // A glitch to remove training button
            {
                confirmSetMonsterButton.SetActive(false);
            }
            updateMonsterDisplay(MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject
                .GetComponent<Monster>());
        }
        public void nextMonsterSelection()  // called when clicked on the next monster button
        {
            selectionScreen.SetActive(false);
            monsterAtualSelection++;
            // Wraps forward: with 3 entries, index 2 becomes 3 and is reset to 0.
            if(monsterAtualSelection>=MonsterList.script.availableMonsterList.Count)
            {
                monsterAtualSelection = 0;
            }
            Debug.Log(monsterAtualSelection);
            updateMonsterDisplay(MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject
                .GetComponent<Monster>());
            MainManager.script.buttonClickedFx(EventSystem.current.currentSelectedGameObject);  // play sound
            // Runs after the display update, so the new monster shows at base stats and any
            // crystals spent previewing the previous one are refunded.
            giveRebound();
            selectionScreen.SetActive(true);
            monsterSprite.gameObject.SetActive(false);  // reset so that the animation maybe plays in other monsters
            monsterSprite.gameObject.SetActive(true);
            MusicManager.script.playNextPageSound();  // play sound
            // If the battle has not started the button is hidden, but canSetMonsters then turns it
            // back on, so when both conditions hold the button ends up visible.
            if (BattleManager.script.battleStarted == false)  // A glitch to remove training button
            {
                confirmSetMonsterButton.SetActive(false);
            }
            if (BattleManager.script.canSetMonsters)
            {
                confirmSetMonsterButton.SetActive(true);
            }
        }
        public void antMonterSelection()   // called when clicked on the ant monster button
        {
            selectionScreen.SetActive(false);
            monsterAtualSelection--;
            if(monsterAtualSelection<0)
            {
                // Wraps backward: from index 0 the decrement gives -1, which becomes Count - 1,
                // the last entry.
                monsterAtualSelection = (MonsterList.script.availableMonsterList.Count-1);
            }
            Debug.Log(monsterAtualSelection);
            // The remaining steps match nextMonsterSelection, including the refund and the
            // confirm-button checks.
            updateMonsterDisplay(MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject
                .GetComponent<Monster>());
            MainManager.script.buttonClickedFx(EventSystem.current.currentSelectedGameObject);  // play sound
            giveRebound();
            selectionScreen.SetActive(true);
            monsterSprite.gameObject.SetActive(false);  // reset so that the animation maybe plays in other monsters
            monsterSprite.gameObject.SetActive(true);
            MusicManager.script.playNextPageSound();  // play sound
            if (BattleManager.script.battleStarted == false)  // A glitch to remove training button
            {
                confirmSetMonsterButton.SetActive(false);
            }
            if (BattleManager.script.canSetMonsters)
            {
                confirmSetMonsterButton.SetActive(true);
                Debug.Log("debug");
            }
            
        }

        public void SetMonster()  // called when the monster is confirmed on map
        {
            if(BattleManager.script.canSetMonsters==false)  // there is no more monsters to set
            {
                EventSystem.current.currentSelectedGameObject.gameObject.SetActive(false);  // hid component and leave
                return;
            }

            MusicManager.script.playSetMonsterSound();
            // The quest's placement count drops before anything is spawned; it is compared against
            // zero at the end.
            Quest.script.remainingMonstersToSet--;
             // Clones the selected available prefab under MonsterList's transform, the same parent
             // MonsterList uses for its own clones.
             GameObject setMonsterToMap = Instantiate(MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject,
                                                                                   MonsterList.script.gameObject.transform);
            setMonsterToMap.transform.position = BattleManager.script.LastGroundGridSelected.gameObject.transform.position;
            setMonsterToMap.GetComponent<Monster>().isAlly = true;
            // completeSetMonster runs on the chosen cell before the clone is linked to it;
            // whatIsInside is then pointed at the clone.
            BattleManager.script.LastGroundGridSelected.gameObject.GetComponent<GroundGrid>().completeSetMonster();
            // The grid reference is looked up again through GetGroundGrid, with the cell's float
            // gridPosition cast to int.
            setMonsterToMap.GetComponent<Monster>().monsterGridPosition = BattleManager.script.GetGroundGrid((int)BattleManager.script
                    .LastGroundGridSelected.gridPosition.x,(int)BattleManager.script.LastGroundGridSelected.gridPosition.y);
            BattleManager.script.LastGroundGridSelected.gameObject.GetComponent<GroundGrid>().whatIsInside = setMonsterToMap.gameObject;
            // Uses the previewed level 1 + levelSelection, the same level assigned a few steps
            // below.
            setMonsterToMap.GetComponent<Monster>().attackPattern = BattleManager.script.getAtualAttackPattern(
                setMonsterToMap.GetComponent<Monster>().monsterID, 1+levelSelection);
            BattleManager.script.monsterOnPlay.Add(setMonsterToMap.GetComponent<Monster>());
            setMonsterToMap.GetComponent<Monster>().onPlay = true;
            BattleManager.script.updateStartButtonMonsters();
            canvasOverlayStats.SetActive(false);
            // The level is written before initiateStats is called, and levelSelection is cleared
            // only after both the pattern and the level have used it.
            setMonsterToMap.GetComponent<Monster>().level = 1+levelSelection;
            setMonsterToMap.GetComponent<Monster>().initiateStats();
            // Zeroing both fields here keeps the crystals spent on this placement from being
            // refunded by the next giveRebound.
            levelSelection = 0;
            soulCristalRebound = 0;

            // A unique entry leaves availableMonsterList after one placement, so it cannot be
            // picked again until the list is rebuilt.
            if(MonsterList.script.availableMonsterList[monsterAtualSelection].GetComponent<Monster>().unique)  // remove monsters that are able to be set only one tyme
            {
                MonsterList.script.availableMonsterList.Remove(MonsterList.script.availableMonsterList[monsterAtualSelection].gameObject);
            }

            // Once the quest's placement count reaches zero or below, every grid cell's placement
            // state is cleared.
            if (Quest.script.remainingMonstersToSet <= 0)  // i removed the start button there but to guarantee the grid colors are correct lets clear it here
            {
                BattleManager.script.ClearAllGridToSet();
            }

        }
        
    }

}
