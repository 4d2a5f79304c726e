/*
 * Shows the soul crystal count held in PlayerPrefs on the Text attached to the same object, and
 * adds to that count with a floating popup; PlayerPrefs is read again on every refresh.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject
{
    public class SoulCristalDisplay : MonoBehaviour
    {
        private Text soulCristalText;
        public static SoulCristalDisplay script;

        public GameObject addSoulCristalAnim;
        private void Awake()
        {
            script = this;

            soulCristalText = this.GetComponent<Text>();

            // Both halves of the "n/n" text come from the same key, so they always match;
            // updateDisplay shows the number alone.
            soulCristalText.text = PlayerPrefs.GetInt("soulCristals").ToString() + "/" + PlayerPrefs.GetInt("soulCristals").ToString();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void addSoulCristals(int quant)
        {
            


            // The popup is cloned beside its template, so the template stays in place for later
            // calls. A negative quant lowers the stored count.
            GameObject newAnim = Instantiate(addSoulCristalAnim, addSoulCristalAnim.transform.parent.transform);
            newAnim.GetComponent<AddSoulCristalsDisplay>().updateTexts(quant);
            newAnim.SetActive(true);

            PlayerPrefs.SetInt("soulCristals", PlayerPrefs.GetInt("soulCristals") + quant);

            soulCristalText.text = PlayerPrefs.GetInt("soulCristals").ToString() + "/" + PlayerPrefs.GetInt("soulCristals").ToString();

        }

        public void updateDisplay()
        {

            soulCristalText.text = PlayerPrefs.GetInt("soulCristals").ToString();
        }

    }
}
