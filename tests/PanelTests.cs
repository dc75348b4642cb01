// Hints, pause, the sensitivity panel, in-game options, exit and the empty overlay.
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PanelTests : GameTest
    {
        /// <summary>
        /// Gives the animator state of a hint icon, Show or Hide.
        /// </summary>
        static string Icon(string name) => G.C<Animator>(name).CurrentState;

        [Fact]
        public void Hint_icon_shows_in_its_area_asks_for_a_video_flies_its_camera_and_closing_resumes()
        {
            // Without the unlock, the first hint asks for a video.
            Purchaser.isUnlockBought = false;
            G.Load(Scenes.Garden, 0);
            var cam = G.C<Camera>("KeyHintCamera");
            var pose = cam.transform.position;
            Assert.Equal(Color.clear, G.C<Image>("InformingRing").color);
            // Stands the player beside the Pot inside the hint's area; after 0.2 seconds the icon
            // shows and the informing ring turns from clear to yellow.
            G.Put(G.O("Pot").transform.position + new Vector3(-0.5f, -0.95f, 0));
            G.Run("wait 0.2");
            Assert.Equal("Show", Icon("HintIcon"));
            Assert.Equal(Color.yellow, G.C<Image>("InformingRing").color);
            G.Run("click HintIcon");
            // The video ask pauses the game until the hint is closed.
            Assert.Equal(("HintVideoAsk", 0f), (G.View("Over"), Time.timeScale));
            G.Run("click HintAskOkBtn");
            Assert.Equal("HintGui", G.View("UI"));
            Assert.True(cam.enabled && !G.Player.cams[0].enabled);
            G.Run("wait 2.5");
            // After its flight the hint camera ends within 0.01 units of where it started.
            Assert.True(Vector3.Distance(pose, cam.transform.position) < 0.01f);
            G.Run("click CloseHintBtn", "wait 2");
            Assert.Equal(("InGame", 1f), (G.View("UI"), Time.timeScale));
            Assert.True(!cam.enabled && G.Player.cams[0].enabled);
            // The second click opens the hint with no ask, and it is closed after half a second,
            // mid-flight; the camera then stays where it was at the close.
            G.Run("click HintIcon", "wait 0.5", "click CloseHintBtn");
            var closedAt = cam.transform.position;
            G.Run("wait 2");
            Assert.Equal(closedAt, cam.transform.position);
            // Picking up the Pot ends the hint: the icon hides and the ring turns clear again.
            G.Run("click PickUpBtn", "wait 0.2");
            Assert.Equal("Hide", Icon("HintIcon"));
            Assert.Equal(Color.clear, G.C<Image>("InformingRing").color);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Random_items_hint_icon_opens_its_view_after_the_video_ask_until_unlocked(bool unlocked)
        {
            Purchaser.isUnlockBought = unlocked;
            G.Load(Scenes.Garden, 0);
            Assert.Equal("Show", Icon("HintIconFR"));
            G.Run("click HintIconFR");
            // Only the case without the unlock has to accept the video ask.
            if (!unlocked) G.Run("click HintAskOkBtn");
            Assert.Equal(("HintGuiFR", 0f), (G.View("UI"), Time.timeScale));
            var cutters = G.O("Cutters").transform.position;
            // Exactly one camera is enabled, and it has to be the CuttersSpot camera nearest the
            // Cutters.
            var cam = Assert.Single(Object.FindObjectsOfType<Camera>(), c => c.enabled);
            Assert.Equal(cam, Object.FindObjectsOfType<Camera>().Where(c => c.name.StartsWith("CuttersSpot")).OrderBy(c => Vector3.Distance(c.transform.position, cutters)).First());
            G.Run("click CloseHintFRBtn");
            Assert.Equal(("InGame", 1f), (G.View("UI"), Time.timeScale));
            Assert.True(G.Player.cams[0].enabled && !cam.enabled);
            // A second click opens the view with no ask, in both cases.
            G.Run("click HintIconFR");
            Assert.Equal("HintGuiFR", G.View("UI"));
            G.Run("click CloseHintFRBtn");
            // Once the Cutters are held, the icon hides and clicking it leaves the game running.
            G.Hold("Cutters");
            G.Run("wait 0.2", "click HintIconFR");
            Assert.Equal(("Hide", "InGame", 1f), (Icon("HintIconFR"), G.View("UI"), Time.timeScale));
            Purchaser.isUnlockBought = false;
        }

        [Theory]
        [InlineData("HallDoorCam")]
        [InlineData("GardenDoorCam")]
        public void HintFR_opens_on_the_door_camera_whose_marker_is_nearest_the_locked_item(string cam)
        {
            // The unlock is set so the hint opens with no video ask.
            Purchaser.isUnlockBought = true;
            G.Load(Scenes.Garden, 0);
            // Moves the padlock 1 unit along x and z from the given marker, making that marker the
            // nearest one.
            G.O("Padlock").transform.position = G.O(cam + "Marker").transform.position + new Vector3(1, 0, 1);
            G.Put(G.O("PadlockHint").transform.position);
            G.Run("wait 0.2", "click HintIcon");
            Assert.Equal("HintGui", G.View("UI"));
            // Exactly one door camera is enabled, and it is the camera named by the case.
            Assert.Equal(cam, Assert.Single(Object.FindObjectsOfType<Camera>(), c => c.enabled && c.name.EndsWith("DoorCam")).name);
            Purchaser.isUnlockBought = false;
        }

        [Fact]
        public void Pause_button_stops_time_and_swaps_its_icon_until_clicked_again()
        {
            G.Load(Scenes.Garden, 0);
            // Each click flips the game between paused and running, and the button between
            // icon_continue and icon_pause.
            G.Run("click PauseBtn");
            Assert.True(G.Shown("PausePanel") && Time.timeScale == 0);
            Assert.Equal("icon_continue", G.C<Image>("PauseBtn").sprite.name);
            G.Run("click PauseBtn");
            Assert.True(!G.Shown("PausePanel") && Time.timeScale == 1);
            Assert.Equal("icon_pause", G.C<Image>("PauseBtn").sprite.name);
        }

        [Fact]
        public void Tool_button_toggles_the_sensitivity_panel_and_in_game_options_pause_while_shown()
        {
            G.Load(Scenes.Garden, 0);
            G.Run("click ToolBtn");
            Assert.True(G.Shown("SensPanel"));
            // The panel's slider starts at the current CameraRotationSpeed.
            Assert.Equal(G.Project.Resolve<PlayerConfig>().CameraRotationSpeed, G.C<Slider>("PanelSensSlider").value);
            G.Run("click ToolBtn");
            Assert.False(G.Shown("SensPanel"));
            // The in-game options stop time, and Back resumes it.
            G.Run("click OptionsBtn");
            Assert.Equal(("Options", 0f), (G.View("UI"), Time.timeScale));
            G.Run("click OptionsBackBtn");
            Assert.Equal(("InGame", 1f), (G.View("UI"), Time.timeScale));
        }

        [Fact]
        public void Exit_view_pauses_stay_resumes_and_going_to_the_menu_loads_it_running()
        {
            G.Load(Scenes.Garden, 0);
            G.Run("click MenuBtn");
            Assert.Equal(("Exit", 0f), (G.View("UI"), Time.timeScale));
            G.Run("click StayBtn");
            Assert.Equal(("InGame", 1f), (G.View("UI"), Time.timeScale));
            // Going to the menu from the paused exit view still loads the menu with timeScale 1.
            G.Run("click MenuBtn", "click GotoMenuBtn");
            Assert.Equal((Scenes.Menu, 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        }

        [Fact]
        public void Empty_overlay_shown_again_releases_the_joystick()
        {
            Purchaser.isUnlockBought = false;
            G.Load(Scenes.Garden, 0);
            // The joystick is pressed and moved but never released by command; cancelling the
            // video ask brings the empty overlay back, which releases it.
            G.Run("joystick press 150 150", "joystick move 150 190", "click HintIconFR", "click HintAskCancelBtn");
            var at = G.Player.transform.position;
            G.Run("wait 0.5");
            // The player has not moved over half a second, so the joystick no longer drives them.
            Assert.Equal(at, G.Player.transform.position);
        }
    }
}
