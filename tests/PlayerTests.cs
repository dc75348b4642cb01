// The player moves, looks, handles items and hides.
using Host;
using Misc;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test loads a scene, issues command strings such as clicks, drags, joystick moves and
    /// waits, and then asserts on the resulting player, camera, item and button state.
    /// </summary>
    public class PlayerTests : GameTest
    {
        [Fact]
        public void Joystick_walks_where_the_player_faces_at_the_mode_speed_with_steps_by_floor()
        {
            G.Load(Scenes.Garden, 0);
            var cfg = G.Project.Resolve<PlayerConfig>();
            var p = G.Put(G.O("Carpet").transform.position + new Vector3(1, 0.48f, 0));
            // Walk records the player's x before the joystick commands and returns the change
            // after them. With a one-second wait, the distance should equal the configured speed
            // per second, so the ranges allow 5 percent under and 10 percent over.
            float Walk() { var x = p.transform.position.x; G.Run("joystick 0 40", "wait 1", "joystick release"); return p.transform.position.x - x; }
            PlayerStepsFeature.inst.isEnabled = true;
            Assert.InRange(Walk(), cfg.WalkSpeed * 0.95f, cfg.WalkSpeed * 1.1f);
            // After the first walk, the game must no longer count as just started.
            Assert.False(GlobalVariables.GameJustStarted);
            // Walking along x from beside the carpet must produce both the carpet and the wood
            // step sounds. The play log is the failure message, so a failure shows what was
            // actually heard.
            Assert.True(G.Heard("player_step_carpet") && G.Heard("player_step_wood"), string.Join(",", AudioSource.PlayLog));
            G.Run("click WalkingModeBtn");
            // The walking mode button has switched to crouch. With the steps feature off and the
            // log cleared, the crouch walk below must make no step sound at all.
            PlayerStepsFeature.inst.isEnabled = false;
            AudioSource.PlayLog.Clear();
            Assert.InRange(Walk(), cfg.CrouchSpeed * 0.95f, cfg.CrouchSpeed * 1.1f);
            Assert.Equal(PlayerWalkingMode.Crouch, p.WalkingMode);
            Assert.False(G.Heard("player_step"));
            PlayerStepsFeature.inst.isEnabled = true;
            // Steps are enabled again, but a walk between two pause clicks must still stay silent,
            // so pausing suppresses steps whatever the feature flag says.
            G.Run("click PauseBtn", "joystick 0 40", "wait 1", "joystick release", "click PauseBtn");
            Assert.False(G.Heard("player_step"));
        }

        [Fact]
        public void Dragging_the_look_area_turns_the_player_and_pitches_the_camera_within_limits()
        {
            G.Load(Scenes.Garden, 0);
            var cfg = G.Project.Resolve<PlayerConfig>();
            var yaw = G.Player.transform.eulerAngles.y;
            G.Run("drag LookArea 10 0");
            // A horizontal drag of 10 turns yaw by drag times CameraRotationSpeed times FrameTime.
            // For example, speed 5 and frame time 0.02 give 10 * 5 * 0.02 = 1 degree, checked to
            // two decimals.
            Assert.Equal(yaw + 10 * cfg.CameraRotationSpeed * GameHost.FrameTime, G.Player.transform.eulerAngles.y, 2);
            var cam = G.Player.cams[0].transform;
            // perDegree inverts the yaw factor to turn a wanted angle into drag units. The drags
            // below ask for 80 degrees one way and then 140 the other, which overshoots both pitch
            // limits, so the camera must end clamped at max down and then at max up.
            var perDegree = 1 / (cfg.CameraRotationSpeed * GameHost.FrameTime);
            G.Run($"drag LookArea 0 {-80 * perDegree}");
            Assert.Equal(cfg.cameraViev.GetVerticalMaxDown, cam.localEulerAngles.x, 1);
            G.Run($"drag LookArea 0 {140 * perDegree}");
            Assert.Equal(cfg.cameraViev.GetVerticalMaxUp, cam.localEulerAngles.x, 1);
        }

        [Fact]
        public void Picked_pot_is_thrown_breaks_on_the_floor_leaves_its_key_and_is_heard()
        {
            G.Load(Scenes.Garden, 2, false);
            G.EnemyIn();
            G.Hold("Pot");
            Assert.True(G.Shown("DropBtn") && G.Shown("ActionBtn"));
            // From this spot the throw must end with the pot's grass impact sound and with the
            // enemy's general state at stChecking, so the noise of a thrown item draws the enemy.
            G.Put(new Vector3(-8, 0, 13));
            G.Run("click ActionBtn");
            Assert.Null(G.Hands.Item);
            Assert.True(G.Until(() => !G.Shown("Pot"), 3));
            Assert.Equal("stChecking", G.General);
            Assert.True(G.Heard("Pot: item_grass"));
            G.Hide();
            // Hiding while the enemy checks must bring its simple state to stSayVerifyPhrase
            // within ten seconds. The state is the failure message.
            Assert.True(G.Until(() => G.Simple == "stSayVerifyPhrase", 10), G.Simple);
            G.Run("click ShowPlayerBtn");
            var m = G.Mother.transform;
            // Standing three units in front of Mother after leaving the hiding place must switch
            // it to attacking.
            G.Put(m.position + m.forward * 3);
            Assert.Equal("stAttacking", G.General);
            Assert.NotNull(G.O("BrokenPot(Clone)"));
            // The break spawns a separate BrokenPot clone, and the Key must sit exactly where the
            // original Pot object was left.
            Assert.Equal(G.O("Pot").transform.position, G.O("Key").transform.position);
            // The shards are temporary: six seconds after the break, Piece1 must no longer be
            // shown.
            G.Run("wait 6");
            Assert.False(G.Shown("Piece1"));
        }

        [Fact]
        public void Dropped_item_lies_beside_the_player()
        {
            G.Load(Scenes.Garden, 0);
            G.Hold("Screwdriver");
            G.Run("click DropBtn", "wait 1");
            Assert.Null(G.Hands.Item);
            Assert.False(G.Shown("DropBtn") || G.Shown("ActionBtn"));
            var d = G.O("Screwdriver").transform.position - G.Player.transform.position;
            // Dropping empties the hands and hides both item buttons. The distance is taken on the
            // x/z plane only, so the item's height does not count toward the 0.4 to 0.8 range.
            Assert.InRange(new Vector2(d.x, d.z).magnitude, 0.4f, 0.8f);
        }

        [Fact]
        public void Item_and_door_buttons_show_for_the_current_one_only_and_none_while_hidden()
        {
            G.Load(Scenes.Garden, 0);
            // This offset from the pot is within pickup reach. At the origin below, ToolBtn shows
            // instead and the pot's pickup button must be gone.
            G.Put(G.O("Pot").transform.position + new Vector3(-0.5f, -0.95f, 0));
            Assert.True(G.Shown("PickUpBtn"));
            G.Put(Vector3.zero);
            Assert.True(G.Shown("ToolBtn") && !G.Shown("PickUpBtn"));
            G.Put(new Vector3(-7.4f, 0, 3));
            Assert.True(G.Shown("HidePlayerBtn") && !G.Shown("PickUpBtn"));
            // At this spot only the hiding place is in reach until the screwdriver is moved beside
            // it. After a short wait both buttons show, so an item and a hiding place can be
            // offered together.
            G.O("Screwdriver").transform.position = new Vector3(-7.3f, 0.15f, 3);
            G.Run("wait 0.1");
            Assert.True(G.Shown("PickUpBtn") && G.Shown("HidePlayerBtn"));
            // Stepping 0.9 along x keeps the screwdriver in reach but leaves the hiding place's
            // reach.
            G.Put(new Vector3(-6.5f, 0, 3));
            Assert.True(G.Shown("PickUpBtn") && !G.Shown("HidePlayerBtn"));
            G.Put(new Vector3(-7.4f, 0, 3));
            G.Run("click HidePlayerBtn");
            // While hidden, neither the item button nor the hide button shows. Leaving must bring
            // back all three that are in reach.
            Assert.False(G.Shown("PickUpBtn") || G.Shown("HidePlayerBtn"));
            G.Run("click ShowPlayerBtn");
            Assert.True(G.Shown("HidePlayerBtn") && G.Shown("PickUpBtn") && G.Shown("ToolBtn"));
            G.Run("click PickUpBtn");
            // Picking up swaps PickUpBtn for DropBtn, while the hide button stays.
            Assert.True(G.Shown("HidePlayerBtn") && G.Shown("DropBtn") && !G.Shown("PickUpBtn"));
        }

        [Fact]
        public void Hiding_place_takes_the_camera_and_leaving_gives_it_back()
        {
            G.Load(Scenes.Garden, 0);
            G.Put(G.O("Wardrobe").transform.position + new Vector3(-0.5f, 0, 0));
            G.Run("click HidePlayerBtn");
            var cam = G.C<Camera>("WardrobeCamera");
            // Hiding hands the view to WardrobeCamera, disables the player's first camera and
            // marks the player inactive.
            Assert.True(G.Player.Model.IsHidden && cam.enabled && !G.Player.cams[0].enabled && !G.Player.Active);
            var yaw = cam.transform.eulerAngles.y;
            G.Run("drag HidenCamArea 10 0");
            // Drags on HidenCamArea turn the wardrobe camera rather than the player.
            Assert.NotEqual(yaw, cam.transform.eulerAngles.y);
            var cfg = G.Project.Resolve<PlayerConfig>();
            // Two drags of -250 and then three of +250 overshoot the pitch range both ways. The
            // hidden camera must clamp to the same configured limits as the player's look.
            G.Run("drag HidenCamArea 0 -250", "drag HidenCamArea 0 -250");
            Assert.Equal(cfg.cameraViev.GetVerticalMaxDown, cam.transform.eulerAngles.x, 1);
            G.Run("drag HidenCamArea 0 250", "drag HidenCamArea 0 250", "drag HidenCamArea 0 250");
            Assert.Equal(cfg.cameraViev.GetVerticalMaxUp, cam.transform.eulerAngles.x, 1);
            G.Run("click ShowPlayerBtn");
            // Showing the player reverses every flag that hiding set.
            Assert.True(!G.Player.Model.IsHidden && !cam.enabled && G.Player.cams[0].enabled && G.Player.Active);
        }
    }
}
