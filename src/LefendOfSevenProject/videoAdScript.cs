/*
 * Shows Unity Ads videos and grants rewards. Start stores the instance in the static script field
 * and initializes the ads SDK. playAd shows the default placement and playCristalAdd shows the
 * rewardedVideo placement, each only when that placement is ready and no ad is already showing.
 * reward hides this object for every prize kind except none.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public enum prizeType {levelUp, timeWarp,none}
namespace LefendOfSevenProject
{
    public class videoAdScript : MonoBehaviour
    {
        public bool dontNeedWatch;
        public prizeType prize;
        public bool timeControlerPrefab;
        public static videoAdScript script;

        // Use this for initialization
        void Start()
        {
            // script is set in Start, so it stays null for any caller that runs before this
            // object's Start.
            script = this;
            Advertisement.Initialize("YOUR_GAME_ID");



        }

        // Update is called once per frame
        void Update()
        {

        }

        public void playAd()
        {
            Debug.Log("try to play");
            if (!Advertisement.isShowing && Advertisement.IsReady())
            {
                Debug.Log("play");
                Advertisement.Show();
            }

        }

        public void playCristalAdd()
        {
            if (Advertisement.IsReady("rewardedVideo") && !Advertisement.isShowing)
            {
                Advertisement.Show("rewardedVideo");
                StartCoroutine(CallVideoRewardRoutine());
            }
        }

        /// <summary>
        /// Three seconds after the rewarded video is shown, adds 100 soul crystals and calls
        /// PlayerLevelUp.
        /// </summary>
        IEnumerator CallVideoRewardRoutine()
        {
            yield return new WaitForSeconds(3);
            SoulCristalDisplay.script.addSoulCristals(100);
            MainManager.script.PlayerLevelUp();
        }

        public void reward()
        {
            switch (prize)
            {
                case prizeType.timeWarp:
                    Debug.Log("Time Warp worked");
                    gameObject.SetActive(false);
                    break;
                case prizeType.none:
                    break;
                default:
                    gameObject.SetActive(false);
                    break;
            }
        }
    }
}
