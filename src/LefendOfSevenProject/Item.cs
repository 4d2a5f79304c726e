/*
 * Defines an item placed on a board tile and what happens when its tile is tapped. useItem
 * branches on itemName. A healing potion heals the surrounding tiles and shows an effect on them,
 * and a soul crystal adds one saved crystal. The egg, cheese, fang, scarab and fruit items each
 * spend two actions to put a new allied monster on the item's tile and mark that monster as
 * unlocked in PlayerPrefs. thisMonsterGroundGrid must be set before use, since every branch works
 * from that tile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject {
    public class Item : MonoBehaviour {

        [Header("Settings")]
        public itemType itemName;
        public string itemNameDisplay;

        [Header("Soul Cristal")]
        public int soulCristal;

        [HideInInspector]
        public GameObject itemFx;

        /// <summary>
        /// Set by whatever places the item, such as CreateItem.summonItem; it supplies the
        /// coordinates for area effects and spawns.
        /// </summary>
        [HideInInspector]
        public GroundGrid thisMonsterGroundGrid;

        public Text itemNameText;

        [HideInInspector]
        public List<GroundGrid> effectAreaList = new List<GroundGrid>();

        // Start is called before the first frame update
        void Start() {
            itemNameText.text = itemNameDisplay;
        }

        // Update is called once per frame
        void Update() {

        }

        public void useItem() {
            switch (itemName) {
                case itemType.healingPotion:
                    // The area is the eight neighbours at distance 1; the item's own tile is not
                    // part of it.
                    effectAreaList = getAllGridsArround(1);
                    foreach (GroundGrid grid in effectAreaList) {
                        // The effect prefab is loaded from Resources by path before each
                        // healMonsterFx call, which clones it.
                        itemFx = (GameObject)Resources.Load("Prefabs/itemFX/healingFx", typeof(GameObject));
                        healMonsterFx(grid);
                        // Every neighbour tile is passed to healMonster with 20, occupied or not;
                        // only the visual effect is filtered, by healMonsterFx.
                        BattleManager.script.healMonster(grid, 20);
                        
                    }
                    // The tile is emptied before the item object is destroyed, so the board no
                    // longer points at it.
                    thisMonsterGroundGrid.clearGroundGrid();

                    Destroy(this.gameObject);
                    break;

                case itemType.hillEagleEgg:
                    // When fewer than two actions remain nothing happens and the item stays on the
                    // board.
                    if(BattleManager.script.actions >= 2) {
                        BattleManager.script.actions -= 2;
                        // Places the monster on the item's own coordinates; the third argument
                        // matches the ID saved to PlayerPrefs below, and the other creature items
                        // follow the same pattern with their own IDs.
                        MonsterList.script.setPlayerMonsterOnMap((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y, 2, 3, true);
                        BattleManager.script.endAction();
                        TextToolTip.script.callTextToolTip("You found a new monster!");
                        
                        PlayerPrefs.SetInt("MonsterID_2", 1);
                        Destroy(this.gameObject);
                    }
                break;
                case itemType.soulCristal:
                    // Adds one crystal directly to the saved count; this branch spends no actions
                    // before ending the action.
                    PlayerPrefs.SetInt("soulCristals", PlayerPrefs.GetInt("soulCristals") + 1);
                    // The pickup effect is cloned under MonsterList's object and placed where the
                    // item stands.
                    GameObject cristalGetEffect = Instantiate(BattleManager.script.soulCristalGetEffect, MonsterList.script.gameObject.transform) as GameObject;
                    cristalGetEffect.transform.position = this.gameObject.transform.position;
                    cristalGetEffect.SetActive(true);
                    BattleManager.script.endAction();
                    thisMonsterGroundGrid.clearGroundGrid();

                    Destroy(this.gameObject);
                    break;

                case itemType.cheese:
                    if (BattleManager.script.actions >= 2) {
                        BattleManager.script.actions -= 2;
                        MonsterList.script.setPlayerMonsterOnMap((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y, 8, 3, true);
                        BattleManager.script.endAction();
                        TextToolTip.script.callTextToolTip("You found a new monster!");
                        
                        PlayerPrefs.SetInt("MonsterID_8", 1);
                        Destroy(this.gameObject);
                        
                    }
                break;


                case itemType.batFang:
                    if (BattleManager.script.actions >= 2) {
                        BattleManager.script.actions -= 2;
                        MonsterList.script.setPlayerMonsterOnMap((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y, 11, 3, true);
                        BattleManager.script.endAction();
                        TextToolTip.script.callTextToolTip("You found a new monster!");
                       
                        PlayerPrefs.SetInt("MonsterID_11", 1);
                        Destroy(this.gameObject);
                        
                    }
                break;

                case itemType.scarab:
                    if (BattleManager.script.actions >= 2) {
                        BattleManager.script.actions -= 2;
                        MonsterList.script.setPlayerMonsterOnMap((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y, 9, 3, true);
                        BattleManager.script.endAction();
                        TextToolTip.script.callTextToolTip("You found a new monster!");
                       
                        PlayerPrefs.SetInt("MonsterID_9", 1);
                        Destroy(this.gameObject);
                        
                    }
                break;

                case itemType.redFruit:
                    if (BattleManager.script.actions >= 2) {
                        BattleManager.script.actions -= 2;
                        MonsterList.script.setPlayerMonsterOnMap((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y, 10, 3, true);
                        BattleManager.script.endAction();
                        TextToolTip.script.callTextToolTip("You found a new monster!");
                       
                        PlayerPrefs.SetInt("MonsterID_10", 1);
                        Destroy(this.gameObject);
                        
                    }
                break;
            }
        } 

        /// <summary>
        /// Collects tiles from the farthest ring inward, eight per distance. For spaces 1 around
        /// (2,2) it returns (3,2), (1,2), (2,3), (2,1), (3,1), (1,1), (1,3), (3,3). For spaces 2 it
        /// lists the distance-2 tiles first and returns 16 entries, covering only straight and
        /// diagonal lines.
        /// </summary>
        public List<GroundGrid> getAllGridsArround(int spaces) {
            List<GroundGrid> effectedArea = new List<GroundGrid>();
            for (int i = spaces; i > 0; i--) {
                effectedArea.Add(BattleManager.script.GetGroundGrid((int)this.thisMonsterGroundGrid.gridPosition.x + i, (int)thisMonsterGroundGrid.gridPosition.y));
                effectedArea.Add(BattleManager.script.GetGroundGrid((int)this.thisMonsterGroundGrid.gridPosition.x - i, (int)thisMonsterGroundGrid.gridPosition.y));
                effectedArea.Add(BattleManager.script.GetGroundGrid((int)this.thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + i));
                effectedArea.Add(BattleManager.script.GetGroundGrid((int)this.thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - i));
                effectedArea.Add(BattleManager.script.GetGroundGrid((int)this.thisMonsterGroundGrid.gridPosition.x + i, (int)thisMonsterGroundGrid.gridPosition.y - i));
                effectedArea.Add(BattleManager.script.GetGroundGrid((int)this.thisMonsterGroundGrid.gridPosition.x - i, (int)thisMonsterGroundGrid.gridPosition.y - i));
                effectedArea.Add(BattleManager.script.GetGroundGrid((int)this.thisMonsterGroundGrid.gridPosition.x - i, (int)thisMonsterGroundGrid.gridPosition.y + i));
                effectedArea.Add(BattleManager.script.GetGroundGrid((int)this.thisMonsterGroundGrid.gridPosition.x + i, (int)thisMonsterGroundGrid.gridPosition.y + i));
            }
            return effectedArea;
        }

        /// <summary>
        /// Shows the effect only when the tile is occupied by something with a Monster; the clone
        /// is parented to the monster's parent and positioned on the tile.
        /// </summary>
        public void healMonsterFx(GroundGrid gridPosition) {
            if (gridPosition.hasSomething && gridPosition.whatIsInside.GetComponent<Monster>()) {
                GameObject newFx = Instantiate(this.itemFx, gridPosition.whatIsInside.transform.parent.transform) as GameObject;
                newFx.transform.position = gridPosition.transform.position;
                newFx.gameObject.SetActive(true);
            }
        }


    }
}
