using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject {
    public class DamageOutput : MonoBehaviour {

        public int damage;
        public Text damageText;


        // Start is called before the first frame update
        void Start() {
            // The text is set once in Start, so damage must be assigned before the first frame
            // after instantiation; later changes are not shown.
            damageText.text = damage.ToString();
        }

        // Update is called once per frame
        void Update() {

        }
    }
}
