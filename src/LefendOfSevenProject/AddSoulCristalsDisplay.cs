using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject {
    public class AddSoulCristalsDisplay : MonoBehaviour
    {
        public Text textoPrincipal;
        public Text quantText;
        // Start is called before the first frame update
        void Start(){
        }

        // Update is called once per frame
        void Update(){ }

        /// <summary>
        /// Sets both labels from the same amount; the main label embeds it in a sentence, while
        /// quantText shows the bare number.
        /// </summary>
        public void updateTexts(int quant){
            textoPrincipal.text = $"Max soul cristal inscreased by {quant.ToString()}";
            quantText.text = quant.ToString();
        }
    }
}
