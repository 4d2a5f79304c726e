using UnityEngine;

/// <summary>
/// Holds no state or behaviour in the shown code.
/// </summary>
public class Database : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }
}
