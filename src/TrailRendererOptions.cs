using UnityEngine;

/// <summary>
/// This sets the trail's sorting once at start, so later changes to these fields have no effect.
/// </summary>
public class TrailRendererOptions : MonoBehaviour
 {
 	public int sortOrder;
 	public string sortLayer;
    // Use this for initialization
    void Start ()
    {
        gameObject.GetComponent<TrailRenderer>().sortingLayerName = sortLayer;
        gameObject.GetComponent<TrailRenderer>().sortingOrder = sortOrder;
    }
    
    // Update is called once per frame
    void Update ()
    {
    }
}
