/*
 * Base for full-screen stages that switch through the shared ToonFader. show disables the stage's
 * buttons, makes it visible, sets the title bar and fades out. The fader's finish event then
 * activates the buttons if the fader ended transparent, or else hides this stage and shows
 * _nextStage. Subclasses set _nextStage and _navigateBack before hiding, and supply resize, back
 * and button handling.
 */
using UnityEngine;

public abstract class GameStage : MonoBehaviour
{
	[Header("Game Stage")]
	public Background.BGTypes background;
    public bool hideOnAwake;
    public MenuButton2D[] buttons;
    
    public bool titleBar = true;
	public Color titleBarColor = Color.white;

    protected bool _activated = false;
    protected bool _navigateBack = false;
    protected GameStage _nextStage = null;

	protected virtual void Awake()
    {
        CameraUI.Instance.onChange += onResize;

		Input.multiTouchEnabled = false;

        if (hideOnAwake)
            gameObject.SetActive(false);
    }

    protected virtual void Update()
    {
        // Escape runs back only while the buttons are active, so not during a fade.
        if (Input.GetKeyDown(KeyCode.Escape) && _activated)
			back();
    }

    public bool visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public virtual void show(bool toFront = true)
    {
        deactivate();

        gameObject.SetActive(true);
        _nextStage = null;
		
		TitleBar.Instance.visible = titleBar;
		
		if (titleBar)
			TitleBar.Instance.color = titleBarColor;

        // This handler is removed again only in nextStage, when the stage leaves.
        ToonFader.Instance.onFinish += onFaderFinish;
        ToonFader.Instance.fadeOut(toFront);
	}
	
    public virtual void hide(bool toFront = true)
    {
        ToonFader.Instance.fadeIn(toFront);
    }

    public virtual void activate()
    {
        setActivated(true);
    }

    public virtual void deactivate()
    {
        setActivated(false);
    }

	protected virtual void setActivated(bool active)
    {
        _activated = active;

        foreach(MenuButton2D button in buttons)
            if (button != null)
                button.setActivated(active);
    }
	
	public virtual void onFaderFinish()
    {
        // A hidden stage ignores the event.
        if (!gameObject.activeSelf)
            return;

        if (ToonFader.Instance.isTransparent())
            activate();
        else
            nextStage();
    }

    public virtual void nextStage()
    {
        ToonFader.Instance.onFinish -= onFaderFinish;
        gameObject.SetActive(false);

        // With no _nextStage the stage just closes; _navigateBack is passed on as toFront.
        if (_nextStage != null)
            _nextStage.show(_navigateBack);
    }

    public abstract void onResize();
    public abstract void back();
    public abstract void buttonsHandler(MenuButton2D button);
}
