/*
 * Runs a start countdown shown as a row of traffic-light images before play resumes.
 * InitTrafficLightShowDelay sets TimeManager.scale to 0 and, after a delay that ignores the time
 * scale, calls InitTrafficeLight. InitTrafficeLight resets every light to red, lights the first
 * one green and starts the timer. Update counts the timer down in unscaled time and calls
 * NextTrafficLightState each time it drops below zero; that step lights one more light, turns them
 * all green on the last step, and finally hides the row and calls FinishGetReady. FinishGetReady
 * sets TimeManager.scale back to 1 and re-enables the control buttons through GameRunCtrl.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetReady : MonoBehaviour {
    public float lightIntervalTime = 1;
    public float lightIntervalInitDelayTime = 0.25f;
    public float lightIntervalTimeLeft = 1;
    public float lastOneShowDuration = 0.5f;
    public Sprite redLightSprite;
    public Sprite greenLightSprite;
    public Transform lightsParent;
    public List<LayoutElement> lightElements;
    public List<Image> trafficeLights;
    public int currentLightIndex;
    public bool inGetReady;
    public AudioSource redLightSound;
    public AudioSource greenLightSound;

    void Awake() {
    }
    void Start() {
    }
    
    /// <summary>
    /// Editor context-menu helper that rebuilds both lists from lightsParent's children in sibling
    /// order and renames them; images are ordered by their parent's sibling index, so each image
    /// takes the position of the element that holds it.
    /// </summary>
    [ContextMenu("GetElements")]
    public void GetElements() {
        lightElements.Clear();
        lightElements.AddRange(lightsParent.gameObject.GetComponentsInChildren<LayoutElement>());
        lightElements.Sort((a, b) => a.transform.GetSiblingIndex() - b.transform.GetSiblingIndex());
        for (int i = 0; i < lightElements.Count; i++) {
            lightElements[i].name = "LightElement" + (i + 1);
        }

        trafficeLights.Clear();
        trafficeLights.AddRange(lightsParent.gameObject.GetComponentsInChildren<Image>());
        trafficeLights.Sort((a, b) => a.transform.parent.GetSiblingIndex() - b.transform.parent.GetSiblingIndex());
        for (int i = 0; i < trafficeLights.Count; i++) {
            trafficeLights[i].name = "trafficeLights" + (i + 1);
        }
    }
    // Update is called once per frame
    void Update() {
        if (inGetReady) {
            // Each frame subtracts at most 0.02 seconds, so a long frame cannot jump the countdown
            // ahead, and unscaled time keeps it running whatever the time scale is.
            lightIntervalTimeLeft -= Mathf.Min(Time.unscaledDeltaTime, 0.02f);
            if (lightIntervalTimeLeft < 0) {
                NextTrafficLightState();
            }
        }
    }
    public void InitTrafficLightShowDelay(float delayTime) {
        inGetReady = false;
        TimeManager.scale = 0;
        // The true argument makes the delay ignore the time scale, which has just been set to 0
        // through TimeManager.
        DOVirtual.DelayedCall(delayTime, () => {
            InitTrafficeLight();
        }, true);
    }
    public void InitTrafficeLight() {
        // The first interval is lengthened by the initial delay: with the defaults, 1 + 0.25 =
        // 1.25 seconds pass before the second light.
        lightIntervalTimeLeft = lightIntervalTime + lightIntervalInitDelayTime;
        currentLightIndex = 0;
        for (int i = 0; i < trafficeLights.Count; i++) {
            trafficeLights[i].gameObject.SetActive(true);
            trafficeLights[i].sprite = redLightSprite;
        }
        // Needs at least one light; index 0 starts green while every other light stays red.
        trafficeLights[currentLightIndex].sprite = greenLightSprite;
        trafficeLights[currentLightIndex].gameObject.SetActive(true);
        PlayGreenLightSound();
        lightsParent.localScale = Vector3.one;
        inGetReady = true;
    }
    public void NextTrafficLightState() {
        currentLightIndex++;
        // Trace with four lights: index 0 is lit at init, the steps reaching 1 and 2 light one
        // more each, the step reaching 3 turns all four green for lastOneShowDuration, and the
        // step reaching 4 finishes.
        if (currentLightIndex < trafficeLights.Count - 1) {
            trafficeLights[currentLightIndex].sprite = greenLightSprite;
            PlayGreenLightSound();
            lightIntervalTimeLeft = lightIntervalTime;
        }
        else if (currentLightIndex == trafficeLights.Count - 1) {
            lightIntervalTimeLeft = lastOneShowDuration;
            for (int i = 0; i < trafficeLights.Count; i++) {
                trafficeLights[i].sprite = greenLightSprite;
            }
            PlayRedLightSound();
        }
        else {
            lightIntervalTimeLeft = lightIntervalTime;
            lightsParent.localScale = Vector3.zero;
            FinishGetReady();
        }
    }
    public void FinishGetReady() {
        lightsParent.localScale = Vector3.zero;
        inGetReady = false;
        TimeManager.scale = 1;
        GameRunCtrl.GetSingle().ToggleControlButtonEnable(true);
    }


    public void PlayRedLightSound() {
        // Mute follows the global sound setting on every play, and stopping first makes each step
        // play the clip from the beginning.
        redLightSound.mute = !Main.GetSingle().isSoundOn;
        redLightSound.loop = false;
        if (redLightSound.isPlaying) {
            redLightSound.Stop();
        }
        redLightSound.Play();
    }
    public void PlayGreenLightSound() {
        greenLightSound.mute = !Main.GetSingle().isSoundOn;
        greenLightSound.loop = false;
        if (greenLightSound.isPlaying) {
            greenLightSound.Stop();
        }
        greenLightSound.Play();
    }
}
