/*
 * While the pointer is held on this object, hides the overlay group, both sky layers and the cloud
 * particles by setting alpha to zero and deactivating the particles. On release it restores all of
 * them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace LefendOfSevenProject
{
	public class ViewBattleField : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public CanvasGroup groupToClear;
    	public CanvasGroup sky;
    	public CanvasGroup skyNight;
    	public GameObject cloudsParticle;

    	public void OnPointerDown(PointerEventData eventData)
    	{
    	    groupToClear.alpha = 0;
    	    sky.alpha = 0;
    	    skyNight.alpha = 0;
    	    cloudsParticle.SetActive(false);
        
    	}

    	public void OnPointerUp(PointerEventData eventData)
    	{
    	    groupToClear.alpha = 1;
    	    sky.alpha = 1;
    	    skyNight.alpha = 1;
    	    cloudsParticle.SetActive(true);
        
    	}

    	// Use this for initialization
    	void Start ()
    	{
    	}
    }
}
