/*
 * Hides the pinup unless HomeUI enables it; otherwise scales it from 0.8 to 1.0 and sets its tween
 * end x from -190 to -235 by screen ratio.
 */
using UnityEngine;

public class HomePinup : RawImage2D
{
    public TweenPositionUI finalPosition;

    protected override void Awake()
    {
        base.Awake();

        // This reads HomeUI.Instance during Awake, so it relies on the getter's scene search if
        // HomeUI's own Awake has not run.
        if (HomeUI.Instance.showPinup)
            initAnim();
        else
            visible = false;
    }

    private void initAnim()
    {
        float lerp = Mathf.Clamp01((CameraUI.ratio - 1.3333334f) / (1.7777778f - 1.3333334f));
        float scale = Mathf.Lerp(0.8f, 1.0f, lerp);
        transform.localScale = new Vector3(scale, scale, scale);

        finalPosition.to.x = Mathf.Lerp(-190f, -235f, lerp);
    }
}
