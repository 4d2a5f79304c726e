/*
 * Builds the stage-selection map from saved progress and drives the stage tooltip. Progress is the
 * PlayerPrefs key lastStageOpen. On Awake, each child of stagesParent whose stage number is below
 * that value is shown as cleared, and the one equal to it is shown as open. On Start, a coroutine
 * pays the pending clear prize, waits for waitForClick, then opens the next stage. Clicking a
 * stage fills in the tooltip and stores lastStageCliked, which EnterStage uses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace LefendOfSevenProject
{
    public class StageSelectionManager : MonoBehaviour
    {
        [Header("Game Control")]
        public bool resetStages;
        public static StageSelectionManager script;

        public GameObject stagesParent;
        [HideInInspector]
        public Stage lastStageCliked;
        public GameObject toolTip;
        public Text nameStageToolTipText;
        public Text stageDescriptionToolTipText;
        public bool waitingForClick;
        private void Awake()
        {
            script = this;

            // Runs on first launch only: progress starts at stage 0 and 100 soul crystals are
            // granted.
            if (!PlayerPrefs.HasKey("lastStageOpen"))
            {
                PlayerPrefs.SetInt("lastStageOpen", 0);
                PlayerPrefs.SetInt("soulCristals", 100);
            }
            // resetStages puts progress back to stage 0 on every Awake but leaves the crystal
            // count alone.
            if (resetStages)
            {
                PlayerPrefs.SetInt("lastStageOpen", 0);
            }
            LoadStages();
        }
        // Use this for initialization
        void Start()
        {
            checkForClearStagePrize();
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void checkForClearStagePrize()
        {
            StartCoroutine(checkForStagePrizeRoutine());
        }

        public void waitForClick()
        {
            waitingForClick = false;
            Debug.Log("wait for clicl");
        }
        IEnumerator checkForStagePrizeRoutine()
        {
            // The flag is cleared before any waiting, so each time it is set the 20-crystal prize
            // is paid once.
            if (PlayerPrefs.GetInt("canGetStageClearPrize") == 1)
            {
                waitingForClick = true;
                PlayerPrefs.SetInt("canGetStageClearPrize", 0);
                SoulCristalDisplay.script.addSoulCristals(20);
                yield return new WaitForSeconds(3);

                // Polls every 0.3 seconds until waitForClick sets waitingForClick to false.
                while (waitingForClick)
                {
                    yield return new WaitForSeconds(0.3f);
                }
                stagesParent.transform.GetChild(PlayerPrefs.GetInt("lastStageOpen") - 1).gameObject.SetActive(true);
                yield return new WaitForSeconds(3);
            }
            // Opens the child at index lastStageOpen only if that index exists, so after the last
            // stage nothing is opened.
            if (PlayerPrefs.GetInt("lastStageOpen") < stagesParent.transform.childCount)
            {
                stagesParent.transform.GetChild(PlayerPrefs.GetInt("lastStageOpen")).gameObject.GetComponent<Stage>().openStage();
            }
        }

        public void LoadStages()
        {
            foreach (Transform stage in stagesParent.transform)
            {
                openStages(stage.GetComponent<Stage>().stageNumber);
            }
        }
        /// <summary>
        /// stageNumber is used as the child index under stagesParent, so stage numbers must match
        /// the children's order. Numbers above lastStageOpen are left as they are. Example: with
        /// lastStageOpen 2, stages 0 and 1 are cleared and stage 2 is opened.
        /// </summary>
        public void openStages(int stageNumber)
        {
            if (stageNumber == PlayerPrefs.GetInt("lastStageOpen"))
            {
                stagesParent.transform.GetChild(stageNumber).gameObject.SetActive(true);
                stagesParent.transform.GetChild(stageNumber).gameObject.GetComponent<Stage>().openStage();
                return;
            }
            if (stageNumber < PlayerPrefs.GetInt("lastStageOpen"))
            {
                Debug.Log("clear stage");
                stagesParent.transform.GetChild(stageNumber).gameObject.SetActive(true);
                stagesParent.transform.GetChild(stageNumber).gameObject.GetComponent<Stage>().clearStage();
                return;
            }

        }

        public void updateStageToolTip()
        {
            Debug.Log("update tool tip");
            // The Stage is taken from two levels above the selected object, so the clicked button
            // must sit under a child of the Stage object.
            lastStageCliked = EventSystem.current.currentSelectedGameObject.gameObject.transform.parent.transform.parent.GetComponent<Stage>(); // aquire parent of the object that is parent of that text
            MainManager.script.buttonClickedFx(lastStageCliked.gameObject);
            nameStageToolTipText.text = lastStageCliked.StageName;
            stageDescriptionToolTipText.text = lastStageCliked.stageDescription;
            toolTip.SetActive(false);
            iTween.MoveTo(Camera.main.gameObject, new Vector3(lastStageCliked.transform.position.x, lastStageCliked.transform.position.y, 0.0f), 0.5f);
            toolTip.gameObject.SetActive(true);
        }

        public void EnterStage ()
        {
            if (lastStageCliked != null)
            {
                lastStageCliked.enterStage();
            }
        }
    }
}
