/*
 * Spreads a row of AnimatedButton2D buttons evenly across the UI width in Awake. On Amazon builds
 * the first two are hidden and only the rest share the width. Each public method passes activation
 * or animation state to every non-null button and then calls HideBtns, which turns off the first
 * five buttons.
 */
using UnityEngine;

public class OptionButtons : MonoBehaviour {

   public AnimatedButton2D[] buttons;
   
   public void Awake()
   {
      initbuttons();
   }
   
   //For showing some and hiding others in Amazon
   private void initbuttons()
   {
      if(!GameManager.isAmazon())
      { 
        //set position from width
        int btnSeparation = CameraUI.width / buttons.Length;

        for(int i = 0; i < buttons.Length; i++)
        {
          if(buttons[i] != null)
          {
             Vector2 moveOffset = new Vector2(btnSeparation / 2f + i * btnSeparation - CameraUI.mWidth, 0);
             // The same offset goes on both tween ends so the slide keeps its shape, only shifted
             // to this slot.
             buttons[i].endPosition += moveOffset;
             buttons[i].startPosition += moveOffset;
             buttons[i].transform.localPosition = moveOffset;
          }
        }
      }
      else
      {
        //set position from width
        int btnSeparation = CameraUI.width / (buttons.Length - 2);
        for(int i = 2; i < buttons.Length; i++)
        {
           int buttomIndex = i - 2;
          
           Vector2 moveOffset = new Vector2(btnSeparation / 2f + buttomIndex * btnSeparation - CameraUI.mWidth, 0);
           buttons[i].endPosition += moveOffset;
           buttons[i].startPosition += moveOffset;
           buttons[i].transform.localPosition = moveOffset;
        }
        // Hidden through AnimatedButton2D.visible, not by turning off the GameObject.
        buttons[0].visible = false;
        buttons[1].visible = false;
      }
   }
   
   public void setActivated(bool active)
   {
      foreach(AnimatedButton2D button in buttons)
      {
         if(button != null)
         {
            button.setActivated(active);
         }
      }

      HideBtns();
   }
   
   public void show()
   {
      foreach(AnimatedButton2D button in buttons)
      {
         if(button != null)
         {
            button.animation.playForward();
         }
      }

      HideBtns();
   }
   
   public void setToStartState()
   {
      foreach(AnimatedButton2D button in buttons)
      {
         if(button != null)
         {
            button.animation.setToStart();
         }
      }

      HideBtns();
   }
   
   public void setToFinalState()
   {
      foreach(AnimatedButton2D button in buttons)
      {
         if(button != null)
         {
            button.animation.setToEnd();
         }
      }

      HideBtns();
   }

   private void HideBtns()
   {
      // Needs at least five non-null entries, or this throws.
      buttons[0].gameObject.SetActive(false);
      buttons[1].gameObject.SetActive(false);
      buttons[2].gameObject.SetActive(false);
      buttons[3].gameObject.SetActive(false);
      buttons[4].gameObject.SetActive(false);

   }
   
}
