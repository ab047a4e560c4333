/*
 * Flickers a Light by setting its intensity between minIntensity and maxIntensity from Perlin
 * noise, then holding it for randomisationTime. Each Flicker sets isRandomising at once and clears
 * it only after the wait, so Update starts the next one only when the previous has finished.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class LightFlicker : MonoBehaviour
{
    public float minIntensity = 0.25f;
    public float maxIntensity = 0.5f;
    public float randomisationTime;
    bool isRandomising;
    float random = 0.0f;

    public virtual void Start()
    {
        StartCoroutine(Flicker());
        isRandomising = true;
    }


    public virtual void Update()
    {
        if (!isRandomising)
            StartCoroutine(Flicker());
    }


    public virtual IEnumerator Flicker()
    {
        isRandomising = true;
        random = UnityEngine.Random.Range(0f, 65535f);
        // A fresh random x each step makes successive samples effectively unrelated, giving jumps
        // rather than smooth drift.
        var noise = Mathf.PerlinNoise(random, Time.time);
        GetComponent<Light>().intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
        yield return new WaitForSeconds(randomisationTime);
        isRandomising = false;
    }
}
