/*
 * Runs one action wheel for the monster BattleManager last selected. When enabled, a wheel rolls
 * four random action buttons into fixed slots and a speed of 3–25, unless BattleManager reports a
 * saved set. Choosing a wheel destroys the others, animates it to the large position and ramps its
 * rotation up to that speed. stopSpinning halts it, and chooseActionButton dispatches on the
 * clicked button's name before the wheel flies off and is destroyed. The static flags canSpin and
 * canChooseActionButton are shared by all wheels and gate these steps in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LefendOfSevenProject
{
    public class Roleta : MonoBehaviour
    {
        /// <summary>
        /// Static, so every wheel shares this list. destroyOtherRoletas destroys each entry except
        /// the caller but does not remove any entries.
        /// </summary>
        public static List<Roleta> roletasAtuais = new List<Roleta>();
        public static bool canSpin = false;
        public static bool canChooseActionButton = true;
        public int roletaSpeed;

        [Header("GameObjects")]
        public GameObject selectRoletaButton;
        public GameObject actionButtonsParent;

        public Monster monsterPlaying;
        public Text roletaSpeedText;
        public List<GameObject> buttonList;
        public bool canSelectRoleta = true;


        /// <summary>
        /// sortButtons runs first and checks roletasSaved itself. When a saved set exists, both it
        /// and the speed roll below are skipped, and roletaSpeed keeps the value it already had.
        /// </summary>
        private void OnEnable()
        {
            sortButtons();

            monsterPlaying = BattleManager.script.LastMonsterSelected;
            BattleManager.script.monsterToFollow = monsterPlaying.gameObject;
            BattleManager.script.updateToolTip(monsterPlaying.GetComponent<Monster>());

            if (!BattleManager.script.roletasSaved)
                roletaSpeed = UnityEngine.Random.Range(3, 26);

            BattleManager.script.roletaSpeed = roletaSpeed;
            roletaSpeedText.text = BattleManager.script.roletaSpeed.ToString();

            // Action buttons stay locked until stopSpinning reopens them.
            canChooseActionButton = false;
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void sortButtons()
        {
            if (BattleManager.script.roletasSaved)
                return;

            // Fills four slots. Each copy is a random pick from buttonList, and picks can repeat.
            // It is placed at the position and rotation of buttonList[3] down to buttonList[0], so
            // buttonList needs at least four entries.
            for (int i = 4; i > 0; i--)
            {
                GameObject newButtonCopy = Instantiate(buttonList[UnityEngine.Random.Range(0, buttonList.Count)].gameObject, buttonList[0].gameObject.transform.parent.transform);
                newButtonCopy.SetActive(true);
                newButtonCopy.GetComponent<RectTransform>().position = buttonList[i - 1].GetComponent<RectTransform>().position;
                newButtonCopy.GetComponent<RectTransform>().localRotation = buttonList[i - 1].GetComponent<RectTransform>().localRotation;
            }

            // The flag is raised only at the end of the frame, so other wheels enabled in the same
            // frame still roll their own buttons and speed.
            StartCoroutine(saveRoletaRoutine());
        }

        IEnumerator saveRoletaRoutine()
        {
            yield return new WaitForEndOfFrame();

            BattleManager.script.roletasSaved = true;
        }

        public void destroyOtherRoletas()
        {
            // canSelectRoleta makes further clicks on this wheel do nothing after the first.
            if (!canSelectRoleta)
                return;

            canSelectRoleta = false;
            roletaSpeedText.gameObject.SetActive(false);
            MusicManager.script.playSetMonsterSound();

            
            iTween.PunchScale(this.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.5f);


            BattleManager.script.cantInteractCanvas.gameObject.SetActive(true);


            foreach (Roleta a in roletasAtuais)
            {
                if (a != this)
                    Destroy(a.gameObject);
            }

            StartCoroutine(changeRoleteSize());
            return;
        }


        IEnumerator changeRoleteSize()
        {
            // The pauses let the tweens finish: the 0.6 s wait covers the 0.5 s move before the
            // second move and the scale to 12 begin.
            yield return new WaitForSeconds(0.3f);


            iTween.MoveTo(this.gameObject, BattleManager.script.roletaPositionList[1].transform.position, 0.5f);

            yield return new WaitForSeconds(0.6f);

            iTween.MoveTo(this.gameObject, BattleManager.script.bigRoletaPosition.transform.position, 0.5f);
            iTween.ScaleTo(this.gameObject, new Vector3(12, 12, 12), 0.5f);

            StartCoroutine(startSpinning());
        }

        IEnumerator startSpinning()
        {
            canSpin = true;

            BattleManager.script.updateToolTip(monsterPlaying);
            RotationScript rotateScript = this.GetComponent<RotationScript>();

            BattleManager.script.roletaAtual = this;

            BattleManager.script.roletaSpeedUI.gameObject.SetActive(true);
            BattleManager.script.roletaSpeedUI.transform.SetAsLastSibling();
            BattleManager.script.roletaSpeedBar.maxValue = 25;
            BattleManager.script.cantInteractCanvas.SetActive(true);

            // Adds one rpm every 0.05 s, starting from the current velocidade; a speed of 20 from
            // 0 takes 20 steps, about one second. stopSpinning can end the loop early by clearing
            // canSpin, and the stop button is called either way.
            while (rotateScript.velocidade < roletaSpeed && canSpin)
            {
                rotateScript.velocidade++;
                BattleManager.script.roletaSpeedBar.value = rotateScript.velocidade;
                BattleManager.script.RoletaSpeedText.text = rotateScript.velocidade.ToString() + "rpm";
                yield return new WaitForSeconds(0.05f);
            }

            BattleManager.script.callStopRoleteButton();
            BattleManager.script.cantInteractCanvas.SetActive(false);
            yield break;
        }

        public void stopSpinning()
        {
            if (!canSpin)
                return;

            iTween.PunchScale(this.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.5f);

            canSpin = false;

            // RotationScript rotates by direcao × velocidade every frame, so setting zero freezes
            // the wheel at its current angle.
            this.GetComponent<RotationScript>().velocidade = 0;
            canChooseActionButton = true;
        }

        public void chooseActionButton()    //butão escolhido
        {
            if (!canChooseActionButton)
                return;

            canChooseActionButton = false;

            MusicManager.script.playSetMonsterSound();

            // Clearing the flag makes the next enabled wheel roll fresh buttons and a new speed.
            BattleManager.script.roletasSaved = false;  //nova roleta
            BattleManager.script.roletasSalvas.Clear();

            // The clicked button is the EventSystem's current selection, which is also what the
            // name checks below read.
            GameObject currentButtonScript = EventSystem.current.currentSelectedGameObject;

            BattleManager.script.cancelRouletesButton.SetActive(false);

            iTween.PunchScale(currentButtonScript, new Vector3(0.3f, 0.3f, 0.3f), 0.5f);
            BattleManager.script.roletaSpeedUI.gameObject.SetActive(false);
            iTween.MoveTo(this.gameObject, BattleManager.script.bigRoletaPosition.transform.position + new Vector3(0,800,0), 0.8f);


            // Destruction is scheduled before the dispatch, so the wheel is destroyed 3 s later
            // whichever action runs, even when no name matches.
            StartCoroutine(destroyRoleta());

            // Names are tested in the order move, attack, Item, level with case-sensitive
            // Contains, and the first match wins.
            if (EventSystem.current.currentSelectedGameObject.gameObject.name.Contains("move"))
            {
                chooseMoveButton();
                return;
            }

            if (EventSystem.current.currentSelectedGameObject.gameObject.name.Contains("attack"))
            {
                chooseAttackButton();
                return;
            }

            if (EventSystem.current.currentSelectedGameObject.gameObject.name.Contains("Item"))
            {
                chooseItemButton();
                return;
            }

            if (EventSystem.current.currentSelectedGameObject.gameObject.name.Contains("level"))
            {
                chooseLevelButton();
                return;
            }

            
        }


        public void chooseMoveButton()
        {
            BattleManager.script.cantInteractCanvas.gameObject.SetActive(false);
            monsterPlaying.GetComponent<Move>().showPossibleMoveOptions();
        }

        public void chooseAttackButton()
        {
            BattleManager.script.cantInteractCanvas.gameObject.SetActive(false);
            monsterPlaying.GetComponent<Attack>().UseAttackAbility();
        }

        public void chooseItemButton()
        {
            TextToolTip.script.callTextToolTip("An item was discovered!");

            // The item action ends the turn's action at once, while move and attack only lift the
            // interaction block and leave ending to their components.
            monsterPlaying.GetComponent<CreateItem>().summonItem();
            BattleManager.script.endAction();
        }

        public void chooseLevelButton()
        {
            monsterPlaying.GetComponent<Monster>().levelUp();
        }


        IEnumerator destroyRoleta()
        {

            yield return new WaitForSeconds(3);

            Destroy(this.gameObject);
        }
    }
}
