/// <summary>
/// Prepares the home screen's more-games button, which starts inactive and appears only through
/// show or setToFinalState. When GameManager.isAmazon() is true, init deactivates the object and
/// each public method returns at once. Its width is the label width plus the sprite's left and
/// right borders, and with the pinup shown its tween end x runs from -145 to -106 by screen ratio.
/// </summary>
public class MoreGamesButton : AnimatedButton2D
{
    public TweenPositionUI tweenPosition;

    protected Image2D _image2d;

    protected override void Awake()
    {
        base.Awake();
        _image2d = GetComponent<Image2D>();
        init();
    }

    private void init()
    {
        if (GameManager.isAmazon())
        {
            gameObject.SetActive(false);
            return;
        }

        _image2d.width = label.width + (_image.sprite.border.x + _image.sprite.border.z);
        if (HomeUI.Instance.showPinup)
        {
            var lerp = UnityEngine.Mathf.Clamp01((CameraUI.ratio - 1.3333334f) / (1.7777778f - 1.3333334f));

            tweenPosition.to.x = UnityEngine.Mathf.Lerp(-145f, -106f, lerp);
        }
        // The button is left inactive until HomeUI's intro or shortcut turns it on.
        gameObject.SetActive(false);

    }

    public void show()
    {
        if (GameManager.isAmazon()) return;

        gameObject.SetActive(true);
        _tweenController.playForward();
    }

    public void setToStartState()
    {
        if (GameManager.isAmazon()) return;
        _tweenController.setToStart();
    }

    public void setToFinalState()
    {
        if (GameManager.isAmazon()) return;
        gameObject.SetActive(true);
        _tweenController.setToEnd();
    }
}
