/*
 * Plays a monster's attack on the battle grid and applies its effect to the cells it hits.
 * UseAttackAbility blocks input and starts animationTimeRoutine, which fades in a dark backdrop,
 * swaps the monster to its attack sprite, fades back out and finally calls
 * BattleManager.endAction. Alongside the animation, executeDamageRoutine waits and then calls
 * executeDamage. executeDamage takes its target cells either at random from every grid or from the
 * fixed pattern that areaAffectedByAttacks builds from the Monster's attackPattern.
 * damageInGroundGrid then spawns hit effects and damages, heals or slows each Monster it finds,
 * and can drain life back to the attacker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LefendOfSevenProject {
    /// <summary>
    /// Expects a Monster component on the same GameObject, which supplies damage, attackFx,
    /// attackPattern and monsterGridPosition; it also relies on the static BattleManager.script
    /// instance being set.
    /// </summary>
    public class Attack : MonoBehaviour
    {
        /// <summary>
        /// attackName is the text passed to TextToolTip.callTextToolTip when the attack starts.
        /// </summary>
        [Header("Monster Attack")]
        public string attackName;
        /// <summary>
        /// Seconds attackSprite stays visible before returnSpriteAfterAnimation replaces it; it is
        /// also the damage delay when damageTime is 0.
        /// </summary>
        public float animationTime;
        /// <summary>
        /// Seconds from the moment attackSprite appears until damage is applied; 0 means use
        /// animationTime, and executeDamageRoutine writes that value back into this field.
        /// </summary>
        public float damageTime;
        /// <summary>
        /// Shown for animationTime, after every other Monster sprite has been deactivated.
        /// </summary>
        public GameObject attackSprite;
        /// <summary>
        /// Activated once attackSprite is hidden, so this pose shows during the closing delay and
        /// the fade-out.
        /// </summary>
        public GameObject returnSpriteAfterAnimation;

        /// <summary>
        /// Cached cell of this monster and the target of the drain heal in healMonster; it is
        /// refreshed from Monster.monsterGridPosition in Start, UseAttackAbility and
        /// areaAffectedByAttacks.
        /// </summary>
        [HideInInspector]
        public GroundGrid thisMonsterGroundGrid;

        /// <summary>
        /// When set, each Monster hit gains dealtDamage in currentHp instead of going through
        /// makeDamage.
        /// </summary>
        public bool healHability;
        /// <summary>
        /// When set, every occupied grid hit starts its own healMonster coroutine, so hitting three
        /// Monsters heals the attacker three times.
        /// </summary>
        public bool suckHp;
        /// <summary>
        /// When set, each Monster hit also gets addSlowMove, whether the attack heals or damages
        /// it.
        /// </summary>
        public bool slowMove;

        /// <summary>
        /// Random attacks ignore attackPattern: targets are drawn from all grids,
        /// areaAffectedByAttacks returns an empty list and canCauseDamage always returns true.
        /// </summary>
        public bool randomAttack;
        /// <summary>
        /// attackQuantity is how many distinct grids a random attack hits; it must not exceed the
        /// count of BattleManager.allGroundGrids, because each pick removes one grid from the pool.
        /// </summary>
        [Header("Random Attack Atribute")]
        public int attackQuantity;

        // Start is called before the first frame update
        void Start() {
            // Needs a Monster on the same GameObject to read the starting cell.
            thisMonsterGroundGrid = GetComponent<Monster>().monsterGridPosition;
        }

        // Update is called once per frame
        void Update() { }

        //aqui ele faz todas as animações do ataque
        public void UseAttackAbility() {
            // Shows the attack name before anything else, so it is visible for the whole sequence.
            TextToolTip.script.callTextToolTip(attackName);
            // Refreshed so that a drain heal in healMonster targets the cell the monster holds
            // when this attack starts.
            thisMonsterGroundGrid = GetComponent<Monster>().monsterGridPosition;
            Debug.Log("used attack Ability");           
            // Blocks player input until animationTimeRoutine turns this canvas off after
            // delayAfterAttack.
            BattleManager.script.cantInteractCanvas.gameObject.SetActive(true);
            // Returns at once; the animation, the damage and endAction all run over later frames.
            StartCoroutine(animationTimeRoutine());
            
        }

        /// <summary>
        /// Timeline: wait 0.6s, fade the backdrop in, wait 0.3s, show attackSprite for
        /// animationTime, show returnSpriteAfterAnimation, wait 1.5s, unblock input, fade out, wait
        /// 0.5s, then endAction. With animationTime 1 and fades of about 0.5s each, that is roughly
        /// 0.6+0.5+0.3+1+1.5+0.5+0.5 = 4.9 seconds.
        /// </summary>
        IEnumerator animationTimeRoutine() {
            float delayAfterAttack = 1.5f;
            yield return new WaitForSeconds(0.6f);
            BattleManager.script.blackBGforAttacks.gameObject.SetActive(true);
            // Raises alpha by 0.1 every 0.05 seconds, so a fade starting from 0 takes about ten
            // steps, roughly half a second.
            while(BattleManager.script.blackBGforAttacks.GetComponent<CanvasGroup>().alpha < 1){
                BattleManager.script.blackBGforAttacks.GetComponent<CanvasGroup>().alpha += 0.1f;
                yield return new WaitForSeconds(0.05f);
            }
            yield return new WaitForSeconds(0.3f);
            // Hides every Monster sprite first, so only the attack frame is visible.
            GetComponent<Monster>().deactivateAllSprites();
            attackSprite.SetActive(true);
            // Started but not awaited, so the damage delay counts from the moment attackSprite
            // appears and runs alongside the animationTime wait below.
            StartCoroutine(executeDamageRoutine());
            yield return new WaitForSeconds(animationTime);
            attackSprite.SetActive(false);
            returnSpriteAfterAnimation.SetActive(true);
            yield return new WaitForSeconds(delayAfterAttack);
            // Input is unblocked before the fade-out starts, so interaction is possible while the
            // backdrop is still fading.
            BattleManager.script.cantInteractCanvas.gameObject.SetActive(false);
            while (BattleManager.script.blackBGforAttacks.GetComponent<CanvasGroup>().alpha > 0) {
                BattleManager.script.blackBGforAttacks.GetComponent<CanvasGroup>().alpha -= 0.1f;
                yield return new WaitForSeconds(0.05f);
            }
            // The backdrop is deactivated only once alpha has dropped to 0 or below, and it keeps
            // that alpha for the next fade-in.
            BattleManager.script.blackBGforAttacks.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            // Hands control back to BattleManager about 0.5 seconds after the backdrop is gone; no
            // other place in this class calls endAction.
            BattleManager.script.endAction();
        }

        IEnumerator executeDamageRoutine() {
            // For random attacks, whose targets can be spread over the board, monsterToFollow is
            // pointed at cameraCenterFollowObject.
            if (randomAttack)
                BattleManager.script.monsterToFollow = BattleManager.script.cameraCenterFollowObject;
            // Example: with damageTime 0 and animationTime 1.2, damage lands 1.2 seconds after
            // attackSprite appears, at the same moment the sprite is hidden.
            if (damageTime == 0) damageTime = animationTime;
            yield return new WaitForSeconds(damageTime);
            executeDamage();
        }

        //executa o dano nos monstros inimigos
        //quando o monstro seleciona onde ele vai bater ele chama esse metodo na hora do ataque
        public void executeDamage() {
            // Targets are chosen at impact time, not when the attack began.
            if (randomAttack) {
                List<GroundGrid> allGridsLeft = new List<GroundGrid>();
                // Copies allGroundGrids so that picks can be removed without changing
                // BattleManager's list; the empty list created on the line above is discarded.
                allGridsLeft = new List<GroundGrid>(BattleManager.script.allGroundGrids);
                List<GroundGrid> gridsInThisAttack = new List<GroundGrid>();
                int quantToTake = attackQuantity;
                int randomGrid = 0;
                // Sampling without replacement: with 9 grids and attackQuantity 3, indices are
                // drawn from 0..8, then 0..7, then 0..6, giving three different grids. A quantity
                // of 0 or less hits nothing.
                while (quantToTake > 0) {
                    // The int overload of Random.Range excludes its upper bound, so the index
                    // stays inside the shrinking pool.
                    randomGrid = Random.Range(0, allGridsLeft.Count);
                    gridsInThisAttack.Add(allGridsLeft[randomGrid]);
                    allGridsLeft.RemoveAt(randomGrid);
                    quantToTake--;
                }
                // Uses the Monster's damage value as it stands at impact.
                damageInGroundGrid(gridsInThisAttack, GetComponent<Monster>().damage, GetComponent<Monster>());
            } else {
                // Fixed-pattern attacks hit the cells returned for the monster's position at
                // impact time.
                damageInGroundGrid(areaAffectedByAttacks(), GetComponent<Monster>().damage, GetComponent<Monster>());
            }
        }

        /// <summary>
        /// Applies one hit to each grid in order, and monsterSource is passed on to makeDamage; a
        /// grid listed twice would be processed twice.
        /// </summary>
        void damageInGroundGrid(List<GroundGrid> gridHit, int dealtDamage, Monster monsterSource) {           
            foreach (GroundGrid grids in gridHit) {
                // Grids whose name contains BASE get no hit effect, but any Monster on them is
                // still healed, slowed or damaged below.
                if (!grids.name.Contains("BASE")) {
                    // Clones the Monster's attackFx under the same parent and moves the clone onto
                    // the grid; this method never destroys the clones.
                    GameObject newFx = Instantiate(GetComponent<Monster>().attackFx.gameObject, GetComponent<Monster>().attackFx.transform.parent);
                    newFx.transform.position = grids.transform.position;
                    newFx.SetActive(true);
                }

                 // Only grids holding an object with a Monster component are affected; other grids
                 // get just the effect.
                 if (grids.whatIsInside != null && grids.whatIsInside.GetComponent<Monster>()) {
                    if (suckHp) {
                        // The drain is based on dealtDamage for each target, not on whatever
                        // makeDamage ends up removing.
                        StartCoroutine(healMonster(dealtDamage));
                    }
                    if (slowMove) {
                        grids.whatIsInside.GetComponent<Monster>().addSlowMove();

                    }
                    // On the heal path makeDamage is never called, so monsterSource has no effect
                    // there.
                    if (healHability) {
                        grids.whatIsInside.GetComponent<Monster>().currentHp += dealtDamage;
                    } else {
                        grids.whatIsInside.GetComponent<Monster>().makeDamage(dealtDamage, monsterSource);
                    }
                }
            }
            
        }
        /// <summary>
        /// Waits 2 seconds so that the heal follows the hit, then heals the attacker's cell through
        /// BattleManager and plays a healing effect at this monster's position.
        /// </summary>
        IEnumerator healMonster(int damage) {
            yield return new WaitForSeconds(2f);
            // Resources.Load fetches the prefab from a Resources folder at
            // Prefabs/itemFX/healingFx on every heal.
            GameObject itemFx = (GameObject)Resources.Load("Prefabs/itemFX/healingFx", typeof(GameObject));
            // Integer division: damage 7 heals 3, and damage 1 heals 0.
            BattleManager.script.healMonster(thisMonsterGroundGrid, damage / 2);
            GameObject clone = Instantiate(itemFx, gameObject.transform.parent.transform);
            clone.transform.position = gameObject.transform.position;
            clone.gameObject.SetActive(true);

        }
       
        /// <summary>
        /// Reports whether an attack over gridHit would reach at least one Monster with isAlly set
        /// that does not also carry an Item; random attacks always count as able.
        /// </summary>
        public bool canCauseDamage(List<GroundGrid> gridHit) {
            if (randomAttack) return true;
            foreach (GroundGrid grids in gridHit) {
                // Returns true at the first matching grid; an empty list or one with no match
                // returns false.
                if (grids.whatIsInside != null && grids.whatIsInside.GetComponent<Monster>() &&
                    grids.whatIsInside.GetComponent<Monster>().isAlly && !grids.whatIsInside.GetComponent<Item>()) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the target cells from Monster.attackPattern relative to the monster's cell, with
        /// +x as front in the case comments. Example: a monster at (2,3) with pattern 1 gets (3,3),
        /// (3,4) and (3,2). An attackPattern outside 0..20 returns an empty list.
        /// </summary>
        public List<GroundGrid> areaAffectedByAttacks() {
            // Random attacks pick their cells in executeDamage, so there is no fixed area to
            // return.
            if (randomAttack) return new List<GroundGrid>();

            List<GroundGrid> tilesInThisAttackPattern = new List<GroundGrid>();
            // Re-read so the pattern is centred on the monster's current cell and not on the one
            // cached at Start.
            thisMonsterGroundGrid = GetComponent<Monster>().monsterGridPosition;
            switch (GetComponent<Monster>().attackPattern) {
                //ataque simples na celula da frente
                case 0:
                    // gridPosition components are cast to int before the offset lookups.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x + 1), (int)thisMonsterGroundGrid.gridPosition.y));
                    break;
                //cruz na frente
                case 1:
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x + 1), (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x + 1), (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x + 1), (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    break;
                //ataque simples na celula da frente e a frente da frente
                case 2:
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x + 1), (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x + 2), (int)thisMonsterGroundGrid.gridPosition.y));
                    break;
                //ataque simples na celula de tras
                case 3:
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x - 1), (int)thisMonsterGroundGrid.gridPosition.y));
                    break;
                //cruz atrás
                case 4:
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x - 1), (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x - 1), (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x - 1), (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    break;
                //ataque simples atrás e atrás de atrás
                case 5:
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x - 1), (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x - 2), (int)thisMonsterGroundGrid.gridPosition.y));
                    break;
                //ataque simples na frente e a frente da frente e novamente a frente da frente
                case 6:
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x + 1), (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x + 2), (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x + 3), (int)thisMonsterGroundGrid.gridPosition.y));
                    break;
                //ataque simples atrás e atrás de atrás e atrás de atrás
                case 7:
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x - 1), (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x - 2), (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)(thisMonsterGroundGrid.gridPosition.x - 3), (int)thisMonsterGroundGrid.gridPosition.y));
                    break;

                case 8:
                    // Three cells of row y-1 at columns x, x-1 and x+1; from (2,3) these are
                    // (2,2), (1,2) and (3,2).
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    break;

                case 9:
                    // Mirror of case 8 on row y+1.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    break;

                case 10:
                    // Rows y-1 and y+1 across columns x-1..x+1, six cells; the monster's own row
                    // is left alone.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    break;

                case 11:
                    // Case 10 plus the two side cells of the monster's own row, which makes all
                    // eight neighbours; the monster's own cell is not included.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    break;

                case 12:
                    // The eight neighbours of case 11 plus the four cells two steps away along
                    // each axis, twelve cells in all.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - 2));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + 2));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    break;

                case 13:
                    // The four orthogonal neighbours only.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    break;

                case 14:
                    // Orthogonal cells at distance 1 and 2, eight cells, with no diagonals.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y - 2));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + 2));
                    break;

                case 15:
                    // Horizontal line at distance 1 and 2 on both sides, skipping the monster's
                    // own cell.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    break;

                case 16:
                    // Only the cells exactly two columns away on each side; the adjacent columns
                    // are skipped.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    break;

                case 17:
                    // Only the cells exactly three columns away on each side.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 3, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 3, (int)thisMonsterGroundGrid.gridPosition.y));
                    break;

                case 18:
                    // The two horizontally adjacent cells.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    break;

                case 19:
                    // Horizontal line at distances 1 to 3 on both sides, six cells.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 1, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 2, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x - 3, (int)thisMonsterGroundGrid.gridPosition.y));
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x + 3, (int)thisMonsterGroundGrid.gridPosition.y));
                    break;

                case 20:
                    // The single cell at y+1 in the same column.
                    tilesInThisAttackPattern.Add(BattleManager.script.GetGroundGrid((int)thisMonsterGroundGrid.gridPosition.x, (int)thisMonsterGroundGrid.gridPosition.y + 1));
                    break;
            }
            // damageInGroundGrid processes the entries in the order they were added above.
            return tilesInThisAttackPattern;
        }       
    }
}
