// The game scene's canvas: the in-game view with its buttons and joystick, and the hint, code lock, cutscene,
// death, options and exit views, with the overlays that ask for a video.
using System.Collections.Generic;
using Controllers.Buttons;
using Controllers.Inputs;
using Unity;
using Unity.ActionObjects;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Controllers.Buttons;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Makes a button, adds T with the given fields and only then deactivates it if asked, so
        /// the component is in place either way.
        /// </summary>
        static T Btn<T>(string name, Transform parent, bool active = true, params (string, object)[] fields) where T : CommonBtn
        {
            var b = Button(name, parent);
            var c = Add<T>(b.gameObject, fields);
            if (!active) b.gameObject.SetActive(false);
            return c;
        }

        static void GardenUi(PlayerController player, Hint hint)
        {
            // Views go under ui and overlays under over.
            Canvas(out var canvas, out var ui, out var over);

            var hintView = View(ui, "HintGui");
            var hintGui = hintView.AddComponent<HintGui>();
            var hintFrView = View(ui, "HintGuiFR");
            var hintGuiFr = hintFrView.AddComponent<HintGuiForRandom>();
            // The options view is created early so the sensitivity slider below can report to it.
            var options = Options(ui, true);
            var death = View(ui, "Death");
            var deathUi = death.AddComponent<DeathUi>();

            // The in-game view.
            var inGame = View(ui, "InGame", true);
            // The joystick area is 150 × 150. The knob sits inside the background, which is turned
            // 180° about z.
            var joystick = Ui("Joystick", inGame.transform, new Vector2(150, 150));
            var background = Ui("JoystickBackground", joystick.transform);
            background.transform.localEulerAngles = new Vector3(0, 0, 180);
            var knob = Ui("JoystickKnob", background.transform);
            // This MovingController becomes InGameUi.movingController, the object that GameHost's
            // joystick command presses and drags.
            var moving = Add<MovingController>(joystick, ("_joystickBackgroundImage", background.AddComponent<Image>()), ("_joystickImage", knob.AddComponent<Image>()));
            Ui("LookArea", inGame.transform).AddComponent<CameraRotateController>();
            // The hidden-camera area starts inactive.
            var hidenCam = Ui("HidenCamArea", inGame.transform, null, false).AddComponent<HidenCameraController>();
            Btn<PickUpBtn>("PickUpBtn", inGame.transform);
            Btn<DropBtn>("DropBtn", inGame.transform);
            var action = Btn<ActionBtn>("ActionBtn", inGame.transform, true, ("useAction", new Sprite("icon_use")), ("throwAction", new Sprite("icon_throw")));
            var hide = Btn<HidePlayerBtn>("HidePlayerBtn", inGame.transform);
            var show = Btn<ShowPlayerBtn>("ShowPlayerBtn", inGame.transform);
            Btn<DoorBtn>("DoorBtn", inGame.transform);
            // The respawn button also carries AdsButton.
            Btn<RespawnBtn>("AdsRespawnBtn", inGame.transform).gameObject.AddComponent<AdsButton>();
            Btn<WalkingModeBtn>("WalkingModeBtn", inGame.transform, true, ("_crouchBtnImage", new Sprite("icon_crouch")), ("_walkBtnImage", new Sprite("icon_walk")));
            // The pause panel starts inactive and holds the exit-menu button; the pause button
            // gets its controller.
            var pausePanel = Ui("PausePanel", inGame.transform, null, false);
            pausePanel.AddComponent<PausePanelController>();
            Btn<RestartBtn>("RestartBtn", inGame.transform);
            Button("ExitMenuBtn", pausePanel.transform, () => ViewController.ShowViewItem("UI/Exit"));
            Btn<PauseBtn>("PauseBtn", inGame.transform, true, ("_pausePanelController", pausePanel.GetComponent<PausePanelController>()),
                ("_pauseSprite", new Sprite("icon_pause")), ("_continueSprite", new Sprite("icon_continue")));
            var sensPanel = Ui("SensPanel", inGame.transform, null, false);
            var sensitivity = sensPanel.AddComponent<PanelSensetivityController>();
            var sensSlider = Ui("PanelSensSlider", sensPanel.transform).AddComponent<Slider>();
            // The slider runs from 1 to 30 and starts at the configured camera rotation speed from
            // the project container. The listener is added after the value is set, so the start
            // value does not reach SensChanged.
            sensSlider.minValue = 1;
            sensSlider.maxValue = 30;
            sensSlider.value = Zenject.ProjectContext.Instance.Container.Resolve<PlayerConfig>().CameraRotationSpeed;
            sensSlider.onValueChanged.AddListener(options.SensChanged);
            Btn<ToolBtn>("ToolBtn", inGame.transform, true, ("panelSensetivity", sensitivity));
            Button("OptionsBtn", inGame.transform, () => ViewController.ShowViewItem("UI/Options"));
            Button("MenuBtn", inGame.transform, () => ViewController.ShowViewItem("UI/Exit"));
            Label("Subtitles", inGame.transform).gameObject.AddComponent<Controllers.SubtitlesController>();
            var fps = Label("FPS", inGame.transform);
            Add<ShowFPS>(fps.gameObject, ("text", fps));
            var ring = Ui("InformingRing", inGame.transform);
            ring.AddComponent<Image>().color = Color.yellow;
            var informingRing = ring.AddComponent<InformingRingScript>();

            // Shared by the closures below. Each hint icon sets it when clicked, and the ask
            // overlay's OK reads it to choose which hint to open. Clicking HintIconFR sets it
            // true, so OK then calls hintGuiFr.OnAskOk.
            var askedByRandomHint = false;
            var hintIcon = Button("HintIcon", inGame.transform, () => askedByRandomHint = false, hintGui.OnClickHint).gameObject;
            var iconAnim = Anim(hintIcon, "Idle", "Hiden", "WaitAnim", "Show", "Hide");
            // Show and Hide fire ring_show and ring_hide at time 0.
            iconAnim.AddEvent("Show", 0, "AnimationCallback_Call", "ring_show");
            iconAnim.AddEvent("Hide", 0, "AnimationCallback_Call", "ring_hide");
            // The icon's default state: hidden, with the ring cleared.
            iconAnim.AddEvent("Hiden", 0, "AnimationCallback_Call", "ring_hide");
            iconAnim.SetTrigger("Hiden");
            // AnimationCallback maps the event names to InformingRing's Show and Hide.
            var ringShow = new AnimationCallback.CallbackPair { name = "ring_show" };
            ringShow.onCallbackCall.AddListener(informingRing.Show);
            var ringHide = new AnimationCallback.CallbackPair { name = "ring_hide" };
            ringHide.onCallbackCall.AddListener(informingRing.Hide);
            Add<AnimationCallback>(hintIcon, ("callbackList", new List<AnimationCallback.CallbackPair> { ringShow, ringHide }));
            var hintIconFr = Button("HintIconFR", inGame.transform, () => askedByRandomHint = true, hintGuiFr.OnClickHint).gameObject;
            // The random hint icon has the same states but no ring events.
            Anim(hintIconFr, "Idle", "Hiden", "WaitAnim", "Show", "Hide");
            Add<InGameUi>(inGame, ("movingController", moving), ("actionBtn", action), ("hideBtn", hide), ("showBtn", show), ("hidenCamController", hidenCam));

            // Hints.
            var window = Ui("HintWindow", hintView.transform, null, false);
            Button("CloseHintBtn", window.transform, hintGui.OnHintClose);
            var fader = Ui("Fader", hintView.transform, null, false).AddComponent<CanvasGroup>();
            Set(hintGui, "hintIcon", hintIcon);
            Set(hintGui, "showWindow", window);
            Set(hintGui, "fader", fader);
            Set(hintGuiFr, "hintIcon", hintIconFr);
            Button("CloseHintFRBtn", hintFrView.transform, hintGuiFr.CloseHint);

            // Code lock keypad.
            var codeView = View(ui, "CodeLock");
            var codeUi = codeView.AddComponent<CodeLockUi>();
            for (int d = 0; d <= 9; d++)
            {
                // Copying d into a fresh local gives each button its own digit. The for variable
                // is a single variable for the whole loop, so closures over it would all see its
                // final value, 10.
                var digit = d;
                Button("Digit" + d, codeView.transform, () => codeUi.OnClick_Digit(digit));
            }
            Button("CloseCodeBtn", codeView.transform, codeUi.OnClick_Close);
            var lamps = new List<CodeLockUi.Indicator>();
            // Three lamps with states pos, neg and bec, matching the three code notes and lock
            // indicators in the scene.
            for (int i = 1; i <= 3; i++) lamps.Add(new CodeLockUi.Indicator { anim = Anim(Ui("CodeLamp" + i, codeView.transform), "pos", "neg", "bec") });
            codeUi.indicators = lamps;
            codeUi.keySound = Audio(codeView, "key_beep");

            View(ui, "AnimScene").AddComponent<ViewItemBehaviour>();

            // Death.
            var redPlane = Ui("RedPlane", death.transform).AddComponent<CanvasGroup>();
            // The red plane starts fully transparent.
            redPlane.alpha = 0;
            var deathFade = Ui("DeathFade", death.transform);
            Set(deathUi, "_cameraDieFadingEffectAnimator", Anim(deathFade, "Hurt"));
            Set(deathUi, "redPlane", redPlane);
            Set(deathUi, "gameOverText", Label("GameOverText", death.transform, "GAME OVER").gameObject);
            var respawn = Button("RespawnBtn", death.transform, deathUi.OnClickRespawn);
            Set(deathUi, "respawn", respawn.gameObject);
            Set(deathUi, "restart", Button("DeathRestartBtn", death.transform, deathUi.OnClickRestart).gameObject);

            var exit = View(ui, "Exit");
            var exitUi = exit.AddComponent<ExitUi>();
            Button("GotoMenuBtn", exit.transform, exitUi.GotoMainMenu);
            Button("StayBtn", exit.transform, () => ViewController.ShowViewItem("UI/InGame"));

            // Overlays.
            View(over, "Empty", true).AddComponent<OverEmptyUi>();
            var hintAsk = View(over, "HintVideoAsk");
            hintAsk.AddComponent<HintVideoAskUi>();
            // One ask overlay serves both hint icons: its OK opens the hint of the icon that asked.
            Button("HintAskOkBtn", hintAsk.transform, () => { if (askedByRandomHint) hintGuiFr.OnAskOk(); else hintGui.OnAskOk(); });
            Button("HintAskCancelBtn", hintAsk.transform, hintGui.OnAskCancel);
            var respAsk = View(over, "RespVideoAsk");
            respAsk.AddComponent<RespVideoAskUi>();
            Button("RespAskOkBtn", respAsk.transform, deathUi.OnVideoSucces);
            Button("RespAskCancelBtn", respAsk.transform, () => ViewController.ShowViewItem("Over/Empty"));
            // Runs after the whole canvas, views and overlays have been built.
            ForceAwake(canvas);
        }
    }
}
