/*
 * Base popup that fades its background with tweenColor and keeps its buttons disabled while any
 * fade runs. show enables the object and plays the fade forward, activating the buttons when it
 * ends. hide disables the buttons and either plays the fade backward or, when forced, resets it at
 * once. In both cases the object is deactivated through onHideFinish, which subclasses extend.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPanel : MonoBehaviour
{
    [Header("Panel")]
    public bool hideAtStart;
    public Image background;
    public TweenColorUI tweenColor;
    public MenuButton2D[] buttons;

    protected bool _activated = false;

    protected virtual void Awake()
    {
        if (hideAtStart)
            gameObject.SetActive(false);
    }

    public bool visible
    {
        get { return gameObject.activeSelf; }
    }

    public bool activated
    {
        get { return _activated; }
    }

    public virtual void activate()
    {
        setActivated(true);
    }

    public virtual void deactivate()
    {
        setActivated(false);
    }

    public virtual void setActivated(bool active)
    {
        _activated = active;
        
        // Every buttons entry must be assigned, since this loop does no null check.
        for (int i = 0; i < buttons.Length; i++)
            buttons[i].setActivated(active);
    }

    public virtual void show()
    {
        gameObject.SetActive(true);
        deactivate();
        
        tweenColor.onFinish += onShowFinish;
        tweenColor.setToStart();
        tweenColor.playForward();
    }

    public virtual void hide(bool force = false)
    {
        deactivate();
        // A fade-in cut short by the hide must not activate the buttons when the hide ends.
        tweenColor.onFinish -= onShowFinish;

        if (!force)
        {
            tweenColor.onFinish += onHideFinish;
            // Jumping to the end first makes the backward fade start from fully shown, even during
            // a fade-in.
            tweenColor.setToEnd();
            tweenColor.playBackward();
        }
        else
        {
            tweenColor.setToStart();
            onHideFinish();
        }
    }

    protected virtual void onShowFinish()
    {
        tweenColor.onFinish -= onShowFinish;
        activate();
    }

    protected virtual void onHideFinish()
    {
        tweenColor.onFinish -= onHideFinish;
        gameObject.SetActive(false);
    }
}
