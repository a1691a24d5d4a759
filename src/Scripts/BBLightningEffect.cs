/*
 * Runs an endless loop of lightning strikes. Each strike waits a random 0.75 to 13.75 seconds,
 * plays thunder at a random pitch between 0.5 and 1.5, and flashes the image effect.
 */
using UnityEngine;
using System.Collections;

public class BBLightningEffect : MonoBehaviour {
    public ImageEffectBase effect;
    public AudioSource thunder;

    // Use this for initialization
    void Start () {
        StartCoroutine("boomCrash");
    }
    
    IEnumerator boomCrash() 
    {
        while (true) {
            yield return new WaitForSeconds(0.75f+Random.value*13.0f);
            thunder.pitch = 0.5f+Random.value*1.0f;
            thunder.Play();
            // Flash pattern: on for one frame, off for six, on for one, off for up to 0.2 seconds,
            // then on for one more frame; the thunder starts with the first flash.
            effect.enabled = true;
            yield return null;
            effect.enabled = false;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            effect.enabled = true;
            yield return null;
            effect.enabled = false;
            yield return new WaitForSeconds(Random.value*0.2f);
            effect.enabled = true;
            yield return null;
            effect.enabled = false;

        }
    }
}
