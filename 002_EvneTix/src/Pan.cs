/*
 * Runs a list of per-element UI transitions: "in" when the GameObject is enabled and "out" when it
 * is disabled. Each Anim records its rest offsets, scale, alpha and rotation once through init.
 * playAnim then turns elapsed time into a progress f and applies it according to the mode.
 * OnEnable and OnDisable only store a new iterator in exAnim and do not start it, so it advances
 * only when exAnim is iterated by whoever holds it. Each step moves every still-running Anim
 * forward using time scaled by ui.TimeScale, and inAnim clears once none remain.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BackButton))]
public class Pan : MonoBehaviour
{
    public enum Transition
    {
        MoveToLeft,
        MoveToRight,
        MoveToTop,
        MoveToBottom,
        ScaleToZero,
        FadeOut,
        Disable,
        Action,
        PlaySound,
        Rotation,
        infiniteScale
    }

    /// <summary>
    /// In plays only on enable and Out only on disable; playAnim returns false at once in the other
    /// direction.
    /// </summary>
    public enum Active
    {
        InOut,
        In,
        Out
    }

    [Serializable]
    public class Anim
    {
        public RectTransform rect;
        public MaskableGraphic layoutElement;
        public CanvasGroup canvasGroup;
        public GameObject toDisable;
        public Button.ButtonClickedEvent run;
        public Lerp lerpIN;
        public Lerp lerpOut;

        /// <summary>
        /// Replaces the ui.width or ui.height distance of the Move modes with startPos.
        /// </summary>
        public bool customStartPos;
        /// <summary>
        /// In ScaleToZero this sets the starting scale instead of 0; in infiniteScale it replaces
        /// 100 as the upper clamp.
        /// </summary>
        public bool customStartScale;
        public bool XOnly;
        public bool YOnly;

        public float startPos;
        public float startScale;
        public float delayIn;
        public float delayOut;
        public float timeIn;
        public float timeOut;
        public Transition mode;

        public float amplRotation;

        public Active active;

        public RefAudioClip sfx;

        [HideInInspector]
        public Vector3 initialScale;
        [HideInInspector]
        public Vector2 exoffsetMin;
        [HideInInspector]
        public Vector2 exoffsetMax;
        [HideInInspector]
        public float exalpha;
        [HideInInspector]
        public Quaternion exRotation;

        /// <summary>
        /// Records the rest state that later offsets, scales and rotations are measured from.
        /// Missing components fall back to identity values, so a FadeOut through canvasGroup always
        /// scales from alpha 1.
        /// </summary>
        public void init()
        {
            if (rect != null)
            {
                exoffsetMin = rect.offsetMin;
                exoffsetMax = rect.offsetMax;
                initialScale = rect.localScale;
            }
            else
            {
                initialScale = Vector3.one;
            }
            if (layoutElement != null)
            {
                exalpha = layoutElement.color.a;
            }
            else
            {
                exalpha = 1f;
            }
            if (rect != null)
            {
                exRotation = rect.localRotation;
            }
            else
            {
                exRotation = Quaternion.identity;
            }
        }

        void move(float f, Vector2 v)
        {
            // ReferenceEquals catches a field that was never assigned, while Unity's overloaded ==
            // below also treats destroyed objects as null.
            if (!ReferenceEquals(rect, null))
            {
                if (rect == null) return;//bug indéfinissable: unity nous ping des gameobject plein de nul
                rect.offsetMin = exoffsetMin + v * f;
                rect.offsetMax = exoffsetMax + v * f;
            }
        }

        //true tant que l'anim n'est pas fini
        public bool playAnim(string name, UI ui, float dt, bool in_)
        {
            // Skipped directions return false, so the coroutine drops these Anims on the first
            // step.
            if (in_ && active == Active.Out) return false;
            if (!in_ && active == Active.In) return false;

            // Normalizes time past the delay. With delayIn 0.2 and timeIn 0.5, an elapsed 0.45
            // gives 0.5. The value is negative during the delay.
            if (in_) dt = (dt - delayIn) / timeIn;
            else dt = (dt - delayOut) / timeOut;

            float f = Mathf.Clamp01(dt);
            if (in_)
            {
                if (lerpIN != null) f = lerpIN.curve.Evaluate(f);
            }
            else
            {
                // Out runs in reverse, so f always means 1 = shown and 0 = hidden. At t=0.25 the
                // out curve is sampled at 0.75.
                if (lerpOut != null) f = lerpOut.curve.Evaluate(1 - f);
                else
                    f = 1f - f;
            }

            switch (mode)
            {
                case Transition.Rotation:
                    rect.localRotation = exRotation * Quaternion.Euler(0f, 0f, f * amplRotation);
                    break;
                case Transition.Disable:
                    // The target is inactive before the in-delay ends and after the out completes,
                    // and active otherwise.
                    bool toGo = ((in_ && dt < 0f) || (!in_ && dt > 1f));
                    if (toDisable) toDisable.SetActive(!toGo);
                    break;
                case Transition.FadeOut:
                    if (layoutElement != null)
                        layoutElement.color = new Color(layoutElement.color.r, layoutElement.color.g, layoutElement.color.b, exalpha * f);
                    else if (canvasGroup != null)
                        canvasGroup.alpha = exalpha * f;
                    break;
                case Transition.MoveToBottom:
                    // The offset is (1-f) times the distance, so f=1 sits at rest and f=0 sits a
                    // full ui.height below.
                    if (customStartPos)
                        move(1f - f, new Vector2(0, startPos));
                    else
                        move(1f - f, new Vector2(0, -ui.height));
                    break;
                case Transition.MoveToLeft:
                    if (customStartPos)
                        move(1f - f, new Vector2(startPos, 0f));
                    else
                        move(1f - f, new Vector2(-ui.width, 0f));
                    break;
                case Transition.MoveToRight:
                    if (customStartPos)
                        move(1f - f, new Vector2(startPos, 0f));
                    else
                        move(1f - f, new Vector2(ui.width, 0f));
                    break;
                case Transition.MoveToTop:
                    if (customStartPos)
                        move(1f - f, new Vector2(0, startPos));
                    else
                        move(1f - f, new Vector2(0, ui.height));
                    break;
                case Transition.ScaleToZero:
                    if (!ReferenceEquals(rect, null))
                    {
                        if (!XOnly && !YOnly)
                        {
                            // With customStartScale the scale runs from startScale to 1:
                            // startScale 0.5 at f=0.4 gives 0.7. If both XOnly and YOnly are set,
                            // nothing changes.
                            rect.localScale = initialScale * (!customStartScale ? f : (f * (1f - startScale) + startScale));
                        }
                        else if (XOnly && !YOnly)
                        {
                            rect.localScale = new Vector2(initialScale.x * (!customStartScale ? f : (f * (1f - startScale) + startScale)),
                                                          rect.localScale.y);
                        }
                        else if (!XOnly && YOnly)
                        {
                            rect.localScale = new Vector2(rect.localScale.x,
                                                          initialScale.y * (!customStartScale ? f : (f * (1f - startScale) + startScale)));
                        }
                    }

                    break;
                case Transition.infiniteScale:

                    if (!ReferenceEquals(rect, null))
                    {
                        // Scale is 1/f clamped to at least 1: f=0.5 gives 2, and f=0 gives
                        // infinity, clamped to 100 or to startScale.
                        var scale = Mathf.Clamp(1f / f, 1f, !customStartScale ? 100f : startScale);
                        if (!XOnly && !YOnly)
                        {
                            rect.localScale = initialScale * scale;
                        }
                        else if (XOnly && !YOnly)
                        {
                            rect.localScale = new Vector2(initialScale.x * scale,
                                                          rect.localScale.y);
                        }
                        else if (!XOnly && YOnly)
                        {
                            rect.localScale = new Vector2(rect.localScale.x,
                                                          initialScale.y * scale);
                        }
                    }
                    break;
                case Transition.Action:
                    // Fires on the step where dt reaches 1, and that same step returns false, so
                    // the coroutine runs it once per pass.
                    if (dt >= 1f)
                    {
                        run.Invoke();
                    }
                    break;
                case Transition.PlaySound:
                    if (dt >= 1f)
                    {
                        SoundEventManager.I.Play(sfx, 0f);
                    }
                    break;
            }
            // Stays true through the delay and until normalized time reaches 1.
            return dt < 1;
        }
    }

    public UI ui;
    public List<Anim> anim;
    /// <summary>
    /// Holds the latest iterator from startAnim; each enable or disable replaces it, dropping an
    /// unfinished one.
    /// </summary>
    public IEnumerator exAnim;
    bool initialized;
    public bool DontPlayFirstEnable;
    /// <summary>
    /// Counts enables so that DontPlayFirstEnable skips only the first one.
    /// </summary>
    int animCount;

    void OnEnable()
    {
        animCount++;
        if (DontPlayFirstEnable && animCount <= 1)
        {
            return;
        }

        startAnim(true);
    }

    void OnDisable()
    {
        // Sets up the out transition, discarding any in iterator still pending.
        startAnim(false);
    }

    void startAnim(bool a)
    {
        exAnim = IEAnim(a);
    }

    /// <summary>
    /// Rest state is captured only once; Reinit records it again.
    /// </summary>
    void testInit()
    {
        if (!initialized) Reinit();
    }

    public void Reinit()
    {
        initialized = true;
        foreach (Anim a in anim) a.init();
    }

    //a appeler manuellement
    public void SetReadyToShow()
    {
        testInit();
        // Time -1 lies before every delay, so an inactive panel is put into its starting pose
        // before it is shown.
        if (!this.gameObject.activeInHierarchy)
            foreach (Anim a in anim) a.playAnim(this.gameObject.name, ui, -1f, true);
    }

    bool inAnim_;

    public bool inAnim
    {
        get
        {
            return inAnim_;
        }
    }

    IEnumerator IEAnim(bool in_)
    {
        // An iterator body starts on its first MoveNext, so the start time and the inAnim flag are
        // set only once iteration begins.
        float t = Time.time;
        inAnim_ = true;
        testInit();
        yield return 1;
        // Works on a copy so that changes to anim during playback don't affect this pass.
        var animcpy = new List<Anim>(anim);
        while (true)
        {
            // The whole elapsed time is scaled, so changing ui.TimeScale mid-run also rescales the
            // time already elapsed.
            float tt = (Time.time - t) * ui.TimeScale;
            bool isanim = false;
            var stilltrues = new List<Anim>();
            foreach (Anim a in animcpy)
            {
                if (a.playAnim(this.gameObject.name, ui, tt, in_))
                {
                    isanim = true;
                    stilltrues.Add(a);
                }
            }
            animcpy = stilltrues;
            if (isanim)
                yield return 1;
            else
            {
                // Set only when no Anim reports progress, which also happens on the first step if
                // every Anim is skipped.
                inAnim_ = false;
                break;
            }
        }
    }
}
