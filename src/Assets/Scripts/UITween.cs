using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A named show/hide tween of a UI panel: shown it scales up to showScale, hidden it scales down to hideScale.
public class UITween : MonoBehaviour {
    public string tweenName;
    public Vector3 showScale = Vector3.one;
    public Vector3 hideScale = Vector3.zero;
    public float duration = 0.3f;
    public bool isTweening;

    private static IEnumerable<UITween> Named(string name) {
        return FindObjectsOfType<UITween>().Where(tween => tween.tweenName == name);
    }

    public static void ShowTween(string name) {
        foreach (UITween tween in Named(name)) {
            tween.SetShow();
            tween.Show();
        }
    }

    public static void HideTween(string name) {
        foreach (UITween tween in Named(name)) {
            tween.Hide();
        }
    }

    public static bool GetIsTweening(string name) {
        return Named(name).Any(tween => tween.isTweening);
    }

    // Puts the panel where its show tween starts.
    public void SetShow() {
        gameObject.SetActive(true);
        transform.localScale = hideScale;
    }

    public void Show() {
        PlayTo(showScale);
    }

    public void Hide() {
        PlayTo(hideScale);
    }

    private void PlayTo(Vector3 scale) {
        isTweening = true;
        transform.DOKill();
        transform.DOScale(scale, duration).SetUpdate(true).OnComplete(() => isTweening = false);
    }
}
