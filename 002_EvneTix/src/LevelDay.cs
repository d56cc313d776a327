/*
 * Controls one day button in the level selector: its label holds the day id, and its look switches
 * between unlocked, locked and current using colors from LevelSelectorTest and LevelSelectorBG.
 * Setting enabled runs enable or disable, and both clear the current flag and stop the pulse
 * animation. setCurrent marks the day as the one to play and starts that animation. Pointer down
 * on an unlocked day shows pressed colors and registers it as LevelSelectorTest.dayPressed until
 * pointer up; on a locked day it plays the cross animation and reports to disabledDayHandler.
 * Enter and exit while held switch between pressed and normal colors.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class LevelDay : RectTransform2D, IPointerExitHandler, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler {

   //references
   public Image background;
   public Image borders;
   /// <summary>
   /// Shown in place of the label for id 0.
   /// </summary>
   public Image tutoIcon;
   public Text label;
   public Button button;
   
   //Animation cross
   public TweenScaleUI anim;
   /// <summary>
   /// Cross shown when a locked day is tapped.
   /// </summary>
   public TweenAlphaUI crossAnim;
   
   /// <summary>
   /// Star icons; setStars shows the first N.
   /// </summary>
   public Image[] stars;

   private bool _current = false;
   /// <summary>
   /// True from an accepted pointer down until pointer up, even if the pointer leaves in between.
   /// </summary>
   private bool _down = false;
   private bool _enabled = true;

   void OnEnable()
   {
      // Clears a press that was cut short when the object was turned off, so it does not come back
      // still pressed.
      _down = false;
   }

   public int id
   {
      get
      {
         // The id is kept only as label text, so this parses whatever the setter last wrote.
         return int.Parse(label.text);
      }
      set
      {
         label.text = value.ToString();
         // Id 0 hides the number and shows the tutorial icon; the label text is still set so the
         // getter keeps working.
         label.gameObject.SetActive(value != 0);
         tutoIcon.gameObject.SetActive(value == 0);
         // Renumbering hides any cross left from a tap on the previous day.
         crossAnim.gameObject.SetActive(false);
      }
   }
   
   public bool enabled
   {
      get
      {
         return _enabled;
      }
      set
      {
         _enabled = value;
         
         if(value)
         {
            enable();
         }
         else
         {
            disable();
         }
      }
   }
   
   public override float x
   {
      get
      {
         // Runs Awake when x is read before this object's Awake has cached its RectTransform, as
         // can happen when the container measures days early.
         if(_rectT == null)
         {
            Awake();
         }
         
         return _rectT.anchoredPosition.x;
      }
   }
   
   public float mWidth
   {
      get
      {
         return width / 2f;
      }
   }
   
   // //////////////////////////
   // HANDLERS
   // //////////////////////////
   
   public void OnPointerDown(PointerEventData data)
   {
      // Both the button and the unlocked state are needed; otherwise the tap is rejected with the
      // cross animation and a sound.
      if(!button.interactable || !_enabled)
      {
         setDisabled();
         return;
      }
      _down = true;
      setDown();
      
      LevelSelectorTest.Instance.dayPressed = this;
      
      SoundManager.Instance.PlaySound(SoundManager.Instance.menuPush);
   }
   
   public void OnPointerUp(PointerEventData data)
   {
      // Locked days never set _down, so their release is ignored.
      if(!button.interactable || !_enabled)
         return;
      
      _down = false;
      setUp();
      
      LevelSelectorTest.Instance.dayPressed = null;
   }
   

   // //////////////////////////
   // EVENT TRIGGER METHODS
   // //////////////////////////
   
   public void OnPointerEnter(PointerEventData data)
   {
      if(_down) setDown();
   }
   
   public void OnPointerExit(PointerEventData data)
   {
      if(_down) setUp();
   }
   
   public void setStars(int value)
   {
      for(int i = 0; i < stars.Length; i++)
      {
         // Example with three stars: value 2 shows stars 0 and 1; zero or less hides all, and
         // three or more shows all.
         stars[i].gameObject.SetActive(i < value);
         stars[i].color = LevelSelectorTest.Instance.starsEnabledColor;
      }
   }
   
   public void setCurrent()
   {
      // Sets the field directly instead of going through enabled, so earned stars are not loaded;
      // every star shows in the unearned color.
      _enabled = true;
      _current = true;
      // Registers as LevelSelectorTest.currentDay.
      LevelSelectorTest.Instance.currentDay = this;
      
      label.color = LevelSelectorTest.Instance.enabledColor;
      borders.color = LevelSelectorTest.Instance.starsEnabledColor;
      background.color = LevelSelectorBG.Instance.borderColor;
      
      for(int i = 0; i < stars.Length; i++)
      {
         stars[i].gameObject.SetActive(true);
         stars[i].color = LevelSelectorTest.Instance.starsDisabledColor;
      }
      
      anim.enabled = true;
      anim.setToStart();
      anim.playForward();
   }

   public bool isPressed()
   {
      return _down;
   }

   public bool isCurrent()
   {
      return _current;
   }

   //////////
   //PRIVATE
   //////////

   private void enable()
   {
      _enabled = true;
      _current = false;

      label.color = LevelSelectorTest.Instance.enabledColor;
      borders.color = LevelSelectorBG.Instance.borderColor;
      background.color = LevelSelectorTest.Instance.starsDisabledColor;
      
      // Loads the saved star count for this day's id, so the id has to be set first, as setCycle
      // does.
      setStars(PrefManager.Instance.getDayStars(id));
      
      // Stops the current-day animation, resets it to its first frame and turns it off, so a day
      // that was current stops pulsing.
      anim.stop();
      anim.setToStart();
      anim.enabled = false;
   }
   
   private void disable()
   {
      _enabled = false;
      _current = false;
      
      label.color = LevelSelectorTest.Instance.disabledColor;
      borders.color = LevelSelectorTest.Instance.disabledBordersColor;
      background.color = LevelSelectorTest.Instance.starsDisabledColor;
      for(int i = 0; i < stars.Length; i++)
      {
         stars[i].gameObject.SetActive(true);
         stars[i].color = LevelSelectorTest.Instance.starsDisabledColor;
      }
      
      anim.stop();
      anim.setToStart();
      anim.enabled = false;
   }
   
   //DOWN AND UP
   private void setUp()
   {
      // The current day keeps its highlighted border and background when released.
      if(!_current)
      {
         background.color = LevelSelectorTest.Instance.starsDisabledColor;
         borders.color = LevelSelectorBG.Instance.borderColor;
         label.color = LevelSelectorTest.Instance.enabledColor;

         tutoIcon.color = LevelSelectorTest.Instance.enabledColor;
      }
      else
      {
         label.color = LevelSelectorTest.Instance.enabledColor;
         tutoIcon.color = LevelSelectorTest.Instance.enabledColor;
         borders.color = LevelSelectorTest.Instance.starsEnabledColor;
         background.color = LevelSelectorBG.Instance.borderColor;
      }
   }
   
   /// <summary>
   /// Pressed colors swap background and label colors so the press reads as inverted.
   /// </summary>
   private void setDown()
   {
      if(!_current)
      {
         background.color = LevelSelectorTest.Instance.enabledColor;
         borders.color = LevelSelectorTest.Instance.starsDisabledColor;
         label.color = LevelSelectorTest.Instance.starsDisabledColor;
         tutoIcon.color = LevelSelectorTest.Instance.starsDisabledColor;
      }
      else
      {
         background.color = LevelSelectorTest.Instance.enabledColor;
         borders.color = LevelSelectorTest.Instance.starsEnabledColor;
         label.color = LevelSelectorTest.Instance.starsDisabledColor;
         tutoIcon.color = LevelSelectorTest.Instance.starsDisabledColor;
      }
   }

   private void setDisabled()
   {
      LevelSelectorTest.Instance.disabledDayHandler(this);

      // A tap while the cross is still playing does not restart it.
      if(!crossAnim.isRunning())
      {
         crossAnim.gameObject.SetActive(true);
         crossAnim.playForward();
      }

      SoundManager.Instance.PlaySound(SoundManager.Instance.menuPush);
   }
}
