/*
 * Shows a loading canvas and loads a scene in the background. loadScene starts a coroutine that
 * fades the canvas in by 0.1 alpha every 0.1 seconds and waits one second. It then starts the
 * async load and mirrors its progress on a 0 to 100 slider until the load finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LefendOfSevenProject {

    public class LoadingScreen : MonoBehaviour {

        public GameObject canvas;
        public Slider bar;
        public AsyncOperation ao;

        /// <summary>
        /// Set in Awake so that other classes, such as Hire, reach the screen through
        /// LoadingScreen.script.
        /// </summary>
        public static LoadingScreen script;

        // Start is called before the first frame update
        void Awake() {
            script = this;
        }

        // Update is called once per frame
        void Update() {

        }

        public void loadScene(string nomeScene) {
            StartCoroutine("loadStageAsync", nomeScene);
        }
        IEnumerator loadStageAsync(string nomeStage) {
            bar.value = 0;
            bar.maxValue = 100;
            canvas.SetActive(true);
            while (canvas.GetComponent<CanvasGroup>().alpha < 1) {
                yield return new WaitForSeconds(0.1f);
                canvas.GetComponent<CanvasGroup>().alpha += 0.1f;
            }


            yield return new WaitForSeconds(1);
            ao = SceneManager.LoadSceneAsync(nomeStage);
            while (!ao.isDone) {
                // Unity reports load progress only up to 0.9 before activation, so dividing by 0.9
                // maps that to a full bar: 0.45 shows 50.
                float progress = Mathf.Clamp01(ao.progress / 0.9f);
                Debug.Log("Loading progress: " + (progress * 100) + "%");
                bar.value = progress * 100;
                if (ao.progress >= 0.95f) {
                    Debug.Log("Press a key to start");
                    
                        ao.allowSceneActivation = true;
                    
                    

                }

                yield return null;
            }

        }
    }
}
