/*
 * Represents one tile of the battle board: whether something occupies it, which object it holds,
 * its board coordinates and its visual state (colors, arrows, glow). The canSetMonster property
 * turns on placement highlights, and completeSetMonster and clearGroundGrid switch the tile
 * between occupied and empty. selectGroundGrid handles a tap on the tile, routing it to movement,
 * monster placement, tooltips, item use or action-disk selection through BattleManager,
 * MonsterSelection and Roleta.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace LefendOfSevenProject {
    public class GroundGrid : MonoBehaviour {
        /// <summary>
        /// hasSomething and whatIsInside go together: clearGroundGrid resets both, and
        /// selectGroundGrid returns early when hasSomething is false, before it touches
        /// whatIsInside.
        /// </summary>
        public bool hasSomething = false;
        public GameObject whatIsInside;

        [HideInInspector]
        public bool  canMoveToHere;

        bool m_canSetMonster;

        [Header("Objects")]
        public GameObject canAddMonsterArrowObj;
        public GameObject selectionButton;
        public GameObject spriteObj;

        public Vector2 gridPosition = new Vector2();

        public Color availableToSetMonsterColor;

        public Color hasMonsterColor;
        public Color hasNothingColor;

        public GameObject canMoveToArrow;

        public GameObject canTouchGlow;

        /// <summary>
        /// Setting true shows the placement highlights; setting false only stores the flag, so the
        /// callers that clear it also hide the arrow and glow themselves.
        /// </summary>
        public bool canSetMonster {
            get {
                return m_canSetMonster;
            }

            set {
                m_canSetMonster = value;
                if (value) {
                    prepareToSetMonster();
                }
            }
        }

        // Start is called before the first frame update
        void Start() {

        }

        public void prepareToSetMonster() {
            canAddMonsterArrowObj.SetActive(true);
            spriteObj.GetComponent<SpriteRenderer>().color = availableToSetMonsterColor;
            canTouchGlow.SetActive(true);
        }


        /// <summary>
        /// Marks the tile occupied and removes the highlights; afterwards the tile keeps the
        /// placement color.
        /// </summary>
        public void completeSetMonster() {
            canAddMonsterArrowObj.SetActive(false);
            this.canSetMonster = false;
            hasSomething = true;
            canTouchGlow.SetActive(false);
            setGridColor(availableToSetMonsterColor);
        }

        // Update is called once per frame
        void Update() {

        }

        /// <summary>
        /// reset wins over isAlly because it is applied last, so (true, true) ends with the empty
        /// color.
        /// </summary>
        public void setGridColor(bool isAlly, bool reset) {
            if (isAlly) {
                spriteObj.GetComponent<SpriteRenderer>().color = availableToSetMonsterColor; ;
            }else {
                spriteObj.GetComponent<SpriteRenderer>().color = hasMonsterColor;
            }

            if(reset) {
                spriteObj.GetComponent<SpriteRenderer>().color = hasNothingColor; ;
            }
        }

        public void setGridColor(Color cor) {
            spriteObj.GetComponent<SpriteRenderer>().color = cor;
        }

        public void clearGroundGrid() {
            setGridColor(hasNothingColor);
            this.hasSomething = false;
            this.whatIsInside = null;
            canAddMonsterArrowObj.SetActive(false);
            canTouchGlow.SetActive(false);
            canSetMonster = false;
        }

        /// <summary>
        /// The checks run in priority order, and each early return stops the rest. A move arrow
        /// moves the last selected monster here, a placement tile opens the selection screen, and
        /// enemy turns and empty tiles are ignored; after that the content decides. An Item is
        /// used, while a Monster shows the battle tooltip during battle or the info panel before
        /// it.
        /// </summary>
        public void selectGroundGrid() {
            iTween.ScaleFrom(this.spriteObj, new UnityEngine.Vector3(1.025f, 1.025f, 0), 0.5f);

            BattleManager.script.LastGroundGridSelected = this;
            if (this.canMoveToArrow.activeSelf) {
                BattleManager.script.LastMonsterSelected.GetComponent<Move>().moveTo(this);
                MusicManager.script.playSetMonsterSound();
                BattleManager.script.clearAllEmptyGroundGrids(BattleManager.script.allGroundGrids);
                return;
            }


            if (canSetMonster) {
                callSetMonsterScreen();

                return;
            }
           

            if (BattleManager.script.enemyTurn) {
                return;
            }

            if (!hasSomething) {
                return;
            }


            if(this.hasSomething && this.whatIsInside.GetComponent<Monster>() && !this.whatIsInside.GetComponent<Item>() && BattleManager.script.battleStarted) {
                BattleManager.script.updateToolTip(this.whatIsInside.GetComponent<Monster>());
            }
            if (this.hasSomething && this.whatIsInside.GetComponent<Monster>() && !this.whatIsInside.GetComponent<Item>() && !BattleManager.script.battleStarted && !BattleManager.script.battleStarted) {
                MonsterSelection.script.ShowMonsterInfo(this.whatIsInside.GetComponent<Monster>());
            }

            if(this.hasSomething && this.whatIsInside.GetComponent<Item>()) {
                this.whatIsInside.GetComponent<Item>().useItem();
                return;
            }



            if (!BattleManager.script.battleStarted) {
                return;
            }

            // Opening the action disks needs an ally and at least one action left;
            // callMonsterRoulete spends that action.
            if (BattleManager.script.actions > 0 && this.whatIsInside.GetComponent<Monster>() && this.whatIsInside.GetComponent<Monster>().isAlly) {
                callMonsterRoulete();
                BattleManager.script.cancelRouletesButton.SetActive(true);
                MusicManager.script.playSetMonsterSound();
                foreach (GroundGrid grid in BattleManager.script.allGroundGrids) {
                    grid.canTouchGlow.SetActive(false);
                }
                
                return;
            }
        }

        /// <summary>
        /// Lowers the action count and stores the tile's monster as LastMonsterSelected before
        /// showing disks. It then either reactivates the saved Roleta set or asks BattleManager to
        /// pick new ones.
        /// </summary>
        public void callMonsterRoulete() {
            TextToolTip.script.callTextToolTip("Tap to select an Action Disk:");
            BattleManager.script.actions -= 1;
            BattleManager.script.LastMonsterSelected = this.whatIsInside.GetComponent<Monster>();
            if (BattleManager.script.roletasSaved) {
                Debug.Log("show saved roletes");
                Debug.Log(Roleta.roletasAtuais[0].name);
                Debug.Log(Roleta.roletasAtuais[1].name);
                Debug.Log(Roleta.roletasAtuais[2].name);

                foreach (Roleta roleta in Roleta.roletasAtuais) {
                    roleta.gameObject.SetActive(true);
                    Debug.Log("2");
                }
            } else {

                BattleManager.script.showRouleteToChoose(this.whatIsInside.GetComponent<Monster>());

                Debug.Log("1");
            }

        }

        public void callSetMonsterScreen() {
            MonsterSelection.script.openMonsterSelectionScreen();
        }

        /// <summary>
        /// Looks up its own tile again through BattleManager by its coordinates, stores it as the
        /// monster's grid position, then marks the tile occupied.
        /// </summary>
        public void putMonsterInside(Monster monsterInside) {
            monsterInside.GetComponent<Monster>().monsterGridPosition = BattleManager.script.GetGroundGrid((int)this.gridPosition.x, (int)this.gridPosition.y);
            completeSetMonster();
        }
    }
}
