/*
 * Keeps the player's gold count, shows it in the Text on the same object and saves it to
 * PlayerPrefs under gold. Awake publishes the instance as the static script so other classes can
 * call addGold. Each gain also shows a "+amount" popup taken from a reusable pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject {
    public class GoldManager : MonoBehaviour {
        Text goldText;
        int m_gold;

        public static GoldManager script;

        public GameObject goldPlusGameObject;

        public  List<GameObject> goldPlusPool;
        // Start is called before the first frame update
        void Awake() {
            script = this;
        }
        void Start() {
            goldText = GetComponent<Text>();
            gold = PlayerPrefs.GetInt("gold");
        }

        /// <summary>
        /// The setter refreshes the label, so goldText must be assigned by Start before any value
        /// is set.
        /// </summary>
        public int gold {
            get {
                return m_gold;
            }
            set {
                m_gold = value;
                this.goldText.text = m_gold.ToString();
            }
        }
        // Update is called once per frame
        void Update() {
        }

        public void addGold(int quant) {
            this.gold += quant;
            // Saved on every change, so the stored value matches what is displayed.
            PlayerPrefs.SetInt("gold", this.gold);
            GameObject goldPlus = getGoldPlus();
            goldPlus.GetComponent<Text>().text = "+" + quant.ToString();
        }

        public void touchAddGold() {
            addGold(1);
        }

        /// <summary>
        /// Returns an inactive pooled popup after activating it. If the pool is empty or every
        /// entry is active, it clones the template under the same parent and adds the clone, so the
        /// pool only grows.
        /// </summary>
        public GameObject getGoldPlus() {
            if (goldPlusPool.Count <= 0) {
                GameObject newGoldPlusGameObject = Instantiate(goldPlusGameObject, goldPlusGameObject.transform.parent.transform) as GameObject;
                goldPlusPool.Add(newGoldPlusGameObject);
                newGoldPlusGameObject.SetActive(true);
                return newGoldPlusGameObject;
            }else {

                foreach (GameObject goldPlus in goldPlusPool) {
                    if (!goldPlus.activeSelf) {
                        goldPlus.SetActive(true);
                        return goldPlus;
                    }
                }
                GameObject newGoldPlusGameObject = Instantiate(goldPlusGameObject, goldPlusGameObject.transform.parent.transform) as GameObject;
                goldPlusPool.Add(newGoldPlusGameObject);
                newGoldPlusGameObject.SetActive(true);
                return newGoldPlusGameObject;

            }
            
            
        }
    }
}
