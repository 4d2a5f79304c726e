/*
 * Turns a Dialogue box into a hiring offer for one monster. Awake copies the monster's name and
 * idle sprite into the Dialogue before the Dialogue's Start runs, and Dialogue.Start then calls
 * startHire. startHire shows the price with confirm and cancel buttons, or closes the offer at
 * once if the monster is already hired or the castle level is below unlockAtLevel. hireMonster
 * pays in gold, records the monster as owned in PlayerPrefs and loads stage1; cancelHire and a
 * failed payment end the offer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace LefendOfSevenProject {
    public class Hire : MonoBehaviour {

        public Monster monsterToHire;
        public int cost;
        public int unlockAtLevel;

        public GameObject confirmButton; 
        public GameObject cancelButton;

        public GameObject completeAction;
        // Start is called before the first frame update

        private void Awake() {
            GetComponent<Dialogue>().nameChar = monsterToHire.monsterName;
            GetComponent<Dialogue>().charSprite = monsterToHire.idleSprite.GetComponent<SpriteRenderer>().sprite;
        }
        void Start() {
            
        }


        // Update is called once per frame
        void Update() {

        }

        private void OnEnable() {
        }

        public void startHire() {
            GetComponent<Dialogue>().bodyMessageText.text = "Hire this mosnter for " + cost.ToString() + " gold?";
            cancelButton.SetActive(true);
            confirmButton.SetActive(true);
            completeAction.SetActive(false);


            // A saved value of 1 under MonsterID_ plus the ID marks the monster as already hired;
            // hireMonster writes this key.
            if (PlayerPrefs.GetInt("MonsterID_" + monsterToHire.monsterID.ToString()) == 1) {
                // Each ending hides the UI object that was just clicked, shows a closing line,
                // plays the animation and swaps the two choice buttons for completeAction.
                EventSystem.current.currentSelectedGameObject.gameObject.SetActive(false);
                GetComponent<Dialogue>().bodyMessageText.text = "I'll do my best to protect the kingdom!!!";
                GetComponent<Animator>().SetTrigger("playAnim");
                cancelButton.SetActive(false);
                confirmButton.SetActive(false);
                completeAction.SetActive(true);
                
                return;
            }

            if(MainManager.script.playerLevel < unlockAtLevel) {
                EventSystem.current.currentSelectedGameObject.gameObject.SetActive(false);
                GetComponent<Dialogue>().bodyMessageText.text = "Your castle level is too low for me, I'll look for another one!";
                GetComponent<Animator>().SetTrigger("playAnim");
                cancelButton.SetActive(false);
                confirmButton.SetActive(false);
                completeAction.SetActive(true);
                return;
            }
            

        }

        public void hireMonster() {
            

            // Checks the saved gold rather than GoldManager's field; addGold with the negated cost
            // both lowers and saves the total. With too little gold the offer ends the same way as
            // a cancel.
            if (PlayerPrefs.GetInt("gold") >= cost) {
                GoldManager.script.addGold(-cost);
                PlayerPrefs.SetInt("MonsterID_" + monsterToHire.monsterID.ToString(), 1);
                EventSystem.current.currentSelectedGameObject.gameObject.SetActive(false);
                GetComponent<Dialogue>().bodyMessageText.text = "Thanks for hiring me! I'll do my best!";
                GetComponent<Animator>().SetTrigger("playAnim");
                confirmButton.SetActive(false);
                cancelButton.SetActive(false);
                completeAction.SetActive(true);
                LoadingScreen.script.loadScene("stage1");
            } else {
                cancelHire();
            }
          
            

        }

        public void cancelHire() {
            EventSystem.current.currentSelectedGameObject.gameObject.SetActive(false);
            GetComponent<Dialogue>().bodyMessageText.text = "Really?! See you next time!";
            GetComponent<Animator>().SetTrigger("playAnim");
            confirmButton.SetActive(false);
            cancelButton.SetActive(false);
            completeAction.SetActive(true);
        }
    }
}
