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
        public readonly List<MenuButton2D.Types> handled = new List<MenuButton2D.Types>();
        public override void onResize() { }
        public override void back() { }
        public override void buttonsHandler(MenuButton2D button) { handled.Add(button.type); }
    }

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
        StandIn.Step();
        PointerInput.Tap(yesGo);
        StandIn.Run(0.6f);
        PointerInput.Tap(yesGo);

        Assert.Equal(tween.to, fade.color);
        Assert.Equal(new[] { MenuButton2D.Types.Yes }, stage.handled);
    }
}
