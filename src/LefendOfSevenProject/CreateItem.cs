/*
 * Lets a monster place a random item on a free tile next to it. summonItem asks
 * getAllPossibleGridOptions for the tiles around the monster's own grid position and takes the
 * first one that is empty and whose name lacks BASE. It then spawns an item from BattleManager at
 * the monster's position, slides it there with iTween, and records it both in the tile and in the
 * item. If no tile qualifies, it ends the action through BattleManager instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject {
    public class CreateItem : MonoBehaviour {
        

        public List<GroundGrid> thisMonsterGroundGrid = new List<GroundGrid>();
        // Start is called before the first frame update
        void Start() {
        
        }

        // Update is called once per frame
        void Update() {
        
        }

        /// <summary>
        /// Stops at the first free tile, so each call creates at most one item; endAction is
        /// reached only when the loop finds none.
        /// </summary>
        public void summonItem() {
            foreach (GroundGrid gridPosition in getAllPossibleGridOptions(1)) {
                if(!gridPosition.hasSomething && ! gridPosition.name.Contains("BASE")) {
                    GameObject newMonster = Instantiate(BattleManager.script.GetRandomItem(), gameObject.transform.parent.transform);
                    newMonster.gameObject.SetActive(true);
                    newMonster.gameObject.transform.position = this.gameObject.transform.position;
                    iTween.MoveTo(newMonster, gridPosition.gameObject.transform.position, .9f);
                    // The tile is marked occupied at once, while the tween is still running.
                    gridPosition.hasSomething = true;
                    gridPosition.whatIsInside = newMonster;
                    newMonster.GetComponent<Item>().thisMonsterGroundGrid = gridPosition;
                    newMonster.GetComponent<Monster>().isAlly = true;
                    return;
                    
                }
                
            }
                
            BattleManager.script.endAction();

        }

        /// <summary>
        /// Builds the candidate list ring by ring from the farthest distance inward. For moveSpaces
        /// 1 at (3,2) it holds (4,2), (2,2), (3,3), (3,1), then the diagonals (4,1), (2,1), (2,3),
        /// (4,3); this order decides which free tile summonItem picks.
        /// </summary>
        List<GroundGrid> getAllPossibleGridOptions(int moveSpaces) {
            GroundGrid gridPosition = this.GetComponent<Monster>().monsterGridPosition;
            List<GroundGrid> allPossibleGridOptions = new List<GroundGrid>();
            for (int i = moveSpaces; i > 0; i--) {
                allPossibleGridOptions.Add(BattleManager.script.GetGroundGrid((int)gridPosition.gridPosition.x + i, (int)gridPosition.gridPosition.y));
                allPossibleGridOptions.Add(BattleManager.script.GetGroundGrid((int)gridPosition.gridPosition.x - i, (int)gridPosition.gridPosition.y));
                allPossibleGridOptions.Add(BattleManager.script.GetGroundGrid((int)gridPosition.gridPosition.x, (int)gridPosition.gridPosition.y + i));
                allPossibleGridOptions.Add(BattleManager.script.GetGroundGrid((int)gridPosition.gridPosition.x, (int)gridPosition.gridPosition.y - i));
                allPossibleGridOptions.Add(BattleManager.script.GetGroundGrid((int)gridPosition.gridPosition.x + i, (int)gridPosition.gridPosition.y - i));
                allPossibleGridOptions.Add(BattleManager.script.GetGroundGrid((int)gridPosition.gridPosition.x - i, (int)gridPosition.gridPosition.y - i));
                allPossibleGridOptions.Add(BattleManager.script.GetGroundGrid((int)gridPosition.gridPosition.x - i, (int)gridPosition.gridPosition.y + i));
                allPossibleGridOptions.Add(BattleManager.script.GetGroundGrid((int)gridPosition.gridPosition.x + i, (int)gridPosition.gridPosition.y + i));
            }
        return allPossibleGridOptions;
    }
    


    }
}
