/*
 * Runs the sign-in popup with connect, achievements and leaderboard buttons. show and hide run the
 * base panel and also slide a position tween in after a short delay or straight back out. refresh
 * reads the sign-in state and sets the connect label from translated text; achievements and
 * leaderboard look and activation follow that state. When hiding finishes, the home screen is
 * reactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialPopup : PopupPanel {
   
   [Header("Reset Popup")]
   public TweenPositionUI position;
   public MenuButton2D btnConnect;
   public MenuButton2D btnAchievements;
   public MenuButton2D btnLeaderboard;

   public Color labelOn;
   public Color labelOff;
   public Sprite spriteOn;
   public Sprite spriteOff;
   
   protected override void Awake()
   {
      base.Awake();
      // Starts off-screen so the first show slides in.
      position.setToStart();
   }
   
   public override void show()
   {
      base.show();

      refresh();
      
      //play forward position
      position.delay = 0.2f;
      position.playForward();
   }
   
   public override void hide(bool force = false)
   {
      base.hide(force);
      //play backward position
      position.delay = 0f;
      position.playBackward();
   }
   
   public override void setActivated(bool active)
   {
      // Only the connect button follows panel activation; the other two are set by refresh from
      // the sign-in state.
      _activated = active;
      btnConnect.setActivated(active);
   }

   protected override void onHideFinish(){
      base.onHideFinish();
      HomeUI.Instance.activate();
   }

   public void refresh()
   {
      refresh(PluginScript.Instance.isSignedIn());
   }

   public void refresh(bool signedIn)
   {
      // Does nothing unless all three buttons are assigned.
      if(btnConnect == null || btnAchievements == null || btnLeaderboard == null)
         return;
      
      if(signedIn)
      {
         btnConnect.label.text = TextManager.translate["res_google_disconnect"];
         btnAchievements.label.color = labelOn;
         btnAchievements.image.sprite = spriteOn;
         btnLeaderboard.label.color = labelOn;
         btnLeaderboard.image.sprite = spriteOn;
      }
      else
      {
         btnConnect.label.text = TextManager.translate["res_google_connect"];
         btnAchievements.label.color = labelOff;
         btnAchievements.image.sprite = spriteOff;
         btnLeaderboard.label.color = labelOff;
         btnLeaderboard.image.sprite = spriteOff;
      }

      btnAchievements.setActivated(signedIn);
      btnLeaderboard.setActivated(signedIn);
   }
}
