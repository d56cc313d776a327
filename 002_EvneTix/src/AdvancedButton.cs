/*
 * Turns a pointer click into click events with an optional sound. An interactable, active button
 * fires OnStartClick at once, then OnClick either when the click sound ends or after maxTime,
 * whichever comes first. A non-interactable button fires OnClickDisabled instead, with
 * soundDisabled choosing whether clipSoundDisabled plays first. When ui is set, clicks are ignored
 * while ui.inAnim is true.
 */
using UnityEngine.Events;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AdvancedButton : Selectable, IPointerClickHandler
{

    public bool soundDisabled = false;
    [RefAudioClipPrefer_contains("click")]
    public RefAudioClip clipSound;
    public RefAudioClip clipSoundDisabled;
    public UI ui;
    public Button.ButtonClickedEvent OnClickDisabled = new Button.ButtonClickedEvent();
    public Button.ButtonClickedEvent OnStartClick = new Button.ButtonClickedEvent();
    public Button.ButtonClickedEvent OnClick = new Button.ButtonClickedEvent();

    public bool playSound = true;
    public float maxTime = 0.3f;

    public Button.ButtonClickedEvent onClick { get { return OnClick; } }

    public float SoundLength
    {
        get
        {
            if (clipSound == null) return 0;
            if (SoundEventManager.I.findcfg(clipSound) == null) return 0;
            AudioClipConfig config = SoundEventManager.I.findcfg(clipSound);
            return config != null ? config.length : 0;
        }
    }
    public float SoundDisabledLength
    {
        get
        {
            if (clipSoundDisabled == null) return 0;
            if (SoundEventManager.I.findcfg(clipSoundDisabled) == null) return 0;
            AudioClipConfig config = SoundEventManager.I.findcfg(clipSoundDisabled);
            return config != null ? config.length : 0;
        }
    }
    /// <summary>
    /// Click sound length capped at maxTime: a 0.5 s clip with maxTime 0.3 gives 0.3, and a missing
    /// clip or config gives 0.
    /// </summary>
    public float length { get { return UnityEngine.Mathf.Min(SoundLength, maxTime); } }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (IsInteractable())
        {
            if (IsActive())
                if (ui == null || !ui.inAnim)
                {
                    // Blocks further clicks through the UI for the capped sound time plus a 0.05 s
                    // margin.
                    if (ui) ui.animateFor(length + 0.05f);
                    OnStartClick.Invoke();
                    if (playSound)
                        Handle(SoundLength, clipSound, OnClick);
                    else
                        OnClick.Invoke();
                }
        }
        else if (ui == null || !ui.inAnim)
        {
            if (soundDisabled)
            {
                Handle(SoundDisabledLength, clipSoundDisabled, OnClickDisabled);
            }
            else OnClickDisabled.Invoke();
        }
    }

    /// <summary>
    /// The length parameter hides the capped property, so this compares the full clip length with
    /// maxTime. A longer clip plays without a callback and the event fires after maxTime. A shorter
    /// one fires the event from the play callback. The wait runs on the SoundEventManager, not on
    /// this button.
    /// </summary>
    private void Handle(float length, RefAudioClip sound, Button.ButtonClickedEvent click)
    {
        if (length > maxTime)
        {
            SoundEventManager.I.PlayMulti(sound, 0);
            SoundEventManager.I.StartCoroutine(Wait(click));
        }
        else
            SoundEventManager.I.PlayMulti(sound, () => { click.Invoke(); }, 0);
    }

    /// <summary>
    /// Only used when the clip outlasts maxTime, so the event fires maxTime seconds after the
    /// click.
    /// </summary>
    IEnumerator Wait(Button.ButtonClickedEvent click)
    {
        yield return new UnityEngine.WaitForSeconds(maxTime);
        click.Invoke();
    }
}
