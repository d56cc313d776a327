/*
 * Runs the main play button: press and release swap its text color with the HomeUI banner colors,
 * and entering or leaving while held does the same. In Awake it subscribes showDiamonds to the
 * button's tween finish, shrinks the font for listed languages and places the two diamond tweens
 * on either side of the label. setToStartState and setToFinalState jump straight to either end
 * without playing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class PlayButton : AnimatedButton2D, IPointerExitHandler, IPointerEnterHandler {

   //TWEENS VARIABLES--------------
   [Header("Tweens")]
   public TweenControllerUI diamondLeft;
   public TweenControllerUI diamondRight;
   
   //SWAP COLORS WHEN CLICKED AND RELEASED
   [Header("Swap Colors")]
   public Color textColor;
   public Color barColor;
   public Color bordersColor;
   
   //LANGUAGES WITH DIFFERENT FONT SIZE
   [Header("Reduced Language")]
   public List<string> reducedLanguage;
   public int reduceSize;

   /// <summary>
   /// Tracks a press from onPress until onRelease so enter and exit can restore the pressed look.
   /// </summary>
   private bool _down = false;

   
   //INIT FUNCTIONS---------
   protected override void Awake()
   {
      base.Awake();

      //SHOW DIAMONDS WHEN BUTTON IS READY
      _tweenController.onFinish += showDiamonds;

      // Matches the system language name as text against the entries in reducedLanguage.
      if(reducedLanguage.Contains(TextManager.translate.systemLanguage.ToString()))
         label.fontSize = reduceSize;

      init();
   }

   //UNITY CALLS------
   void OnEnable()
   {
      _down = false;
      // Resets the banner to released colors whenever the button appears.
      setUp();
   }

   //CLICK HANDLERS-------------------

   protected override void onPress()
   {
      base.onPress();

      _down = true;
      setDown();
   }

   protected override void onRelease()
   {
      base.onRelease();

      _down = false;
      setUp();
   }

   //EVENT TRIGGER METHODS----

   public void OnPointerEnter(PointerEventData data)
   {
      if(_down) setDown();
   }

   public void OnPointerExit(PointerEventData data)
   {
      if(_down) setUp();
   }
   
   
   //TWEENS HANDLERS--------------------
   
   public void init()
   {
      //move diamonds to the center of the PlayButton
      
      float xMove = label.width / 2 + 48;
      
      TweenPositionUI tween = diamondLeft.GetComponent<TweenPositionUI>();
      tween.to.x = -xMove;
      // from.x is shifted by the same amount so each diamond keeps its travel. Example: label
      // width 200 gives xMove 148, so the left diamond ends at -148. Calling init again shifts
      // from.x again.
      tween.from.x += tween.to.x;
      
      tween = diamondRight.GetComponent<TweenPositionUI>();
      tween.to.x = xMove;
      tween.from.x += tween.to.x;
      
      if(HomeUI.Instance.showPinup)
      {
         // Ratio 4:3 gives 0 and 16:9 gives 1, clamped between. Example: ratio 1.5 gives 0.375, so
         // to.x is -145 + 39 * 0.375 = -130.375.
         float ratioFactor = Mathf.Clamp01((CameraUI.ratio - 4f/3) / (16f/9 - 4f/3));
         
         tween = GetComponent<TweenPositionUI>();
         tween.to.x = Mathf.Lerp(-145,-106,ratioFactor);
      }
   }
   
   public void setToStartState()
   {
      _tweenController.setToStart();
      
      diamondLeft.setToStart();
      diamondLeft.gameObject.SetActive(false);
      
      diamondRight.setToStart();
      diamondRight.gameObject.SetActive(false);
   }
   
   public void setToFinalState()
   {
      // Unsubscribed first so jumping to the end does not also start the diamond animation.
      _tweenController.onFinish -= showDiamonds;
      _tweenController.stop();
      
      _tweenController.setToEnd();
      diamondLeft.gameObject.SetActive(true);
      diamondLeft.setToEnd();
      
      diamondRight.gameObject.SetActive(true);
      diamondRight.setToEnd();
   }
   
   
   public void showDiamonds()
   {
      //remove listeners
      _tweenController.onFinish -= showDiamonds;
      
      diamondLeft.gameObject.SetActive(true);
      diamondLeft.playForward();
      
      diamondRight.gameObject.SetActive(true);
      diamondRight.playForward();
   }
   
   private void setUp()
   {
      _text.color = textColor;
      // Released state: text in textColor on a barColor banner; setDown swaps the two.
      HomeUI.Instance.banner.backgroundColor = barColor;
      HomeUI.Instance.banner.bordersColor = bordersColor;
   }
   
   private void setDown()
   {
      _text.color = barColor;
      HomeUI.Instance.banner.backgroundColor = textColor;
      HomeUI.Instance.banner.bordersColor = barColor;
   }
}
