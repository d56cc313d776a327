/*
 * Sets the logo's final tween scale between 0.4 and 0.5 by screen ratio, then puts the scaled logo
 * 16 units in from a screen corner.
 */
using UnityEngine;

public class HomeLogo : RawImage2D
{
    public TweenScaleUI finalScale;
    public TweenPositionUI finalPosition;

    protected override void Awake()
    {
        base.Awake();
        initAnim();
    }

    private void initAnim()
    {
        // A ratio of 1.5 gives (1.5 - 1.3333334) / 0.4444444 = 0.375, so the scale is 0.4375.
        float lerp = Mathf.Clamp01((CameraUI.ratio - 1.3333334f) / (1.7777778f - 1.3333334f));
        finalScale.xTo = Mathf.Lerp(0.4f, 0.5f, lerp);
        Vector2 newSize = size * finalScale.xTo;
        finalPosition.to = (newSize - CameraUI.size) / 2.0f;
        finalPosition.to.x += 16;
        finalPosition.to.y = -(finalPosition.to.y + 16);
    }
}
