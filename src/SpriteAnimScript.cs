/*
 * Plays a frame animation by swapping sprites on a SpriteRenderer, or on a UI Image when
 * useUIImages is set, one frame every velocidade seconds. Enabling restarts at frame 0, disabling
 * stops the coroutine, and ficaParado and voltaAndar pause and resume playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimScript : MonoBehaviour
{

    public Sprite[] sprites;
    public float velocidade;
    [HideInInspector]
    public int n;
    public bool semLoop;
    [HideInInspector]
    public bool rodando;
    public float velocidadeInicial;
    public bool useUIImages = false;


    void Awake()
    {
        velocidadeInicial = velocidade;

    }

    void OnEnable()
    {


        rodando = true;
        n = 0;


        if (!useUIImages)
        {
            // sprites needs at least one entry, or this indexing throws.
            this.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[n];
        }

        else
        {
            this.GetComponent<Image>().sprite = sprites[n];
        }

        StartCoroutine("trocaSprite");



    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator trocaSprite()
    {
       
            while (rodando)
            {
                yield return new WaitForSeconds(velocidade);
                n++;

                // With 4 sprites and semLoop set, n reaches 4, is clamped to 3, and playback ends
                // on the last frame. Without semLoop, the check below wraps 4 back to 0.
                if (semLoop && n >= sprites.Length)
                {
                    n = sprites.Length - 1;
                    rodando = false;
                }

                if (n >= sprites.Length && rodando)
                    n = 0;


                if (!useUIImages)
                {
                    this.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[n];
                }

                else
                {
                    this.GetComponent<Image>().sprite = sprites[n];
                }



            }

        
    }

    /// <summary>
    /// n is left unchanged here, so voltaAndar resumes from the old frame plus one rather than from
    /// frame 0.
    /// </summary>
    public void ficaParado()
    {
        rodando = false;
        StopAllCoroutines();

        if (!useUIImages)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[0];
        }

        else
        {
            this.GetComponent<Image>().sprite = sprites[0];
        }
    }

    public void voltaAndar()
    {
        // This guard keeps a second trocaSprite from running alongside the first.
        if (rodando)
            return;

        rodando = true;
        StartCoroutine("trocaSprite");
    }

    public void _ficaParado()
    {
        Invoke("ficaParado", 0.5f);
    }
}
