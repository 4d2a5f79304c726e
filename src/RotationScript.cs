using UnityEngine;

/// <summary>
/// Rotates its object every frame by direcao scaled by velocidade.
/// </summary>
public class RotationScript : MonoBehaviour
{

    public Vector3 direcao;
    public float velocidade;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // No deltaTime factor is applied, so the amount turned is per frame and the visible spin
        // rate depends on the frame rate.
        this.gameObject.transform.Rotate(direcao * velocidade);
    }
}
