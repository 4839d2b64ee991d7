/*
 * Drives a scripted camera with a full-screen fade object whose material value _TransparencyLevel
 * is animated. TurnOn and TurnOff switch the camera, its audio listener and the fade object
 * together. FadeIn runs the value down to 0 and then hides the fade object. FadeOut shows the fade
 * object and runs the value up to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScriptedCameraController : MonoBehaviour
{
    public Camera CameraObject;
    public AudioListener CameraAudioListener;
    public GameObject CameraFadeObject;
    private Material _fadeMaterial;

    void Awake()
    {
        // Renderer.material gives this renderer its own material instance, so fades do not affect
        // other objects that share the material.
        _fadeMaterial = CameraFadeObject.GetComponent<Renderer>().material;
    }

    public void TurnOn()
    {
        CameraFadeObject.SetActive(true);
        CameraObject.enabled = true;
        CameraAudioListener.enabled = true;
    }

    public void TurnOff()
    {
        CameraFadeObject.SetActive(false);
        CameraObject.enabled = false;
        CameraAudioListener.enabled = false;
    }

    public void FadeIn(float fadeTime)
    {
        StartCoroutine(FadeInCoroutine(fadeTime));
    }

    public void FadeOut(float fadeTime)
    {
        StartCoroutine(FadeOutCoroutine(fadeTime));
    }
    
    private IEnumerator FadeInCoroutine(float fadeTime)
    {
        float fadeTimeRemaining = fadeTime;
        while (fadeTimeRemaining > 0)
        {   
            fadeTimeRemaining -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
            // With fadeTime 1 and 0.25 s elapsed, FadeIn sets 0.75 and FadeOut sets 0.25. Lerp
            // clamps, so a frame that overshoots gives exactly 0 or 1.
            float alpha = Mathf.Lerp(0, 1, fadeTimeRemaining / fadeTime);
            _fadeMaterial.SetFloat("_TransparencyLevel", alpha);
        }

        _fadeMaterial.SetFloat("_TransparencyLevel", 0);
        CameraFadeObject.SetActive(false);
    }

     private IEnumerator FadeOutCoroutine(float fadeTime)
    {
        CameraFadeObject.SetActive(true);
        float fadeTimeRemaining = fadeTime;
        while (fadeTimeRemaining > 0)
        {   
            fadeTimeRemaining -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
            float alpha = Mathf.Lerp(1, 0, fadeTimeRemaining / fadeTime);
            _fadeMaterial.SetFloat("_TransparencyLevel", alpha);
        }

        _fadeMaterial.SetFloat("_TransparencyLevel", 1);
    }
}
