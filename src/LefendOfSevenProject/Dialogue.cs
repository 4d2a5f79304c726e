/*
 * Shows one dialogue box (speaker name, message and portrait) and steps through sibling boxes
 * under the same parent. Start fills in the texts and sprite, and if a Hire component sits on the
 * same object it runs startHire, which then rewrites the message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject {
    public class Dialogue : MonoBehaviour {

        [Header("Settings")]
        public string nameChar;
        public string bodyMessage;
        public Sprite charSprite;


        [Header("GameObjects")]
        public Text nameCharText;
        public Text bodyMessageText;
        public GameObject SpriteObj;

        // Start is called before the first frame update
        void Start() {
            nameCharText.text = nameChar;
            bodyMessageText.text = bodyMessage;
            SpriteObj.GetComponent<Image>().sprite = charSprite;
            SpriteObj.GetComponent<Image>().SetNativeSize();
            if (GetComponent<Hire>()) {
                GetComponent<Hire>().startHire();
            }
            
        }

        // Update is called once per frame
        void Update() {

        }

        /// <summary>
        /// Advances by sibling order: it hides this box and shows the next sibling, or only hides
        /// it when it is the last child.
        /// </summary>
        public void nextDialogue() {
            int index = this.transform.GetSiblingIndex();
            MusicManager.script.playSetMonsterSound();

            if (index + 1 >= this.transform.transform.parent.transform.childCount) {
                this.gameObject.SetActive(false);
            }else {
                this.gameObject.SetActive(false);
                transform.transform.parent.transform.GetChild(index + 1).gameObject.SetActive( true);
            }
        }
    }
}
