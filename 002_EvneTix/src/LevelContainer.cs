/*
 * Drives one strip of day buttons in a scrolling level selector where several containers share one
 * scroll value, each taking the cycles whose index modulo the container count equals its
 * containerID. Setting x works out the scrolled cycle, lets setCycle renumber and lock or unlock
 * the days when this container's turn comes, places the strip relative to its own cycle, then
 * refreshButtons updates visibility and border colors. init has to run first so the days get ids
 * before any scrolling.
 */
using UnityEngine;

public class LevelContainer : RectTransform2D {

   public int containerID = 0;
   /// <summary>
   /// Buttons in left-to-right order; day i of cycle c gets id c * CONTAINER_DAYS + i.
   /// </summary>
   public LevelDay[] days;
   
   /// <summary>
   /// Starts at -1 so the first setCycle call with a real cycle always renumbers the days.
   /// </summary>
   public int cycle = -1;
   
   protected override void Awake()
   {
      base.Awake();
   }
   
   public override float x
   {
      get
      {
         return base.x;
      }
      
      set
      {
         int containersQuantity = LevelSelectorTest.Instance.containers.Length;
         // Example, taking CONTAINER_WIDTH as 1000: value 2500 gives cycle 2, which container 2 of
         // three takes. Negative values floor to negative cycles, and C# remainders of those are
         // negative, so no containerID matches.
         int cycle = Mathf.FloorToInt(value / LevelSelectorTest.CONTAINER_WIDTH);
         if(cycle % containersQuantity == containerID)
         {
            setCycle(cycle);
         }
         
         float mCameraWidth = CameraUI.width - LevelSelectorTest.CONTAINER_WIDTH;
         // Container 0 takes the next cycle early once the last container has moved left of the
         // camera width minus one container width, so the right side fills. This reads the other
         // container's x as last set, so results depend on the order the containers are updated
         // in.
         if(containerID == 0 && LevelSelectorTest.Instance.containers[containersQuantity - 1].x < mCameraWidth && (cycle + 1) % containersQuantity == containerID)
         {
            setCycle(cycle + 1);
         }
         
         if(containerID == containersQuantity - 1 && LevelSelectorTest.Instance.containers[0].x < mCameraWidth && (cycle + 1) % containersQuantity == containerID)
         {
            setCycle(cycle + 1);
         }
         
         //The trick, not touching our container every x variation, but as it's the last container, keep shorten values instead
         value -= this.cycle * LevelSelectorTest.CONTAINER_WIDTH;
         
         // Example, width 1000: value 2500 with this.cycle 2 leaves 500, so the strip sits at
         // -500.
         base.x = -value;
         
         refreshButtons();
      }
   }
   
   //COMUNS--------
   public void init()
   {
      setCycle(containerID);
      refreshButtons();
   }
   
   public void refresh()
   {
      refreshButtons();
   }
   
   public void setActivated(bool active)
   {
      // A day can be clicked only while the selector is active and the day is unlocked.
      for(int i = 0; i < days.Length; i++)
      {
         days[i].button.interactable = active && days[i].enabled;
      }
   }
   
   public float getDayX(int day)
   {
      return days[day].x;
   }

   //PRIVATE---
   private void setCycle(int cycle)
   {
      // Skipping an unchanged cycle avoids reloading stars and restarting the current-day
      // animation on every scroll step.
      if(this.cycle == cycle)
         return;
      
      this.cycle = cycle;
      
      int firstId = cycle * LevelSelectorTest.CONTAINER_DAYS;
      int maxPlayedDay = PrefManager.Instance.maxPlayedDay;
      for(int i = 0; i < days.Length; i++)
      {
         int id = firstId + i;
         
         days[i].id = id;
         
         // The cheat check comes before the equality test, so with all days unlocked even the max
         // played day is enabled instead of marked current.
         if(id < maxPlayedDay || (GameManager.Instance.cheat && GameManager.Instance.unlockAllDays))
         {
            days[i].enabled = true;
            
         } else if(id == maxPlayedDay)
         {
            days[i].setCurrent();
         }
         else
         {
            days[i].enabled = false;
         }
      }
   }
   
   private void refreshButtons()
   {
      Color bordersColor = LevelSelectorBG.Instance.borderColor;
      for(int i = 0; i < days.Length; i++)
      {
         // Day x is its center and mWidth is taken as half its width, so this gives its screen
         // edges.
         float dayLeft = x + days[i].x - days[i].mWidth;
         float dayRight = x + days[i].x + days[i].mWidth;
         
         // The day is shown only while part of it is on screen and its id is below dayMax.
         bool visible = dayRight > 0 && dayLeft < CameraUI.width && days[i].id < GameManager.Instance.dayMax;
         days[i].visible = visible;
         
         // Reapplies the background's current border color to settled days, skipping a pressed one
         // so its pressed colors stay.
         if(visible && days[i].enabled && !days[i].isPressed())
         {
            if(!days[i].isCurrent())
            {
               days[i].borders.color = bordersColor;
            }
            else
            {
               days[i].background.color = bordersColor;
            }
         }
      }
   }

}
