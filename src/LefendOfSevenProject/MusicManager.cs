/*
 * Plays background music and one-shot sound effects from a single scene object, reached through
 * MusicManager.script. A music change deactivates every child of this object, then turns on one
 * track object. Effects are spawned as new children from prefabs loaded in Start, so a later
 * stopAllMusics also deactivates any effect instances still under it.
 */
using UnityEngine;

namespace LefendOfSevenProject
{
    public class MusicManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is in place by the time other components run their Start.
        /// </summary>
        public static MusicManager script;
        [Header("Music Objects")]
        public GameObject prepareForBattle;
        public GameObject battleInTheForest;
        public GameObject gameOver;
        [HideInInspector]
        public GameObject nextPageSound;
        [HideInInspector]
        public GameObject trainingSound;
        [HideInInspector]
        public GameObject setMonsterSound;
        [HideInInspector]
        public GameObject damageSound;
        [HideInInspector]
        public GameObject deathSound;
        [HideInInspector]
        public GameObject completeStage;

        private void Awake()
        {
            script = this;
        }
        void Start()
        {
            // Effect prefabs are loaded from Resources by path; the play methods that spawn them
            // rely on Start having run first.
            nextPageSound = (GameObject)Resources.Load("Prefabs/soundFx/nextPageSound", typeof(GameObject));
            trainingSound = (GameObject)Resources.Load("Prefabs/soundFx/trainingSound", typeof(GameObject));
            setMonsterSound = (GameObject)Resources.Load("Prefabs/soundFx/setMonsterSound", typeof(GameObject));
            damageSound = (GameObject)Resources.Load("Prefabs/soundFx/damageSound", typeof(GameObject));
            deathSound = (GameObject)Resources.Load("Prefabs/soundFx/deathSound", typeof(GameObject));
            completeStage = (GameObject)Resources.Load("Prefabs/soundFx/completarFase", typeof(GameObject));
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void playPrepareForBattleMusic()
        {
            stopAllMusics();
            prepareForBattle.SetActive(true);
        }

        public void playBattleInTheForest()
        {
            stopAllMusics();
            battleInTheForest.SetActive(true);
        }

        public void stopAllMusics()
        {
            // Reaches direct children only, so a track object is silenced here only if it sits
            // directly under this transform.
            foreach (Transform child in transform)
                child.gameObject.SetActive(false);
        }

        public void playGameOver()
        {
            stopAllMusics();
            gameOver.SetActive(true);
        }

        public void playCompleteStage()
        {
            stopAllMusics();

            // The jingle is spawned after the stop, so stopAllMusics does not catch it.
            Instantiate(completeStage, transform);
        }

        public void playNextPageSound()
        {
            Instantiate(nextPageSound, transform);
        }

        public void playLevelUpSound()
        {
            Instantiate(trainingSound, transform);
        }

        public void playSetMonsterSound()
        {
            Instantiate(setMonsterSound, transform);
        }

        public void playDamageSound()
        {
            Instantiate(damageSound, transform);
        }

        public void playDeathSound()
        {
            Instantiate(deathSound, transform);
        }
    }
}
