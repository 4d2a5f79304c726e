using UnityEngine;

namespace LefendOfSevenProject
{
    public class StartGameManager : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void enterGame()
        {
            // This always starts at the "stage1" scene, whatever progress is saved.
            LoadingScreen.script.loadScene("stage1");
        }
    }
}
