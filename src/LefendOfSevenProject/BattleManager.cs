/*
 * Runs a grid-based turn battle. Awake builds the ground grid, loads the wheel and item prefabs,
 * schedules the stage's enemies and starts a check every second for a cleared stage. Play then
 * alternates between ally turns, which spend `actions`, and enemy turns, which spend
 * `enemyActions`, and endAction decides after every move which side continues. Wheels are spawned
 * three at a time and stopped through a cloned button. Stage clear and game over each write a
 * PlayerPrefs flag and reload "stage1", and checkForStagePrize reads those flags back in the next
 * scene's Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject
{

     public class BattleManager : MonoBehaviour
     {

          /// <summary>
          /// When turnOff is set, Awake skips all setup, so this instance neither becomes `script`
          /// nor builds the grid.
          /// </summary>
          [Header("On/Off")]
          public bool turnOff;
          //Action Numbers and Points
          [Header("Battle Settings")]
          public int ActionsPerTurn;
          /// <summary>
          /// Number of moves in each enemy turn, copied into enemyActions by startBattleRoutine.
          /// </summary>
          public int enemyActionsPerTurn;
          /// <summary>
          /// Seconds StartBattle waits, plus a fixed 0.6, before it unblocks input.
          /// </summary>
          public float introTime;
          /// <summary>
          /// Backing store for actions, so the property setter can run UI updates on every write.
          /// </summary>
          private int m_actions;
          /// <summary>
          /// Every write, including `actions++` and resets to zero, punches actionUIDisplay and
          /// rewrites actionText; for example, 2 with ActionsPerTurn 3 shows "2/3".
          /// </summary>
          public int actions
          {
               get { return m_actions; }
               set
               {
                    iTween.PunchScale(actionUIDisplay, new Vector3(0.3f, 0.3f, 0.3f), 0.5f);
                    m_actions = value;
                    actionText.text = value.ToString() + "/" + ActionsPerTurn;
               }
          }
          private float m_roletaSpeed;
          /// <summary>
          /// The setter mirrors the value into the text with an "rpm" suffix and into the slider,
          /// which clamps to its own range; 1.5 shows "1.5rpm".
          /// </summary>
          public float roletaSpeed
          {
               get { return m_roletaSpeed; }
               set
               {
                    m_roletaSpeed = value;
                    RoletaSpeedText.text = value.ToString() + "rpm";
                    roletaSpeedBar.value = roletaSpeed;
               }
          }

          [HideInInspector]
          public List<GameObject> roletasToTry = new List<GameObject>();
          /// <summary>
          /// Assigned to roletaSpeed in Start for every stage except stage0.
          /// </summary>
          public float startSpeed;
          public bool battleStarted;
          /// <summary>
          /// Set by stageClear so that the polling checkEndStage starts the clear sequence only
          /// once.
          /// </summary>
          public bool stageCleared;
          public bool canSetMonsters;
          public bool roletasSaved;
          //ESCOPO DO MAPA          
          [Header("Map Construction")]
          public bool hasGrid;                                                    //verifica se no inicio da fase o mapa da grid deve ser criado (caso true)   
          /// <summary>
          /// Indexed [x, y] with x below quantidadeHorz and y below quantVer; createGrid fills it.
          /// </summary>
          public GameObject[,] groundGridList;                                   //verifica a posição de cada objetos do chão (null caso for "apenas chão")    
          /// <summary>
          /// Receives the same GroundGrid entries as allGroundGrids in createGrid; cancelRoletes
          /// and startBattle clear through this list, endAction through allGroundGrids.
          /// </summary>
          public List<GroundGrid> m_groundGridList;
          public GameObject groundObject;                                         //prefab do chao (ground)                                                
          public int quantidadeHorz;                                              //Quantidade de grids de chão na horizontal                                
          public int quantVer;                                                    //Quantidade de grids de chão na vertical                                  

          /// <summary>
          /// Shared instance that other scripts call; Awake assigns it only when turnOff is false.
          /// </summary>
          public static BattleManager script;
          [Header("Battle UI")]
          //UI OBJECTS
          public GameObject CanvasBattleUI;
          public GameObject startBattleButton;
          public Text startBattleMonsterNumberText;
          public GameObject cantInteractCanvas;
          private bool canSetEnemies;
          public GameObject entryDisplay;
          public GameObject actionUIDisplay;
          public GameObject bigRoletaPosition;
          [Header("GameObjects")]
          public List<GameObject> roletaPositionList = new List<GameObject>();
          public Text actionText;
          public GameObject roletaSpeedUI;
          public Text RoletaSpeedText;
          public GameObject stopRoletaButton;                                     //botao para parar de girar a roleta presente na battle                   
          public Slider roletaSpeedBar;                                           //barra do brilho da roleta (UI da roleta                                  
          public GameObject blackBGforAttacks;
          [HideInInspector]
          public GameObject stopRoletaButtonClone;                                //clone do botao para ser instanciado e deletado de acordo com a necessidade   
          public GameObject yourTurnBanner;                                       //banner mostrando de quem é o turno                                       
          public GameObject enemyTurnBanner;
          public GameObject resetMapButton;
          public GameObject levelUpAnim;
          public GameObject deathAnim;
          /// <summary>
          /// The camera follow target after each action; when it is unassigned, delayAfterAction
          /// creates an empty GameObject instead.
          /// </summary>
          public GameObject nullMonster;
          public GameObject levelUpToolTipAnim;
          public GameObject stageClearAnim;
          public GameObject gameOverAnim;
          public GameObject cameraCenterFollowObject;
          public GameObject soulCristalGetEffect;
          public GameObject levelPenaltyObject;
          [HideInInspector]
          public Monster LastMonsterSelected;
          [HideInInspector]
          public GroundGrid LastGroundGridSelected;
          [HideInInspector]
          public GameObject confirmRoleteFx;
          /// <summary>
          /// Reset by delayAfterAction and cancelRoletes, and set to null by resetCameraMap.
          /// </summary>
          [HideInInspector]
          public GameObject monsterToFollow;
          public GameObject cancelRouletesButton;
          public GameObject healingOutPut;
          public Material brancoMat;
          public Text actionRestoreText;
          public GameObject selectionScreen;
          public GameObject loseHeartAnimParticle;
         
          [Header("ToolTip Objects")]
          public Canvas canvasToolTip;
          public Text currentHp;
          public Text currentDamage;
          public Text currentMove;
          public Text currentLevel;
          public Text currentName;
          public GameObject allyToolTip;
          public GameObject enemyToolTip;
          public GameObject ToolTipSprite;
          public GameObject attackPatternParent;
          public GameObject damageOutputPrefab;

          [Header("Monsters start Positions")]
          public List<Vector2> MonsterSetPositions = new List<Vector2>();

          //NÚMERO DE AÇÕES 
          [Header("Battle Controls")]
          public bool enemyTurn;
          /// <summary>
          /// Enemy moves left in the current enemy turn; it is decremented before each move is
          /// issued.
          /// </summary>
          public int enemyActions;

          [Header("StatsIcons")]
          public GameObject slowMove;

          //LISTAS IMPORTANTES
          [HideInInspector]
          public List<Roleta> roletasSalvas = new List<Roleta>();
          [Header("Item List")]
          public List<GameObject> itemList = new List<GameObject>();
          [HideInInspector]
          public List<GroundGrid> allGroundGrids = new List<GroundGrid>();
          [HideInInspector]
          public List<Monster> monsterOnPlay = new List<Monster>();
          [HideInInspector]
          public List<Monster> enemyMonstersOnPlay = new List<Monster>();
          [HideInInspector]
          public Roleta roletaAtual;

          /// <summary>
          /// `script` is assigned first so that later calls here and in other scripts reach this
          /// instance; the grid is built before setEnemiesOnGround places enemies two seconds
          /// later.
          /// </summary>
          private void Awake()
          {
               if (!turnOff)
               {
                    script = this;
                    firstPreparations();
                    StartCoroutine(setEnemiesOnGround());
                    loadRoletas();
                    loadItems();
                    StartCoroutine(CheckEndStageRoutine());
                    stageCleared = false;
                    monsterToFollow = cameraCenterFollowObject;
               }
          }


          void Start()
          {
               // stage0 skips the delayed start-button flow and the initial wheel speed, while
               // checkForStagePrize runs in every stage.
               if (MainManager.script.stageAtual != stageNameAtual.stage0)
               {
                    StartCoroutine(StartBattle());
                    roletaSpeed = startSpeed;
               }
               confirmRoleteFx = (GameObject)Resources.Load("Prefabs/Particles/confirmRoleteFx", typeof(GameObject));
               checkForStagePrize();
          }

          /// <summary>
          /// Acts only when the grid holds a Monster. It adds quant to currentHp with no upper cap
          /// here, then clones the healingOutPut template under the template's parent at the grid
          /// and shows quant as its number.
          /// </summary>
          public void healMonster(GroundGrid gridPosition, int quant)
          {
               if (gridPosition.hasSomething)
               {
                    if (gridPosition.whatIsInside.GetComponent<Monster>())
                    {
                         gridPosition.whatIsInside.GetComponent<Monster>().currentHp += quant;
                         GameObject dmgOuput = (GameObject)Instantiate(healingOutPut, healingOutPut.transform.parent.transform);
                         dmgOuput.transform.position = gridPosition.transform.position;
                         dmgOuput.GetComponent<DamageOutput>().damage = quant;
                         dmgOuput.SetActive(true);
                    }
               }
          }

          /// <summary>
          /// Reads the flags that stageClear and GameOverRoutine wrote before the scene reload.
          /// Each flag is reset to 0 before its effect runs, so one write gives one effect; a clear
          /// flag of 1 grants 20 soul crystals and a player level-up in the next scene's Start.
          /// </summary>
          public void checkForStagePrize()
          {
               if (PlayerPrefs.GetInt("canGetStageClearPrize") == 1)
               {
                    PlayerPrefs.SetInt("canGetStageClearPrize", 0);
                    SoulCristalDisplay.script.addSoulCristals(20);
                    MainManager.script.PlayerLevelUp();
               }
               if (PlayerPrefs.GetInt("gameOverPenalty") == 1)
               {
                    PlayerPrefs.SetInt("gameOverPenalty", 0);
                    MainManager.script.LevelPenalty();
               }
          }

          /// <summary>
          /// Zeroing actions and battleStarted stops further player moves. The prize flag is
          /// written at once, although the scene reloads only after stageClearRoutine's nine
          /// seconds.
          /// </summary>
          public void stageClear()
          {
               actions = 0;
               battleStarted = false;
               stageCleared = true;
               StartCoroutine(stageClearRoutine());
               PlayerPrefs.SetInt("canGetStageClearPrize", 1);
          }

          /// <summary>
          /// Runs for the lifetime of this object, checking once per second.
          /// </summary>
          IEnumerator CheckEndStageRoutine()
          {
               while (true)
               {
                    checkEndStage();
                    yield return new WaitForSeconds(1);
               }
          }

          /// <summary>
          /// Waits 5 seconds, shows the clear animation, then waits 4 more. An ad plays on player
          /// levels that divide by 3 (level 6 plays one, level 7 does not), and stage1 loads in the
          /// same frame.
          /// </summary>
          IEnumerator stageClearRoutine()
          {
               yield return new WaitForSeconds(5);
               MusicManager.script.playCompleteStage();
               stageClearAnim.SetActive(true);
               yield return new WaitForSeconds(4);
               if (MainManager.script.playerLevel % 3 == 0)
               {
                    videoAdScript.script.playAd();
               }
               LoadingScreen.script.loadScene("stage1");
          }

          /// <summary>
          /// The local stageCleared shadows the field. The loop returns false at the first living
          /// enemy, so the result is true only when every listed enemy is dead and the field is
          /// still false. An empty list leaves the local false, so nothing happens. With two dead
          /// enemies the first poll calls stageClear and returns true, and later polls return false
          /// because the field is now set.
          /// </summary>
          public bool checkEndStage()
          {
               bool stageCleared = false;
               foreach (Monster enemy in enemyMonstersOnPlay)
               {
                    if (!enemy.isDead)
                    {
                         stageCleared = false;
                         return false;
                    }
                    else
                    {
                         stageCleared = true;
                    }
               }
               if (stageCleared && !this.stageCleared)
               {
                    stageClear();
                    return true;
               }
               return false;
          }

          /// <summary>
          /// cantInteractCanvas blocks input for the rest of the scene, and the penalty flag is
          /// written only at the end of GameOverRoutine.
          /// </summary>
          public void gameOver()
          {
               actions = 0;
               battleStarted = false;
               cantInteractCanvas.SetActive(true);
               StartCoroutine(GameOverRoutine());
          }

          IEnumerator GameOverRoutine()
          {
               yield return new WaitForSeconds(5);
               MusicManager.script.playGameOver();
               gameOverAnim.SetActive(true);
               yield return new WaitForSeconds(4);

               // The flag is written before loadScene so that checkForStagePrize applies
               // LevelPenalty in the reloaded scene.
               PlayerPrefs.SetInt("gameOverPenalty", 1);
               LoadingScreen.script.loadScene("stage1");
          }

          public void loadRoletas()
          {
               roletasToTry.Add((GameObject)Resources.Load("Prefabs/Roletas/Roleta (0)", typeof(GameObject)));
          }


          /// <summary>
          /// The integer Random.Range excludes its upper bound, so each index from 0 to Count-1 is
          /// equally likely. This reads the shared instance's list, which must not be empty;
          /// loadItems adds seven entries in Awake.
          /// </summary>
          public GameObject GetRandomItem()
          {
               GameObject randomItem = script.itemList[UnityEngine.Random.Range(0, script.itemList.Count)];
               return randomItem;
          }

          /// <summary>
          /// Appends to the inspector list, so any entries set there stay in front of these seven.
          /// It also overwrites soulCristalGetEffect.
          /// </summary>
          public void loadItems()
          {
               itemList.Add((GameObject)Resources.Load("Prefabs/Itens/healingPotion", typeof(GameObject)));
               itemList.Add((GameObject)Resources.Load("Prefabs/Itens/HillEagleEgg", typeof(GameObject)));
               itemList.Add((GameObject)Resources.Load("Prefabs/Itens/soulCristal", typeof(GameObject)));
               itemList.Add((GameObject)Resources.Load("Prefabs/Itens/Cheese", typeof(GameObject)));
               itemList.Add((GameObject)Resources.Load("Prefabs/Itens/batFang", typeof(GameObject)));
               itemList.Add((GameObject)Resources.Load("Prefabs/Itens/Scarab", typeof(GameObject)));
               itemList.Add((GameObject)Resources.Load("Prefabs/Itens/RedFruit", typeof(GameObject)));
               soulCristalGetEffect = (GameObject)Resources.Load("Prefabs/ItemFX/soulCristalIncreaseEffect", typeof(GameObject));
          }


          /// <summary>
          /// Hides the tooltip and clones the template banner under the template's parent. The ally
          /// banner also lights the ally glow, and turnBannerRoutine destroys the clone 4.2 seconds
          /// later.
          /// </summary>
          public void showTurnBanner(bool isYourTurn)
          {
               GameObject banner;
               hideToolTip();
               if (isYourTurn)
               {
                    banner = (GameObject)Instantiate(yourTurnBanner, yourTurnBanner.transform.parent.transform);
                    showGlowToMakeAction();
               }
               else
               {
                    banner = (GameObject)Instantiate(enemyTurnBanner, enemyTurnBanner.transform.parent.transform);
               }
               banner.gameObject.SetActive(true);
               StartCoroutine(turnBannerRoutine(banner));
          }

          /// <summary>
          /// Lights canTouchGlow only on occupied grids whose occupant is an ally Monster.
          /// </summary>
          public void showGlowToMakeAction()
          {
               foreach (GroundGrid grid in allGroundGrids)
               {
                    if (grid.hasSomething)
                    {
                         if (grid.whatIsInside.GetComponent<Monster>())
                         {
                              if (grid.whatIsInside.GetComponent<Monster>().isAlly)
                              {
                                   grid.canTouchGlow.SetActive(true);
                              }
                         }
                    }
               }
          }

          public void addSoulCristals(int quant)
          {
               MonsterSelection.script.soulCristalsToUse += quant;
               MonsterSelection.script.updateSoulCristal();
          }

          /// <summary>
          /// The two waits add up to 4.2 seconds before the clone is destroyed.
          /// </summary>
          IEnumerator turnBannerRoutine(GameObject banner)
          {
               yield return new WaitForSeconds(2.7f);
               yield return new WaitForSeconds(1.5f);
               Destroy(banner.gameObject);
          }

          /// <summary>
          /// Decides the next step after every move. It clears unoccupied grid highlights, empties
          /// the shared wheel list and blocks input for one second through delayAfterAction. When
          /// the ally has no actions left outside an enemy turn, the enemy turn starts. When ally
          /// actions remain, the glow is relit. During an enemy turn it issues the next enemy move,
          /// or returns to the ally once the counter reaches zero.
          /// </summary>
          public void endAction()
          {
               script.clearAllEmptyGroundGrids(script.allGroundGrids);
               Roleta.roletasAtuais.Clear();
               cantInteractCanvas.gameObject.SetActive(true);
               StartCoroutine(delayAfterAction());
               // During an enemy turn actions is not consulted here, because enemyTurn sends
               // control to the else branch.
               if (actions == 0 && !enemyTurn)
               {
                    StartEnemyTurn();
                    script.clearAllEmptyGroundGrids(script.allGroundGrids);
               }
               else
               {
                    if (actions > 0)
                    {
                         foreach (GroundGrid grid in allGroundGrids)
                         {
                              if (grid.hasSomething)
                              {
                                   if (grid.whatIsInside.GetComponent<Monster>())
                                   {
                                        if (grid.whatIsInside.GetComponent<Monster>().isAlly)
                                        {
                                             // Grids that carry an Item component get no glow even
                                             // when they hold an ally.
                                             if(!grid.gameObject.GetComponent<Item>()){
                                                  grid.canTouchGlow.SetActive(true);
                                             }
                                        }
                                   }
                              }
                         }
                         script.clearAllEmptyGroundGrids(script.allGroundGrids);
                    }
                    // With enemyActionsPerTurn 3, startBattleRoutine leaves 2 and issues the first
                    // move, then two endAction calls reach 1 and 0 and issue two more, and the
                    // fourth call finds 0 and restores ally actions; that makes three enemy moves
                    // per turn.
                    if (enemyTurn && enemyActions > 0)
                    {
                         enemyActions--;
                         callEnemyAction();
                         script.clearAllEmptyGroundGrids(script.allGroundGrids);
                    }
                    else if (enemyTurn && enemyActions == 0)
                    {
                         restoreAllyActions();
                         script.clearAllEmptyGroundGrids(script.allGroundGrids);
                    }
               }
          }

          public void StartEnemyTurn()
          {
               StartCoroutine(startBattleRoutine());
          }

          /// <summary>
          /// Starts an enemy turn. enemyTurn is set first so that endAction sends later moves to
          /// the enemy branch; after 1.2 seconds the counter is filled and reduced by one for the
          /// move issued here.
          /// </summary>
          IEnumerator startBattleRoutine()
          {
               enemyTurn = true;
               showTurnBanner(false);
               yield return new WaitForSeconds(1.2f);
               enemyActions = enemyActionsPerTurn;
               enemyActions--;
               callEnemyAction();
          }

          /// <summary>
          /// Clones the heart particle template under its parent at the given position; the added
          /// offset is zero.
          /// </summary>
          public void looseHeartAnim(Vector3 monsterPosition)
          {
               GameObject heartFeelingObject = Instantiate(loseHeartAnimParticle, loseHeartAnimParticle.transform.parent.transform);
               heartFeelingObject.transform.position = monsterPosition + new Vector3(0, 0, 0);
               heartFeelingObject.SetActive(true);
          }

          /// <summary>
          /// The stats overlay is hidden before the enemy move so it doesn't cover the action.
          /// </summary>
          public void callEnemyAction()
          {
               MonsterSelection.script.canvasOverlayStats.SetActive(false);
               StartCoroutine(enemyTurnRoutine());
          }



          /// <summary>
          /// Shows the ally banner, which also relights the glow, refills actions through the
          /// setter and hands control back to the player.
          /// </summary>
          public void restoreAllyActions()
          {
               showTurnBanner(true);
               actions = ActionsPerTurn;
               enemyTurn = false;
          }

          /// <summary>
          /// Builds a list of living non-ally monsters from enemyMonstersOnPlay and picks one with
          /// the exclusive-upper integer Random.Range. After two seconds that monster acts and the
          /// tooltip shows it. When none are alive, the coroutine keeps yielding once a second and
          /// issues no move, and CheckEndStageRoutine handles the clear.
          /// </summary>
          IEnumerator enemyTurnRoutine()
          {
               List<Monster> monstersAlive = new List<Monster>();
               foreach (Monster enemy in enemyMonstersOnPlay)
               {
                    if (!enemy.isDead)
                    {
                         if (!enemy.isAlly)
                         {
                              monstersAlive.Add(enemy);
                         }
                    }
               }
               if (monstersAlive.Count > 0)
               {
                    int sorteio = UnityEngine.Random.Range(0, monstersAlive.Count);
                    yield return new WaitForSeconds(2);
                    monstersAlive[sorteio].makeEnemyAction();
                    updateToolTip(monstersAlive[sorteio]);
               }
               else
               {
                    while (true)
                    {
                         yield return new WaitForSeconds(1f);
                    }
               }

          }

          /// <summary>
          /// Runs one second after each action. It moves the follow target to the origin, hides the
          /// tooltip and unblocks the input that endAction blocked.
          /// </summary>
          IEnumerator delayAfterAction()
          {
               yield return new WaitForSeconds(1);
               // Unity's null check also counts a destroyed object as null, so a destroyed
               // nullMonster leads to a new empty GameObject.
               if (nullMonster == null)
               {
                    monsterToFollow = new GameObject();
                    monsterToFollow.transform.position = new Vector3(0, 0, 0);
               }
               else
               {
                    monsterToFollow = nullMonster.gameObject;
                    monsterToFollow.transform.position = new Vector3(0, 0, 0);
               }
               hideToolTip();
               cantInteractCanvas.gameObject.SetActive(false);
          }

          /// <summary>
          /// The canvas and both panels are hidden first so that only the matching panel shows. The
          /// sprite comes from the monster's idle SpriteRenderer and is sized to its native size.
          /// attackPattern is used as a child index of attackPatternParent, so it must be within
          /// its child count.
          /// </summary>
          public void updateToolTip(Monster monsterToShow)
          {
               canvasToolTip.gameObject.SetActive(false);
               enemyToolTip.gameObject.SetActive(false);
               allyToolTip.gameObject.SetActive(false);
               currentHp.text = monsterToShow.currentHp.ToString();
               currentDamage.text = monsterToShow.damage.ToString();
               currentMove.text = monsterToShow.currentMove.ToString();
               currentName.text = monsterToShow.monsterName;
               currentLevel.text = "Lv " + monsterToShow.level.ToString();
               ToolTipSprite.GetComponent<UnityEngine.UI.Image>().sprite = monsterToShow.idleSprite.GetComponent<SpriteRenderer>().sprite;
               ToolTipSprite.GetComponent<UnityEngine.UI.Image>().SetNativeSize();

               //desativar todos os padroes de ataque 
               foreach (Transform chil in attackPatternParent.transform)
               {
                    chil.gameObject.SetActive(false);
               }

               //ativar o padrao 
               attackPatternParent.transform.GetChild(monsterToShow.attackPattern).gameObject.SetActive(true);

               if (monsterToShow.isAlly)
               {
                    allyToolTip.gameObject.SetActive(true);
               }
               else
               {
                    enemyToolTip.gameObject.SetActive(true);
               }
               canvasToolTip.gameObject.SetActive(true);
          }

          public void hideToolTip()
          {
               canvasToolTip.gameObject.SetActive(false);
          }


          public void callStopRoleteButton()
          {
               // The old clone is destroyed so that only one stop button exists.
               if (stopRoletaButtonClone != null)
               {
                    Destroy(stopRoletaButtonClone.gameObject);
               }
               stopRoletaButtonClone = (GameObject)Instantiate(stopRoletaButton, stopRoletaButton.transform.parent.transform); //spawnando o clone do botao de parar a roleta 
               // Moved to the last sibling so it draws above the other children of the same
               // parent.
               stopRoletaButtonClone.transform.SetAsLastSibling();
               stopRoletaButtonClone.gameObject.SetActive(true);                                        //ativando o objeto 
          }

          /// <summary>
          /// Needs roletaAtual and stopRoletaButtonClone to be set, meaning callStopRoleteButton
          /// has run. The exit animation gets one second before deactivateStopButton hides the
          /// button.
          /// </summary>
          public void stopRoulete()
          {
               MusicManager.script.playSetMonsterSound();
               roletaAtual.stopSpinning();  //então parar a roleta que ele está dizendo 
               stopRoletaButtonClone.gameObject.GetComponent<Animator>().SetTrigger("exitAnimation");
               StartCoroutine(deactivateStopButton());
          }

          IEnumerator deactivateStopButton()
          {
               yield return new WaitForSeconds(1);
               // The clone is hidden, not destroyed; the next callStopRoleteButton destroys it.
               stopRoletaButtonClone.SetActive(false);
          }

          void Update()
          {
          }

          /// <summary>
          /// Picks one component of the monster's pattern vector by level: 10 and above uses z, 5
          /// to 9 uses y, and below 5 uses x, so level 7 returns y.
          /// </summary>
          public int getAtualAttackPattern(int monsterID, int monsterLevel)
          {
               if (monsterLevel >= 10)
               {
                    return (int)Monster.patterAttackList[monsterID].z;
               }
               else if (monsterLevel >= 5)
               {
                    return (int)Monster.patterAttackList[monsterID].y;
               }
               else
               {
                    return (int)Monster.patterAttackList[monsterID].x;
               }

          }

          /// <summary>
          /// Hides the current wheels, clears grid highlights, relights the ally glow, adds one
          /// action through the setter, recentres the camera and unblocks input.
          /// </summary>
          public void cancelRoletes()
          {
               foreach (Roleta roleta in Roleta.roletasAtuais)
               {
                    roleta.gameObject.SetActive(false);
               }
               clearAllEmptyGroundGrids(m_groundGridList);
               showGlowToMakeAction();
               actions++;
               monsterToFollow = cameraCenterFollowObject;
               cantInteractCanvas.SetActive(false);
          }

          //Mostra 3 roletas para escolher 
          public void showRouleteToChoose(Monster monsterAtual)
          {
               // Both lists are cleared so that they hold only the three wheels about to be
               // spawned.
               Roleta.roletasAtuais.Clear();
               roletasSalvas.Clear();
               // i runs 3, 2, 1 and the positions use i-1, so roletaPositionList needs at least
               // three entries. Position 2 is filled first, so both lists end up in the order 2,
               // 1, 0.
               for (int i = 3; i > 0; i--)
               {
                    //quantidade de roletas sorteadas pela quantidade de roletas na posição
                    int atribute = UnityEngine.Random.Range(0, roletasToTry.Count);
                    if (atribute < 0)
                    {
                         atribute = 0;
                    }
                    //estanciar o objeto de acordo com a quantidade
                    GameObject roletaClone;
                    // The clone is parented to the position's parent and then placed at the
                    // position's world point.
                    roletaClone = (GameObject)Instantiate(roletasToTry[atribute].gameObject, roletaPositionList[i - 1].transform.parent);
                    roletaClone.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    // The clone grows from 0.1 to 3.6 scale over 0.3 seconds.
                    iTween.ScaleTo(roletaClone, new Vector3(3.6f, 3.6f, 3.6f), 0.3f);
                    roletaClone.transform.position = roletaPositionList[i - 1].transform.position;
                    Roleta.roletasAtuais.Add(roletaClone.GetComponent<Roleta>());
                    roletasSalvas.Add(roletaClone.GetComponent<Roleta>());
               }
          }

          public void CallDamageOutput(int m_damage, Vector3 position)
          {
               // Cloning the template under its own parent keeps the output in the same UI
               // hierarchy; the clone starts active because of SetActive.
               GameObject dmgOuput = (GameObject)Instantiate(damageOutputPrefab, damageOutputPrefab.gameObject.transform.parent.transform);
               dmgOuput.transform.position = position;
               dmgOuput.GetComponent<DamageOutput>().damage = m_damage;
               dmgOuput.SetActive(true);
          }

          /// <summary>
          /// Waits introTime plus 0.6 seconds and unblocks input. It then polls once a second until
          /// the player has a monster on the field, and only then shows the start button with the
          /// monster count.
          /// </summary>
          IEnumerator StartBattle()
          {
               yield return new WaitForSeconds(introTime);
               yield return new WaitForSeconds(0.6f);
               cantInteractCanvas.gameObject.SetActive(false);
               while (!hasPlayerOnPlay())
               {
                    yield return new WaitForSeconds(1);
               }
               Debug.Log("button");
               startBattleMonsterNumberText.text = "You have " + monsterOnPlay.Count + " monsters";
               startBattleButton.SetActive(true);
          }

	     public void openAllEmptyGroundGridToSet(){
		    // At player level 1 only grid (3, 2) opens; at higher levels the routine opens one
		    // random empty grid for each remaining monster to set.
		    if(MainManager.script.playerLevel == 1){
			    openGroundGridToSetMonster(GetGroundGrid(3,2));
		    }else{
			    StartCoroutine(openAllEmptyGroundGridToSetRoutine());
		    }
		    
	     }

	     IEnumerator openAllEmptyGroundGridToSetRoutine(){
		  yield return new WaitForSeconds(1);
		  int quant = Quest.script.remainingMonstersToSet;
		  while (quant > 0) {
			  int randomValue = 0;
			  // Retries until it finds an unoccupied grid, so at least one grid without
			  // hasSomething must exist or the loop never ends.
			  do {
				randomValue = UnityEngine.Random.Range(0, allGroundGrids.Count);
			    } while (allGroundGrids[randomValue].hasSomething);
			  openGroundGridToSetMonster(allGroundGrids[randomValue]);
			  quant--;
		  }
	    }

          /// <summary>
          /// Does the same as clearAllEmptyGroundGrids applied to allGroundGrids.
          /// </summary>
          public void ClearAllGridToSet()
          {
               foreach (GroundGrid ground in allGroundGrids)
               {
                    if (!ground.hasSomething)
                    {
                         ground.clearGroundGrid();
                    }
               }
          }

          public void updateStartButtonMonsters()
          {
               startBattleMonsterNumberText.text = "You have " + monsterOnPlay.Count + " monsters";
          }

          public void startBattle()
          {
               startBattleButton.gameObject.GetComponent<Animator>().SetTrigger("startAnimation");
               battleStarted = true;
               // GetInt returns 0 for a missing key, so without "hora" set to 1 the enemy moves
               // first and the night object is hidden.
               if (PlayerPrefs.GetInt("hora") == 1)
               {
                    showTurnBanner(true);
                    // Only the ally-first path runs mainBattleRoutine, which hides the start
                    // button one second later.
                    StartCoroutine(mainBattleRoutine());
                    actions = ActionsPerTurn;
               }
               else
               {
                    MainManager.script.noiteObj.SetActive(false);
                    enemyActions = enemyActionsPerTurn;
                    StartCoroutine(startBattleRoutine());
               }
               MusicManager.script.playSetMonsterSound();

               actionUIDisplay.SetActive(true);
               clearAllEmptyGroundGrids(m_groundGridList);
               MusicManager.script.playBattleInTheForest();
          }


          IEnumerator mainBattleRoutine()
          {
               Debug.Log("starting battle routine");
               yield return new WaitForSeconds(1);

               startBattleButton.SetActive(false);
          }

          /// <summary>
          /// Only unoccupied grids are cleared, so the highlights of occupied grids remain.
          /// </summary>
          public void clearAllEmptyGroundGrids(List<GroundGrid> groundGridList)
          {
               foreach (GroundGrid chao in groundGridList)
               {
                    if (!chao.hasSomething)
                    {
                         chao.clearGroundGrid();
                    }
               }
          }

          //avalia se o player tem algum monstro na node da batalha 
          public bool hasPlayerOnPlay()
          {
               if (monsterOnPlay.Count > 0)
               {
                    return true;
               }
               else
               {
                    return false;
               }
          }

          public void resetCameraMap()
          {
               script.monsterToFollow = null;
               script.hideToolTip();
          }

          /// <summary>
          /// Runs two seconds after Awake, when the grid exists. stage1 and any stage not listed
          /// get no enemies here.
          /// </summary>
          IEnumerator setEnemiesOnGround()
          {
               yield return new WaitForSeconds(2);
               switch (MainManager.script.stageAtual)
               {
                    case stageNameAtual.faseDemo:
                    MonsterList.script.setEnemyMonster(7, 4, 0, 6); //enemy 
                    MonsterList.script.setEnemyMonster(7, 5, 0, 6); //enemy 
                    MonsterList.script.setEnemyMonster(7, 2, 0, 6); //enemy 
                    MonsterList.script.setEnemyMonster(7, 1, 0, 6); //enemy 
                    MonsterList.script.setEnemyMonster(7, 3, 1, 6);  //enemy 
                    MonsterList.script.setEnemyMonster(7, 3, 1, 6);  //enemy 
                    break;

                    case stageNameAtual.stage1:
                    break;

                    case stageNameAtual.stage2:
                    MonsterList.script.setEnemyMonster(1, 3, 2, 1);  //enemy 
                    MonsterList.script.setEnemyMonster(1, 5, 2, 1);  //enemy 
                    break;
               }
          }

          /// <summary>
          /// Only stage0 places monsters here; other stages do nothing.
          /// </summary>
          public void setMonstersOnPlay()
          {
               if (MainManager.script.stageAtual == stageNameAtual.stage0)
               {
                    MonsterList.script.setEnemyMonster(1, 6, 1, 1); //enemy 
                    MonsterList.script.setEnemyMonster(1, 1, 1, 1); //enemy 
                    MonsterList.script.setPlayerMonsterOnMap(4, 2, 3, 1, true);
               }
          }


          /// <summary>
          /// The clone is parented to MonsterList, moved to the grid and set as an enemy, and then
          /// the grid is marked as filled and recoloured.
          /// </summary>
          public void SetEnemyMonster(Monster enemy, GroundGrid grid)
          {
               GameObject monster = (GameObject)Instantiate(enemy.gameObject, MonsterList.script.gameObject.transform);
               monster.transform.position = grid.transform.position;
               monster.GetComponent<Monster>().isAlly = false;
               grid.completeSetMonster();
               grid.setGridColor(grid.hasMonsterColor);
          }

          public Monster getEnemyOnPlay(int ListIndex)
          {
               return enemyMonstersOnPlay[ListIndex];
          }

          /// <summary>
          /// Coordinates outside the grid return the GroundGrid of the template groundObject
          /// instead of a cell; for example, x equal to quantidadeHorz or y equal to -1 returns the
          /// template.
          /// </summary>
          public GroundGrid GetGroundGrid(int x, int y)
          {
               if (x >= quantidadeHorz || x < 0) //se tiver fora dos limites horizontais
               {
                    return groundObject.gameObject.GetComponent<GroundGrid>();
               }
               else if (y >= quantVer || y < 0)
               {
                    return groundObject.gameObject.GetComponent<GroundGrid>();
               }
               else
               {
                    return groundGridList[x, y].GetComponent<GroundGrid>();
               }
          }

          /// <summary>
          /// The grid is built only when hasGrid is set; after that, set positions open from
          /// MonsterSetPositions.
          /// </summary>
          public void firstPreparations()
          {
               if (hasGrid) //se tiver grid seta as plats corretamente        
               {
                    createGrid();
                    if (MonsterSetPositions != null)
                    {
                         activateSetGridPositions();
                    }
               }
               canSetEnemies = true; //pode setar os inimigos 
          }

          public void startQuest()
          {
               // Starts the delayed start-button flow and, in the same call, opens grids for
               // setting monsters.
               StartCoroutine(StartBattle());
               openAllEmptyGroundGridToSet();
          }

          /// <summary>
          /// Clones the template column by column. Cell (2, 1) sits 4.3 units right of the
          /// template, 1.5 units below it and at z -1, and is named "GroundGrid[2][1]". Each cell's
          /// GroundGrid is added to both lists and stores its own coordinates.
          /// </summary>
          public void createGrid()
          {
               groundGridList = new GameObject[quantidadeHorz, quantVer];
               for (int i = 0; i < quantidadeHorz; i++)
               {
                    for (int j = 0; j < quantVer; j++)
                    {

                         groundGridList[i, j] = (GameObject)Instantiate(groundObject, groundObject.transform.parent.transform);
                         groundGridList[i, j].transform.position = new Vector3(groundObject.transform.position.x + i * 2.15f, groundObject.transform.position.y + -1.5f * j, -j);
                         groundGridList[i, j].gameObject.name = "GroundGrid[" + i + "][" + j + "]";
                         groundGridList[i, j].gameObject.GetComponent<GroundGrid>().gridPosition = new Vector2(i, j);
                         m_groundGridList.Add(groundGridList[i, j].gameObject.GetComponent<GroundGrid>());
                         allGroundGrids.Add(groundGridList[i, j].gameObject.GetComponent<GroundGrid>());
                    }
               }
               // The template is hidden after cloning, but GetGroundGrid still returns its
               // component for out-of-range coordinates.
               groundObject.gameObject.SetActive(false);
          }

          public void activateSetGridPositions()
          {
               StartCoroutine(ActivateSetGridRoutine());
          }

          /// <summary>
          /// Waits 0.1 seconds before marking the configured cells as settable.
          /// </summary>
          IEnumerator ActivateSetGridRoutine()
          {
               yield return new WaitForSeconds(0.1f);
               foreach (Vector2 pos in MonsterSetPositions)
               {
                    //sETAR O POSICIONAMENTO DEFAULT A PARTIR DA HORIZONTAL 
                    groundGridList[(int)pos.x, (int)pos.y].gameObject.GetComponent<GroundGrid>().canSetMonster = true;
               }
          }

          public void openGroundGridToSetMonster(GroundGrid ground)
          {
               ground.canSetMonster = true;
          }
     }
}
