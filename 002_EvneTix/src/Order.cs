/*
 * Runs one order card through chains of animation callbacks. showOrder plays the background in,
 * and when it finishes the order is filled and the content plays in. Only after the content
 * finishes is the order activated and onShowFinish raised. Ending runs in reverse: validate or
 * outOfTime shows a result, the result hides, the content and then the background play backward,
 * and finally the card hides and the buddy at orderId goes out. Each handler unsubscribes itself
 * as it subscribes the next. _activated is set true only when the content show finishes, and
 * training mode leaves the timer and smiley off.
 */
using UnityEngine;

public class Order : InteractiveUI
{
    public delegate void onChangeDelegate();
    public const int ORDER_FIXED = 0;
    public const int ORDER_FREE = 1;
    public const int ORDER_CONSTRAINED = 2;
    public int orderId;
    public TweenControllerUI background;
    public Cupcake cupcake;
    public OrderTimer timer;
    public OrderItems items;
    public GameObject joker;
    public GameObject question;
    public TweenScaleUI content;
    public OrderSmiley smiley;
    public OrderResult result;
    int _type;
    float _time;
    System.Collections.Generic.List<Item.Type> _itemsType;
    Rect _rect;
    public onChangeDelegate onShowFinish;
    public onChangeDelegate onValidate;
    public onChangeDelegate onHideFinish;
    protected override void Awake()
    {
        base.Awake();
        timer.onTimerOut += outOfTime;
        // The size and offset come from the collider once; the rect getter later replaces the
        // center with the current position.
        _rect.size = _collider.size;
        _rect.center = _collider.offset;
        visible = false;
    }
    private void Update()
    {
        if (timer.isRunning() && !GameUI.paused)
        {
            // While the timer runs and the game is not paused, satisfaction tracks timer.factor
            // every frame.
            smiley.updateSatisfaction(timer.factor);
        }
    }
    public override bool visible
    {
        get { return base.gameObject.activeSelf; }
        set
        {
            background.gameObject.SetActive(value);
            base.gameObject.SetActive(value);
        }
    }
    public int type
    {
        get { return _type; }
    }
    public System.Collections.Generic.List<Item.Type> types
    {
        get
        {
            // Constrained orders report the item panel's types; free and fixed orders report the
            // cupcake's types.
            if (_type == ORDER_CONSTRAINED)
                return items.types;
            else
                return cupcake.types;
        }
    }
    public float restTimeFactor
    {
        // For example, 5 seconds left of a 20 second total gives 0.25.
        get { return timer.time / timer.totalTime; }
    }
    public Rect rect
    {
        get
        {
            // Only the center is refreshed on each read; the size stays as set in Awake.
            _rect.center = transform.position;
            return _rect;
        }
    }
    public int length
    {
        get;
        private set;
    }
    /// <summary>
    /// Only stores the list reference and its count; the type and widgets are chosen later by
    /// fillOrder, once the background show finishes.
    /// </summary>
    public void setOrder(System.Collections.Generic.List<Item.Type> types)
    {
        gameObject.SetActive(true);
        _itemsType = types;
        visible = false;
        length = types.Count;
    }
    public void showOrder()
    {
        _activated = false;
        // The time is read now but only applied to timer.totalTime in onBackgroundShowFinish.
        _time = GameManager.Instance.getOrderTime();
        background.gameObject.SetActive(true);
        background.onAnimationIdFinish += onBackgroundShowFinish;
        // Both background tracks are reset; track 1 is the one badFlash plays.
        background.setToStart(0);
        background.setToStart(1);
        background.playForward(0);
        SoundManager.Instance.PlaySound(SoundManager.Instance.orderIn, 0f);
        if (GameUI.trainingMode == false)
        {
            timer.gameObject.SetActive(true);
            smiley.gameObject.SetActive(true);
            // The content sits further left (-26 instead of -20) when the timer and smiley are
            // shown.
            content.transform.localPosition = new Vector3(-26.0f, 0.0f, 0.0f);
        }
        else
        {
            timer.gameObject.SetActive(false);
            smiley.gameObject.SetActive(false);
            content.transform.localPosition = new Vector3(-20.0f, 0.0f, 0.0f);
        }
    }
    /// <summary>
    /// The item count picks the type: 0 gives a free order with joker and question, 1 gives a
    /// constrained order on the items panel, and 2 or more gives a fixed order drawn on the
    /// cupcake, centered and raised by 12.
    /// </summary>
    void fillOrder()
    {
        cupcake.clear();
        if (_itemsType.Count == 0)
        {
            _type = ORDER_FREE;
            joker.SetActive(true);
            question.SetActive(true);
            items.gameObject.SetActive(false);
        }
        else if (_itemsType.Count < 2)
        {
            _type = ORDER_CONSTRAINED;
            joker.SetActive(true);
            question.SetActive(false);
            items.setTypes(_itemsType);
        }
        else
        {
            _type = ORDER_FIXED;
            joker.SetActive(false);
            question.SetActive(false);
            items.gameObject.SetActive(false);
            cupcake.setItems(_itemsType);
            cupcake.center(false);
            cupcake.y += 12.0f;
        }
    }
    void setVisible(bool b)
    {
        gameObject.SetActive(b);
        background.gameObject.SetActive(b);
        cupcake.gameObject.SetActive(b);
        // setVisible(true) turns every part on, so fillOrder must run after it to switch the
        // unused parts back off.
        timer.gameObject.SetActive(b && !GameUI.trainingMode);
        items.gameObject.SetActive(b);
        joker.SetActive(b);
        question.SetActive(b);
        items.gameObject.SetActive(b);
    }
    public void validate()
    {
        timer.stop();
        _activated = false;
        // When the result finishes showing, onResultShowFinish swaps in the hide handler, which
        // then starts the content hide.
        result.anim.onAnimationIdFinish += onResultShowFinish;
        result.showValidate();
        if (onValidate != null)
            onValidate();
    }
    public void outOfTime()
    {
        stop();
        _activated = false;
        result.anim.onAnimationIdFinish += onResultShowFinish;
        result.showUnvalidate();
        OrderManager.Instance.outOfTime(orderId);
        SoundManager.Instance.PlaySound(SoundManager.Instance.orderWrong, 0f);
    }
    public void stop()
    {
        timer.stop();
    }
    public void pause()
    {
        // Resume restarts the timer and smiley only outside training mode.
        timer.stop();
        content.pause();
        if (GameUI.trainingMode == false)
            smiley.anim.pause();
        result.anim.pause();
    }
    public void resume()
    {
        if (GameUI.trainingMode == false)
        {
            timer.resume();
            smiley.anim.resume();
        }
        content.resume();
        result.anim.resume();
    }
    public void close()
    {
        _activated = false;
        stop();
        // Skips the result animation and enters the hide chain directly; the id argument is not
        // used.
        onResultHideFinish(0);
    }
    public override void hide()
    {
        _activated = false;
        base.hide();
        background.gameObject.SetActive(false);
    }
    public void badFlash()
    {
        // Ignored until the content show has finished and until validate, outOfTime, close or hide
        // clears the flag.
        if (_activated == false)
            return;
        background.playForward(1);
    }
    void onBackgroundShowFinish(int id)
    {
        // Finish events from other tracks, such as the flash on track 1, are ignored.
        if (id != 0)
            return;
        background.onAnimationIdFinish -= onBackgroundShowFinish;
        setVisible(true);
        timer.totalTime = _time;
        if (GameUI.trainingMode == false)
        {
            timer.show();
            smiley.init();
            smiley.show();
        }
        fillOrder();
        content.setToStart();
        content.playForward();
        content.onFinish += onContentShowFinish;
        // The result stays hidden until validate or outOfTime shows it.
        result.visible = false;
    }
    void onContentShowFinish()
    {
        content.onFinish -= onContentShowFinish;
        _activated = true;
        if (onShowFinish != null)
            onShowFinish();
    }
    void onResultShowFinish(int id)
    {
        result.anim.onAnimationIdFinish -= onResultShowFinish;
        result.anim.onAnimationIdFinish += onResultHideFinish;
        result.hide();
    }
    void onResultHideFinish(int id)
    {
        result.anim.onAnimationIdFinish -= onResultHideFinish;

        content.onFinish += onContentHideFinish;
        // Jumping to the end first makes playBackward run the full hide animation.
        content.setToEnd();
        content.playBackward();
        if (GameUI.trainingMode == false)
        {
            timer.anim.playBackward();
            smiley.hide();
        }
        SoundManager.Instance.PlaySound(SoundManager.Instance.orderOut, 0f);
    }
    void onContentHideFinish()
    {
        content.onFinish -= onContentHideFinish;
        background.onAnimationIdFinish += onBackgroundHideFinish;
        background.setToEnd(0);
        background.playBackward(0);
    }
    void onBackgroundHideFinish(int id)
    {
        if (id != 0)
            return;
        background.onAnimationIdFinish -= onBackgroundHideFinish;
        visible = false;
        // The buddy is looked up by this order's orderId.
        BuddyManager.Instance.buddies[orderId].goOut();
        if (onHideFinish != null)
            onHideFinish();
    }
}
