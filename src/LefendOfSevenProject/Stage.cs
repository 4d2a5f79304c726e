/*
 * Drives one stage marker on the stage-selection map. StageSelectionManager calls openStage or
 * clearStage to choose which of the locked, cleared and not-cleared visuals is shown and to
 * trigger their animations. enterStage saves stageNumber in PlayerPrefs under lastStagePlayed and
 * asks LoadingScreen to load the scene named by stageToEnter. On Start, stageNumber is written
 * into the marker's label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace LefendOfSevenProject
{
	public class Stage : MonoBehaviour
	{
		[Header("Settings")]
		public int stageNumber;
		public stageNameAtual stageToEnter;
		public string StageName;
		public string stageDescription;
		[Header("GameObjects")]
		public GameObject stageLocked;
		public GameObject stageCleared;
		public GameObject stageNotCleared;
		public GameObject stageEnterButton;
		public Text stageText;
		public string stageState;
		public List<GameObject> swordList = new List<GameObject>(); //current swords in game to show the player the progress of the stage and give him awards

		private void Start()
		{
			UpdateStageNumber();
		}

		public void UpdateStageNumber()
		{
			stageText.text = stageNumber.ToString();
		}

		public void enterStage()
		{
			MainManager.script.buttonClickedFx(gameObject);
			PlayerPrefs.SetInt("lastStagePlayed", stageNumber);
			LoadingScreen.script.loadScene(stageToEnter.ToString());
		}
		public void openStage()
		{
			Debug.Log("set stage open" + stageNumber);
			// Pans the main camera over 0.5 seconds to this marker's x and y, with z set to 0.
			iTween.MoveTo(Camera.main.gameObject, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0.0f), 0.5f);
			stageState = "stage Open";
			stageLocked.SetActive(false);
			stageCleared.SetActive(false);
			stageNotCleared.SetActive(false);
			stageNotCleared.SetActive(true);
			stageEnterButton.SetActive(true);
			// The coroutine starts only when this object is active, because Unity cannot start a
			// coroutine on an inactive GameObject.
			if (gameObject.activeSelf)
			{
				StartCoroutine(openStageRoutine());
			}
		}

		IEnumerator openStageRoutine()
		{
			yield return new WaitForSeconds(0.2f);
			stageNotCleared.GetComponent<Animator>().SetTrigger("openStage");
		}

		public void lockStage()
		{
		}

		public void clearStage()
		{
			Debug.Log("set stage clear" + stageNumber);
			stageState = "Stage Cleared";
			stageLocked.SetActive(false);
			stageCleared.SetActive(false);
			stageCleared.SetActive(true);
			stageEnterButton.SetActive(true);
			stageNotCleared.SetActive(false);
			if (stageCleared.activeSelf)
			{
				stageCleared.GetComponent<Animator>().SetTrigger("clearStage");
			}
		}
	}
}
