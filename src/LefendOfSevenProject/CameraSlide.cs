/*
 * Pans the main camera sideways while the pointer drags over this object. Each drag event moves
 * the camera a fixed 0.3 units against the direction from the drag start to the pointer, and
 * starting a drag hides the stage selection tooltip.
 */
using UnityEngine;

namespace LefendOfSevenProject{
    using UnityEngine.EventSystems;
        public class CameraSlide : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler
    {
       public bool move;
       public Vector2 pos;

        public void OnBeginDrag(PointerEventData eventData)
        {
            Debug.Log("Begin Camera");
            move = true;
            pos = eventData.position;
            StageSelectionManager.script.toolTip.SetActive(false);
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The vector points from the pointer back to the drag start and is normalized, so
            // speed doesn't depend on distance. A drag to the right gives negative x and moves the
            // camera left; a mostly vertical drag gives little sideways movement.
            var dir = pos - new Vector2(eventData.position.x,eventData.position.y);
            dir.Normalize();
            Camera.main.transform.position += new Vector3(dir.x*0.3f, 0, 0);
        }

        public void OnPointerDown (PointerEventData eventData)
        {
        }

         public void OnPointerUp (PointerEventData eventData)
        {
            move = false;
        }

       void Start()
        { 
           
        }

        // Update is called once per frame
        void Update()
        {
         if(move){
         }
        }
    }
}
