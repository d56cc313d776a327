using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiComponentsTests
{
    /// <summary>A stage that records the buttons handed to it.</summary>
    class RecordingStage : GameStage
    {
        /// <summary>
        /// Every button type passed to buttonsHandler is appended in order, so one assertion checks
        /// both which taps arrived and how many.
        /// </summary>
        public readonly List<MenuButton2D.Types> handled = new List<MenuButton2D.Types>();
        public override void onResize() { }
        public override void back() { }
        public override void buttonsHandler(MenuButton2D button) { handled.Add(button.type); }
    }

    /// <summary>
    /// The stage object stays inactive until its button is parented and its buttons array is set,
    /// so its components come alive only with the button already in place.
    /// </summary>
    static RecordingStage Stage(out MenuButton2D button)
    {
        StandIn.Reset();
        new GameObject("UICamera").AddComponent<Camera>().gameObject.AddComponent<CameraUI>();
        var stageGo = new GameObject("Stage");
        stageGo.SetActive(false);
        var stage = stageGo.AddComponent<RecordingStage>();
        var buttonGo = new GameObject("Button Play");
        buttonGo.transform.SetParent(stageGo.transform);
        button = buttonGo.AddComponent<MenuButton2D>();
        button.type = MenuButton2D.Types.Play;
        stage.buttons = new[] { button };
        stageGo.SetActive(true);
        return stage;
    }

    [Fact]
    public void TapReachesItsStageOnlyWhileActivatedAndEnabled()
    {
        var stage = Stage(out MenuButton2D button);

        // Three taps: before activate, after activate, and after disable; the assertion expects
        // only the middle one to reach the stage.
        PointerInput.Tap(button.gameObject);
        stage.activate();
        PointerInput.Tap(button.gameObject);
        button.disable();
        PointerInput.Tap(button.gameObject);

        Assert.Equal(new[] { MenuButton2D.Types.Play }, stage.handled);
    }

    [Fact]
    public void PopupFadesInThenItsButtonsReachTheStage()
    {
        var stage = Stage(out MenuButton2D _);
        var popupGo = new GameObject("Popup");
        popupGo.transform.SetParent(stage.transform);
        var fade = popupGo.AddComponent<Image>();
        var tween = popupGo.AddComponent<TweenColorUI>();
        // With playOnAwake off, the fade starts only when popup.show() is called.
        tween.playOnAwake = false;
        tween.duration = 0.5f;
        var popup = popupGo.AddComponent<PopupPanel>();
        popup.tweenColor = tween;
        var yesGo = new GameObject("Yes");
        yesGo.transform.SetParent(popupGo.transform);
        var yes = yesGo.AddComponent<MenuButton2D>();
        yes.type = MenuButton2D.Types.Yes;
        popup.buttons = new[] { yes };

        popup.show();
        // One step starts the fade; the tap during it must not count, while the tap after 0.6 s,
        // past the 0.5 s duration, must.
        StandIn.Step();
        PointerInput.Tap(yesGo);
        StandIn.Run(0.6f);
        PointerInput.Tap(yesGo);

        // After the fade the image holds the tween's target colour.
        Assert.Equal(tween.to, fade.color);
        Assert.Equal(new[] { MenuButton2D.Types.Yes }, stage.handled);
    }

    static Delegate Listeners(object owner, string eventName)
    {
        return (Delegate)owner.GetType().GetField(eventName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
    }

    [Fact]
    public void GroupControllerAnswersForItsGroups()
    {
        StandIn.Reset();
        var go = new GameObject("Logo");
        go.SetActive(false);
        var tween = go.AddComponent<TweenScaleUI>();
        tween.playOnAwake = false;
        tween.duration = 0.5f;
        var anim = go.AddComponent<TweenControllerUI>();
        // With the automatic controller off, nothing plays until playForward(0), which picks group
        // 0, the "in" group.
        anim.automaticController = false;
        anim.animations = new[] { new TweenGroup { name = "in", tweens = new TweenUI[] { tween } } };
        go.SetActive(true);

        // Jumping to start or end does not run the tweens, so isRunning stays false.
        anim.setToStart();
        anim.setToEnd();
        Assert.False(anim.isRunning());
        anim.playForward(0);
        StandIn.Step();
        Assert.True(anim.isRunning());
        // 0.6 s passes the 0.5 s duration, so the group has finished.
        StandIn.Run(0.6f);
        Assert.False(anim.isRunning());
    }

    /// <summary>A count-up shows the values on its way.</summary>
    [Fact]
    public void PreferenceTextCountsUpToItsNewValue()
    {
        PrefManager prefs = ManagersTests.Start();
        var go = new GameObject("Stars");
        go.SetActive(false);
        var label = go.AddComponent<Text>();
        var text = go.AddComponent<TextPlayerPreference>();
        // The int is found by name: the superStars field of PrefManager.Instance.
        text.pref_int = new ScriptFieldIntObservable { isSingleton = true, singletonTy = "PrefManager", singletonInstance = "Instance", singletonField = "superStars" };
        text.pref_string = new ScriptFieldStringObservable();
        text.override_string = true;
        text.override_string_content = "%1$d stars";
        go.SetActive(true);

        prefs.superStars.val = 100;
        // After 1 s the label is partway through the count, neither 0 nor 100; after a second more
        // it shows 100.
        StandIn.Run(1f);
        Assert.NotEqual("100 stars", label.text);
        Assert.NotEqual("0 stars", label.text);
        StandIn.Run(1f);
        Assert.Equal("100 stars", label.text);
    }

    [Fact]
    public void RadioButtonLeavesItsPreferenceWhenDestroyed()
    {
        ManagersTests.Start();
        var preference = new PlayerPreference { key = "language" };
        // Counted before the radio subscribes, so after the destroy the count must be the same
        // again.
        int listeners = Listeners(preference, "onchange").GetInvocationList().Length;
        var go = new GameObject("English");
        go.AddComponent<AdvancedButton>();
        var radio = go.AddComponent<RadioPlayerPref>();
        radio.value = 1;
        radio.SetPreference(preference);
        preference.val = 1;
        Assert.True(radio.selected);

        UnityEngine.Object.Destroy(go);
        // Destroy takes effect only on a step, as Unity delays it to the end of the frame.
        StandIn.Step();
        Assert.Equal(listeners, Listeners(preference, "onchange").GetInvocationList().Length);
    }

    [Fact]
    public void AdSlotWithNoAdEnablesQuietly()
    {
        ManagersTests.Start();
        var go = new GameObject("Ad");
        // Added while inactive, then activated, so enabling runs with no ad set; the error list
        // must stay empty.
        go.SetActive(false);
        go.AddComponent<AdsSprite>();
        go.SetActive(true);
        Assert.Empty(StandIn.errors);
    }
}
