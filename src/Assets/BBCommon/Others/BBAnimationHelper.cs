/*
 * Static helpers that run callbacks over time with coroutines: a per-frame lerp, a one-frame
 * delay, a timed delay and a wait for the next key press. The lerp overloads with no script, or a
 * null one, and the key-press wait run on the scene's single BBAnimationHelper found through
 * instance, so one must exist.
 */
using UnityEngine;
using System.Collections;
using System;

public class BBAnimationHelper : MonoBehaviour {
    
    private static BBAnimationHelper sharedInstance = null;
    public static BBAnimationHelper instance {
        get {
            if (sharedInstance == null) {
                sharedInstance = FindObjectOfType(typeof(BBAnimationHelper)) as BBAnimationHelper;
                if (sharedInstance == null) {
                    Debug.Log("Could not locate a BBAnimationHelper object. You have to have exactly one BBAnimationHelper in the scene.");
                }
            }
            return sharedInstance;
        }
    }

    public static void lerpMe(float time, Action<float> lerpAction) {
        lerpMe(null, time, lerpAction, null);
    }

    public static void lerpMe(float time, Action<float> lerpAction, Action completion) {
        lerpMe(null, time, lerpAction, completion);
    }

    public static void lerpMe(MonoBehaviour script, float time, Action<float> lerpAction) {
        if (script == null) {
            instance.StartCoroutine(BBAnimationHelper.doStandardLerp(time, lerpAction, null));
        } else {
            script.StartCoroutine(BBAnimationHelper.doStandardLerp(time, lerpAction, null));
        }
    }

    public static void lerpMe(MonoBehaviour script, float time, Action<float> lerpAction,Action completion) {
        if (script == null) {
            instance.StartCoroutine(BBAnimationHelper.doStandardLerp(time, lerpAction, completion));
        } else {
            script.StartCoroutine(BBAnimationHelper.doStandardLerp(time, lerpAction, completion));
        }
    }

    /// <summary>
    /// lerpAction gets elapsed time over duration, 0 on the first frame, and the last value passed
    /// is above 1: with time 0.5 and a frame at 0.52 s it gets 1.04, so callers must clamp. With
    /// time 0 the first fraction is NaN, the loop is skipped and only completion runs.
    /// </summary>
    public static IEnumerator doStandardLerp(float time, Action<float> lerpAction, Action completion) {
        float fStartTime = Time.time;
        float fLerpLength = time;
        float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f) {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
            lerpAction.Invoke(fCurrLerp);
            yield return null;
        }
        if (completion != null) {
            completion.Invoke();
        }
    }

    public static void playOnNextFrame(MonoBehaviour script, Action completion) {
        script.StartCoroutine(oneFrame(completion));
    }

    public static IEnumerator oneFrame(Action completion) {
        yield return null;
        completion.Invoke();
    }

    public static void playAfterDelay(MonoBehaviour script, float delay, Action completion) {
        script.StartCoroutine(afterDelay(delay, completion));
    }

    /// <summary>
    /// Adds a notifier component set to fire on typed text only, which removes itself after firing;
    /// every call adds another one.
    /// </summary>
    public static void playOnNextInputEvent(Action completion) {
        BBInputEventNotifier notifier = instance.gameObject.AddComponent<BBInputEventNotifier>();
        notifier.notifyOnKeyDown = true;
        notifier.notifyOnMouseDown = false;
        notifier.notifyOnTouchDown = false;
        notifier.destroyOnComplete = true;
        notifier.completionAction = completion;
    }

    public static IEnumerator afterDelay(float delay, Action completion) {
        yield return new WaitForSeconds(delay);
        completion.Invoke();
    }
}
