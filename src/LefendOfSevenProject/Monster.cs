/*
 * Controls one unit on the battle grid: its level-scaled HP, damage and movement, enemy turns,
 * taking damage, dying and levelling up. initiateStats derives stats from the inspector base
 * values and level, while the attack pattern comes from BattleManager by monsterID and level. A
 * hit runs a coroutine that drains HP one point per tick. At zero HP the unit levels up its
 * attacker, frees its grid cell, drops a crystal item through MainManager and hides itself, and
 * BattleManager's gameOver is called if no entry in monsterOnPlay is still alive. Loot items
 * created by MainManager also carry this component, which is why several steps skip the HP text
 * when an Item is present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject
{//monster controller

    public class Monster : MonoBehaviour
    {
        [Header("Monster Stats")]
        //extras
        public int monsterPrice;

        public bool unique;
        public int monsterID;
        /// <summary>
        /// makeDamage ignores a hit when neither the target nor the source has this set; loot
        /// created by MainManager gets it set to true.
        /// </summary>
        public bool isAlly;//not counting

        public string monsterName;
        public int level;
        /// <summary>
        /// Both levelUp paths stop incrementing once level equals this.
        /// </summary>
        public int maxLevel;
        /// <summary>
        /// HP at level 1; each level above that adds hpIncreasePerLevel.
        /// </summary>
        public int startingHp;
        public int hpIncreasePerLevel;
        public int damage;
        /// <summary>
        /// Overwritten in Awake with the inspector damage, so it is the level-1 base from which
        /// damage is recomputed.
        /// </summary>
        public int startDamage;
        public int damagePerLevel;
        private int m_currentHp;
        public int startingMove;
        private int m_currentMove;
        public rarity monsterRarity;

        /// <summary>
        /// Filled by updateAttackPattern from BattleManager and passed on to MonsterSelection in
        /// updateStats.
        /// </summary>
        [HideInInspector]
        public int attackPattern;
        [HideInInspector]
        public Vector3 attackPatterEvolution;

        /// <summary>
        /// Read by checkIfThereIsPlayerAlive; set in monsterKilled and not cleared anywhere in this
        /// class.
        /// </summary>
        public bool isDead;
        public int soulCristalToDrop;
        public int levelUpCost;
        /// <summary>
        /// When set, makeDamage returns before any effect.
        /// </summary>
        public bool isInvencible;

        //pointers
        public GroundGrid monsterGridPosition;

        [HideInInspector]
        public bool onPlay;//if this monster is on field, to prevent selecting actions and use abilities

        [Header("FX GameObjects")]
        public GameObject attackFx;//tween object, to quickly show if monster will attack

        [Header("GameObjects")]
        public Text hpAtualText;
        public GameObject idleSprite, walkingRightSprite, walkingLeftSprite, walkingTopSprite, walkingBotSprite, attackSprite;

        [HideInInspector]
        Attack thisAttackScript;

        public GameObject CanvasHp;

        [Header("Stats")]
        public GameObject slowMove;
        /// <summary>
        /// Guards the single slow marker: addSlowMove instantiates only while this is false, and
        /// removeSlowMove destroys only while it is true.
        /// </summary>
        public bool hasSlowMove;

        //getters

        public int currentHp
        {
            get
            {   //return method
                return m_currentHp;
            }

            // Every write refreshes the text (except on items) and makes the HP panel visible.
            // hpAtualText is dereferenced even on items, so it has to be assigned there as well.
            set
            {   //set method
                m_currentHp = value;
                if (!GetComponent<Item>())
                {
                    hpAtualText.text = currentHp.ToString();
                }
                //keep hpstatus active
                hpAtualText.gameObject.transform.parent.gameObject.SetActive(true);

                //reset coroutine to hide hp
                StopCoroutine(hideHpText());

            }//setter
        }

        //getters

        public int currentMove
        {
            get
            {   //return method
                return m_currentMove;
            }

            set
            {   //set method
                m_currentMove = value;
            }//setter
        }



        void Awake()
        {
            // Awake runs before Start, so initiateStats scales from the inspector damage and not
            // from an already-scaled value.
            startDamage = damage;
        }
        // Use this for initialization
        void Start()
        {
            // Stats are computed first, then the Attack component is cached for
            // enemyActionRoutine.
            initiateStats();
            thisAttackScript = GetComponent<Attack>();

            if(CanvasHp != null)
            {
                // Each Start shifts the HP canvas 0.9 units to the right of where it was placed.
                CanvasHp.transform.position += new Vector3(0.9f, 0, 0);
            }

        }

        // Update is called once per frame
        void Update()
        {

        }

        //initiate monster stats
        public void initiateStats()
        {
            // With startingHp 10, hpIncreasePerLevel 3 and level 4, this gives 10 + 3*3 = 19 HP;
            // startDamage 5 with damagePerLevel 2 gives damage 5 + 2*3 = 11. Level 1 yields the
            // base values.
            currentHp = startingHp + ((level - 1) * hpIncreasePerLevel);
            // Movement resets to the base, dropping any slow reduction.
            currentMove = startingMove;

            damage = startDamage + (damagePerLevel * (level - 1));

            if (!GetComponent<Item>())
            {
                hpAtualText.text = currentHp.ToString();
            }

            updateAttackPattern();
        }

        //update stats
        public void updateStats()
        {
            // Unlike initiateStats, HP is left as it is; only the text, damage and attack pattern
            // are recomputed.
            hpAtualText.text = currentHp.ToString();
            damage = startDamage + (damagePerLevel * (level - 1));
            updateAttackPattern();

            //update attackPatter shown in Monster Selection
            MonsterSelection.script.updateAttackPatter(attackPattern);
        }



        //check for the atual level attack pattern, while decoding from the matrix split it
        public void updateAttackPattern()
        {
            // Needs BattleManager.script to be present whenever stats are initialised or updated.
            attackPattern = BattleManager.script.getAtualAttackPattern(monsterID, level);
        }

        //allow a monster to select range grid
        public void makeEnemyAction()
        {
            //checks what it can do
            StartCoroutine(enemyActionRoutine());
        }

        //this will check for monsters around and if there isnt any allies, so move to the nearest one
        IEnumerator enemyActionRoutine()
        {
            // After half a second the unit becomes BattleManager's monsterToFollow. It attacks if
            // the Attack component finds a damageable target in its area; otherwise
            // Move.enemyWalking takes over.
            yield return new WaitForSeconds(0.5f);
            bool hasTarget = false;
            BattleManager.script.monsterToFollow = this.gameObject;
            if (GetComponent<Attack>().canCauseDamage(GetComponent<Attack>().areaAffectedByAttacks()))
            {
                hasTarget = true;
                Debug.Log("hasTargetToAttack");
            }

            if (hasTarget == true)
            {
                thisAttackScript.UseAttackAbility();
            }
            else
            {
                GetComponent<Move>().enemyWalking();
            }

        }

        IEnumerator hideHpText()
        {
            yield return new WaitForSeconds(3);
            hpAtualText.gameObject.transform.parent.gameObject.SetActive(false);
        }


        //deactivate all sprite to avoid overlap
        public void deactivateAllSprites()
        {
            idleSprite.SetActive(false);
            walkingLeftSprite.SetActive(false);
            walkingRightSprite.SetActive(false);
            walkingTopSprite.SetActive(false);
            attackSprite.SetActive(false);
            walkingBotSprite.SetActive(false);
        }

        //get damage
        public void makeDamage(int damage, Monster monsterSource)
        {
            //invencibility

            if (isInvencible)
                return;

            //cant get hit by another plant, just monsters

            if (!monsterSource.isAlly && !isAlly)
                return;


            // Reached only when the target is not invincible and at least one of the two units is
            // an ally; two non-allies never hurt each other.
            StartCoroutine(damageRoutine(damage, monsterSource));


        }


        //add slow move
        public void addSlowMove()
        {
            if (!hasSlowMove)
            {
                // The marker is a child of this unit, so it moves with it.
                slowMove = Instantiate<GameObject>(BattleManager.script.slowMove, gameObject.transform);
            }

            hasSlowMove = true;

            //apply effect
            if(currentMove > 0)
            {
                TextToolTip.script.callTextToolTip("Monster movement was decreased!");
                // Each call takes one point, down to 0: with startingMove 3, two calls leave 1,
                // and the fourth call changes nothing.
                currentMove -= 1;
            }
            
        }

        public void removeSlowMove()
        {
            if (hasSlowMove)
            {
                Destroy(slowMove.gameObject);
                hasSlowMove = false;

                // Removal restores the full base move, not just the points taken.
                currentMove = startingMove;
            }
        }

        IEnumerator damageRoutine(int m_damage, Monster monsterSource)
        {
            int i = m_damage;
            // The number shown is the full hit as a negative value, even when less HP remains.
            BattleManager.script.looseHeartAnim(gameObject.transform.position);
            BattleManager.script.CallDamageOutput(-m_damage, gameObject.transform.position);

            //sound
            MusicManager.script.playDamageSound();

            //visualFx
            StartCoroutine(damageTickFx());

            // Drains one HP per tick and stops at 0, so HP never goes negative: 5 HP hit for 8
            // takes 5 ticks and ends at 0. WaitForSeconds resumes no sooner than the next frame,
            // so large hits take about one frame per point.
            while (i > 0 && currentHp > 0)
            {
                currentHp--;
                i--;
                yield return new WaitForSeconds(0.001f);
            }



            yield return new WaitForSeconds(0.1f);

            // Death is checked after the drain and a short pause, and monsterKilled runs half a
            // second later.
            if(currentHp <= 0)
            {
                yield return new WaitForSeconds(0.5f);
                //if its dead its time to call reward and deactivate it
                monsterKilled(monsterSource);
            }

            StopCoroutine(hideHpText());
        }

        //takingdamagefx
        IEnumerator damageTickFx()
        {
            Material spriteMat = idleSprite.GetComponent<SpriteRenderer>().material;
            idleSprite.GetComponent<SpriteRenderer>().material = BattleManager.script.brancoMat;

            // Ten ticks of 0.05 s make 0.5 s in total. After the decrement the counter runs 9..0,
            // so odd values give white and even values give red, five of each, ending on red
            // before the reset below.
            int iterations = 10;

            while(iterations > 0)
            {
                iterations--;

                if(iterations % 2 == 0)
                {
                    idleSprite.GetComponent<SpriteRenderer>().color = Color.red;
                }
                else
                {
                    idleSprite.GetComponent<SpriteRenderer>().color = Color.white;
                }

                yield return new WaitForSeconds(0.05f);

            }

            // The saved material is put back and the tint reset to white.
            idleSprite.GetComponent<SpriteRenderer>().material = spriteMat;
            idleSprite.GetComponent<SpriteRenderer>().color = Color.white;
        }

        //addloot for killing it
        public void monsterKilled(Monster damageSource)
        {
            // The killer gains a level through the coroutine version, which does not call
            // BattleManager.endAction.
            damageSource.levelUp(true);

            //empty up the grid
            monsterGridPosition.whatIsInside = null;
            MusicManager.script.playDeathSound();

            monsterGridPosition.hasSomething = false;
            // The cell is cleared and recoloured before the loot below occupies it.
            monsterGridPosition.setGridColor(monsterGridPosition.hasNothingColor);




            isDead = true;

            //instantiate a death anim
            GameObject clone = Instantiate<GameObject>(BattleManager.script.deathAnim, gameObject.transform.parent.transform);
            clone.transform.position = gameObject.transform.position;
            clone.SetActive(true);

            //deactivate all sprites
            deactivateAllSprites();

            //give loot
            MainManager.script.createLootInGround(BattleManager.script.itemList[2].GetComponent<Item>(), monsterGridPosition, soulCristalToDrop);
            // The drop above is BattleManager.itemList[2] carrying soulCristalToDrop crystals on
            // the freed cell. The HP canvas is then hidden, and the unit is moved off-grid to
            // (100, 100, 100) before being deactivated.
            CanvasHp.SetActive(false);

            //move to hide it
            gameObject.transform.position = new Vector3(100, 100, 100);

            Debug.Log("monster died");

            bool verification = false;
            //check if every monster is dead
            foreach (Monster m in BattleManager.script.monsterOnPlay)
            {
                Debug.Log(m.gameObject.name + " monster is alive? " + m.isDead);
                if (m.isDead == false)
                {
                    //if theres at least one monster alive, return
                    verification = false;
                    continue;
                }

                verification = true;

            }

            // If no entry in monsterOnPlay is still alive, the battle ends through
            // BattleManager.gameOver.
            if(checkIfThereIsPlayerAlive() == false)
            {
                BattleManager.script.gameOver();
            }

            // Deactivation comes last; the level-up coroutine was started on the killer, so it
            // keeps running on that object.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns true at the first living entry; an empty list returns false.
        /// </summary>
        public bool checkIfThereIsPlayerAlive()
        {
            foreach (Monster m in BattleManager.script.monsterOnPlay)
            {
                if (m.isDead == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Below maxLevel this increments level, spawns the level-up animation at the unit, adds
        /// one level's HP and recomputes stats; at max it only shows a tooltip. In both cases
        /// BattleManager.endAction follows two seconds later.
        /// </summary>
        public void levelUp()
        {
            if (level < maxLevel)
            {
                level++;
                GameObject clone = Instantiate<GameObject>(BattleManager.script.levelUpAnim, BattleManager.script.levelUpAnim.transform.parent.transform);
                clone.transform.position = gameObject.transform.position;
                clone.SetActive(true);
                // HP grows by the increment on top of the current value, so damage taken before
                // the level-up stays taken.
                currentHp += hpIncreasePerLevel;

                //update attack pattern
               updateAttackPattern();

                //sound
                MusicManager.script.playLevelUpSound();
                BattleManager.script.updateToolTip(this);

                //remove cant interact sign from canvas to allow instantiate again
                BattleManager.script.cantInteractCanvas.gameObject.SetActive(false);

                //update monster stats
                    updateStats();
                BattleManager.script.updateToolTip(this);
                
            }
            else
            {
                TextToolTip.script.callTextToolTip("Monster reached Max Level!");
            }

            StartCoroutine(levelEndActionRoutine());
        }


        IEnumerator jumpRoutine()
        {
            // Each call tweens the idle sprite from one unit above its position back down over 1.3
            // s; the second call starts half a second after the first.
            iTween.MoveFrom(idleSprite, iTween.Hash("x", idleSprite.transform.position.x, "y", idleSprite.transform.position.y + 1, "time", 1.3f, "easeType", "easeOutCirc"));
            yield return new WaitForSeconds(0.5f);
            iTween.MoveFrom(idleSprite, iTween.Hash("x", idleSprite.transform.position.x, "y", idleSprite.transform.position.y + 1, "time", 1.3f, "easeType", "easeOutCirc"));
            yield return new WaitForSeconds(0.5f);
        }

        IEnumerator levelEndActionRoutine()
        {
            yield return new WaitForSeconds(2f);
            BattleManager.script.endAction();
        }


        //overload method if intended to check if monster died
        public void levelUp(bool dontEndAction)
        {
            // Called when a kill levels up the attacker; the routine below never calls
            // BattleManager.endAction.
            StartCoroutine(levelUpRoutine(dontEndAction));
        }

        IEnumerator levelUpRoutine(bool endAction)
        {
            if (level < maxLevel)
            {
                // Shows the tooltip animation and waits half a second before the stats change.
                BattleManager.script.levelUpToolTipAnim.SetActive(true);
                BattleManager.script.updateToolTip(this);
                yield return new WaitForSeconds(0.5f);




                level++;
                GameObject clone = Instantiate<GameObject>(BattleManager.script.levelUpAnim, BattleManager.script.levelUpAnim.transform.parent.transform);
                clone.transform.position = gameObject.transform.position;
                clone.SetActive(true);
                currentHp += hpIncreasePerLevel;

                //update attack pattern
                updateAttackPattern();

                //remove cant interact sign from canvas to allow instantiate again
                BattleManager.script.cantInteractCanvas.gameObject.SetActive(false);

                //update monster stats
                updateStats();

                // Fires the levelUpAnim trigger on the Animator of the tooltip object's parent.
                BattleManager.script.levelUpToolTipAnim.transform.parent.GetComponent<Animator>().SetTrigger("levelUpAnim");

                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Static table of sixteen Vector3 entries; the inline numbers mark the running count at
        /// 10, 13 and 16.
        /// </summary>
        public static Vector3[] patterAttackList = {
        new Vector3(0, 2, 6),
        new Vector3(3, 5, 7),
        new Vector3(18, 13, 11),
        new Vector3(18, 15, 19),
        new Vector3(0, 1, 11),
        new Vector3(13, 14, 12),
        new Vector3(9, 10, 11),
        new Vector3(13, 13, 14),
        new Vector3(13, 11, 11),
        new Vector3(13, 13, 11),
        //10
        new Vector3(18, 18, 18),
        new Vector3(18, 18, 18),
        new Vector3(0, 1, 1),
        //13
        new Vector3(20, 20, 9),
        new Vector3(8, 8, 10),
        new Vector3(0, 0, 0),
        //16
    };



    }
}
