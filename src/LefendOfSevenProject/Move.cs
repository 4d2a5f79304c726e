/*
 * Moves a monster one turn across the battle grid. getAllPossibleMoveOptions collects free,
 * non-BASE cells in straight lines up to currentMove, plus the four diagonal neighbours when
 * currentMove is at least 2. The player path highlights those cells in showPossibleMoveOptions,
 * and the enemy path picks one at random in enemyWalking. moveTo then claims the new cell, clears
 * the old one, starts an iTween slide and shows a walking sprite for the direction. When the tween
 * completes it calls returnSprite, which restores the idle sprite and ends the action through
 * BattleManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LefendOfSevenProject
{
    public class Move : MonoBehaviour
    {
        /// <summary>
        /// Grid cell the monster stood on when options were last computed. moveTo still reads it as
        /// the cell being left, and only getAllPossibleMoveOptions and Start refresh it.
        /// </summary>
        [HideInInspector]
        public GroundGrid thisMonsterGroundGrid;
        /// <summary>
        /// Candidates from the last option search. moveTo walks this list to switch their arrows
        /// off, so it should be the list the chosen cell came from.
        /// </summary>
        [HideInInspector]
        public List<GroundGrid> canMoveToList = new List<GroundGrid>();

        // Start is called before the first frame update
        void Start()
        {
            thisMonsterGroundGrid = GetComponent<Monster>().monsterGridPosition;
        }

        // Update is called once per frame
        void Update()
        {

        }

        

        /// <summary>
        /// Player path: lights up reachable cells so one can be chosen; with none, it ends the
        /// action straight away.
        /// </summary>
        public void showPossibleMoveOptions()
        {
            canMoveToList = getAllPossibleMoveOptions(GetComponent<Monster>().currentMove);
            bool thereIsPlaceToMove = false;
            BattleManager.script.hideToolTip();

            // Entries already passed the same empty and non-BASE tests in
            // getAllPossibleMoveOptions, so thereIsPlaceToMove stays false only when the list is
            // empty.
            foreach (GroundGrid gridToMove in canMoveToList)
            {
                if (gridToMove.hasSomething == false && gridToMove.gameObject.name.Contains("BASE") == false)
                {
                    gridToMove.canMoveToArrow.gameObject.SetActive(true);
                    gridToMove.canMoveToHere = true;
                    gridToMove.canTouchGlow.gameObject.SetActive(true);
                    thereIsPlaceToMove = true;
                }
            }

            if (thereIsPlaceToMove == false)
            {
                TextToolTip.script.callTextToolTip("No place to move!");
                BattleManager.script.endAction();
            }
            else
            {
                BattleManager.script.monsterToFollow = BattleManager.script.cameraCenterFollowObject;
            }
        }



        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
        /// Count-1. An enemy with nowhere to go attacks instead of moving.
        /// </summary>
        public void enemyWalking()
        {
            canMoveToList = getAllPossibleMoveOptions(GetComponent<Monster>().currentMove);

            if (canMoveToList.Count > 0)
                moveTo(canMoveToList[Random.Range(0, canMoveToList.Count)]);
            else
                GetComponent<Attack>().UseAttackAbility();
        }



        public void moveTo(GroundGrid gridToMove)
        {
            // Only the arrows and canMoveToHere are reset here; this method leaves the glow from
            // showPossibleMoveOptions on.
            foreach (GroundGrid disableArrow in canMoveToList)
            {
                disableArrow.canMoveToArrow.gameObject.SetActive(false);
                disableArrow.canMoveToHere = false;
            }

            float timeToMove = 0;
            int distanceToMove = calculateDistance(gridToMove);

            // Half a second per cell: a distance of 3 gives 1.5 s, a diagonal step (distance 1)
            // gives 0.5 s, and 0 gives an instant tween.
            while (distanceToMove > 0)
            {
                timeToMove += 0.5f;
                distanceToMove -= 1;
            }

            // iTween sends returnSprite to this GameObject when the slide finishes, and that call
            // ends the action. The cell bookkeeping below happens at once, before the monster
            // visibly arrives.
            iTween.MoveTo(gameObject, iTween.Hash("x", gridToMove.gameObject.transform.position.x, "y", gridToMove.gameObject.transform.position.y, "z", gridToMove.transform.position.z, "time", timeToMove, "easetype", "linear", "oncomplete", "returnSprite"));
            updateTargetGround(gridToMove);
            GetComponent<Monster>().monsterGridPosition = gridToMove;
            // Runs while thisMonsterGroundGrid still holds the old cell, so the sprite direction
            // compares the old and new positions; clearGroundGrid then empties that old cell.
            changeSprite(gridToMove);
            thisMonsterGroundGrid.clearGroundGrid();
            
            if(GetComponent<Monster>().isAlly == false)
                gridToMove.setGridColor(gridToMove.hasMonsterColor);
            
            BattleManager.script.clearAllEmptyGroundGrids(BattleManager.script.allGroundGrids);
        }


        /// <summary>
        /// Counts cells along a shared row or column, e.g. (2,3) to (5,3) gives 3. Any other pair,
        /// such as the diagonal (2,3) to (3,4), counts as 1, and the same cell gives 0.
        /// </summary>
        public int calculateDistance(GroundGrid targetGrid)
        {
            int distance = 0;

            if (GetComponent<Monster>().monsterGridPosition.gridPosition.y == targetGrid.gridPosition.y)
            {
                distance = Mathf.Abs((int)GetComponent<Monster>().monsterGridPosition.gridPosition.x - (int)targetGrid.gridPosition.x);
                return distance;
            }
            else if (GetComponent<Monster>().monsterGridPosition.gridPosition.x == targetGrid.gridPosition.x)
            {
                distance = Mathf.Abs((int)GetComponent<Monster>().monsterGridPosition.gridPosition.y - (int)targetGrid.gridPosition.y);
                return distance;
            }

            return distance = 1;
        }

        /// <summary>
        /// The option search tests hasSomething, so other monsters stop treating this cell as free
        /// at once.
        /// </summary>
        public void updateTargetGround(GroundGrid gridToMove)
        {
            gridToMove.putMonsterInside(GetComponent<Monster>());
            gridToMove.hasSomething = true;
            gridToMove.whatIsInside = gameObject;
        }


        /// <summary>
        /// The horizontal difference wins, so a diagonal step shows the left or right sprite.
        /// Increasing y shows walkingBotSprite and decreasing y shows walkingTopSprite; an
        /// unchanged cell turns no walking sprite on.
        /// </summary>
        public void changeSprite(GroundGrid gridToMove)
        {
            Monster thisMonster = GetComponent<Monster>();

            thisMonster.idleSprite.SetActive(false);

            if (thisMonsterGroundGrid.gridPosition.x > gridToMove.gridPosition.x)
                thisMonster.walkingLeftSprite.SetActive(true);
            else if (thisMonsterGroundGrid.gridPosition.x < gridToMove.gridPosition.x)
                thisMonster.walkingRightSprite.SetActive(true);
            else if (thisMonsterGroundGrid.gridPosition.y < gridToMove.gridPosition.y)
                thisMonster.walkingBotSprite.SetActive(true);
            else if (thisMonsterGroundGrid.gridPosition.y > gridToMove.gridPosition.y)
                thisMonster.walkingTopSprite.SetActive(true);
        }

        /// <summary>
        /// Tween completion callback; clearing all sprites first removes whichever walking sprite
        /// changeSprite turned on.
        /// </summary>
        public void returnSprite()
        {
            GetComponent<Monster>().deactivateAllSprites();
            GetComponent<Monster>().idleSprite.SetActive(true);
            BattleManager.script.endAction();
        }

        /// <summary>
        /// Adds the four diagonal neighbours when moveSpaces is at least 2, then the four
        /// straight-line cells at each distance from moveSpaces down to 1. Only the cell at each
        /// distance is tested, so a cell beyond an occupied one still counts. From (4,4) with 2
        /// moves: (3,3),(5,3),(3,5),(5,5), then (6,4),(2,4),(4,6),(4,2), then
        /// (5,4),(3,4),(4,5),(4,3), up to 12 cells. A zero or negative moveSpaces gives an empty
        /// list.
        /// </summary>
        List<GroundGrid> getAllPossibleMoveOptions(int moveSpaces)
        {
            // Read again on each call so the search starts from the monster's current cell after
            // earlier moves.
            thisMonsterGroundGrid = GetComponent<Monster>().monsterGridPosition;
            List<GroundGrid> canMove = new List<GroundGrid>();

            int distanceMove = moveSpaces;


            if (distanceMove >= 2)
            {
                if (BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y - 1).hasSomething == false &&
                    BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y - 1).gameObject.name.Contains("BASE") == false)
                {
                    canMove.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                }

                if (BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y - 1).hasSomething == false &&
                    BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y - 1).gameObject.name.Contains("BASE") == false)
                {
                    canMove.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                }

                if (BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y + 1).hasSomething == false &&
                    BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y + 1).gameObject.name.Contains("BASE") == false)
                {
                    canMove.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                }

                if (BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y + 1).hasSomething == false &&
                    BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y + 1).gameObject.name.Contains("BASE") == false)
                {
                    canMove.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                }
            }

            while (distanceMove > 0)
            {
                if (BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + distanceMove, (int)thisMonsterGroundGrid.gridPosition.y).hasSomething == false &&
                    BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + distanceMove, (int)thisMonsterGroundGrid.gridPosition.y).gameObject.name.Contains("BASE") == false)
                {
                    canMove.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + distanceMove, (int)thisMonsterGroundGrid.gridPosition.y));
                }

                if (BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - distanceMove, (int)thisMonsterGroundGrid.gridPosition.y).hasSomething == false &&
                    BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - distanceMove, (int)thisMonsterGroundGrid.gridPosition.y).gameObject.name.Contains("BASE") == false)
                {
                    canMove.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - distanceMove, (int)thisMonsterGroundGrid.gridPosition.y));
                }

                if (BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + distanceMove).hasSomething == false &&
                    BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + distanceMove).gameObject.name.Contains("BASE") == false)
                {
                    canMove.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + distanceMove));
                }
                if (BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - distanceMove).hasSomething == false &&
                    BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - distanceMove).gameObject.name.Contains("BASE") == false)
                {
                    canMove.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - distanceMove));
                }

                distanceMove -= 1;
            }

            return canMove;
        }
    }
}
