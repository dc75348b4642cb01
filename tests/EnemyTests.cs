// The enemy enters, patrols, speaks, hears, chases, catches; DetectMan decides what she sees.
using Config;
using Host;
using Managers;
using Misc;
using Unity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EnemyTests : GameTest
    {
        [Theory]
        [InlineData(0, false)]
        [InlineData(2, true)]
        public void She_enters_after_the_players_first_move_and_patrols_except_on_Ghost(int level, bool enters)
        {
            G.Load(Scenes.Garden, level);
            // Six idle seconds leave her simple state at stEmpty, because her entry waits for the
            // player's first move.
            G.Run("wait 6");
            Assert.Equal("stEmpty", G.Simple);
            // The same first move as EnemyIn; Until then allows her 8 seconds, which run out with
            // false on level 0.
            G.Run("joystick 0 10", "joystick release");
            Assert.Equal(enters, G.Until(() => G.General == "stPatroling", 8));
            Assert.Equal(enters, G.C<DoorScript>("EntranceDoor").IsOpen);
        }

        [Theory]
        [InlineData(true, "patrol_en_rude")]
        [InlineData(false, "patrol_en_cens")]
        public void At_a_patrol_point_she_says_her_phrase_with_subtitles(bool rude, string clip)
        {
            // RudeWordsFeature.inst is shared by every test, so the last line puts it back to
            // true.
            RudeWordsFeature.inst.value = rude;
            G.Load(Scenes.Garden, 2, false);
            G.EnemyIn();
            // With the player hidden she cannot see anyone, so she keeps patrolling until she
            // stops at a patrol point.
            G.Hide();
            Assert.True(G.Until(() => G.Simple == "stSayPatrolPhrase", 20), G.Simple);
            // Load cleared the play log, and G.Heard matches any clip name containing the text, so
            // only sounds since loading count.
            Assert.True(G.Heard(clip));
            // Any one of the localized waypoint lines is accepted, since the one chosen is not
            // fixed.
            Assert.Contains(G.C<Text>("Subtitles").text, LanguageManager.LoadTexts("stepmother_waypoint"));
            RudeWordsFeature.inst.value = true;
        }

        /// <summary>
        /// The expected speed is StartSpeed times the factor; for example, level 3 with slow off
        /// expects 1.5 times StartSpeed, and slow on at level 2 expects 0.25 times.
        /// </summary>
        [Theory]
        [InlineData(3, "off", 1.5f)]
        [InlineData(1, "off", 0.75f)]
        [InlineData(2, "on", 0.25f)]
        public void Her_speed_follows_the_difficulty_and_the_slow_toggle(int level, string slow, float factor)
        {
            // Load sets SlowStepmother back to 1, so the toggle alone decides the slow factor.
            G.Load(Scenes.Menu, level);
            // Goes through the options and Play so the toggle's setting reaches the garden she is
            // spawned in.
            G.Run("click OptionsBtn", "toggle SlowToggle " + slow, "click OptionsBackBtn", "click PlayMenuBtn", "click PlayBtn");
            G.EnemyIn();
            // The speeds are compared to 3 decimal places.
            Assert.Equal(G.Project.Resolve<StepmotherConfig>().StartSpeed * factor, G.Mother.GetComponent<NavMeshAgent>().speed, 3);
        }

        [Fact]
        public void Seen_while_patrolling_she_chases_and_catches_within_the_kill_distance()
        {
            G.Load(Scenes.Garden, 2, false);
            G.EnemyIn();
            var m = G.Mother.transform;
            // Four units straight ahead of her puts the player in her sight, and Put's two frames
            // are enough for her to switch to the attack.
            G.Put(m.position + m.forward * 4);
            Assert.Equal(("stAttacking", "stRunToPlayer"), (G.General, G.Simple));
            Assert.Contains(G.C<Text>("Subtitles").text, LanguageManager.LoadTexts("stepmother_visibility"));
            Assert.True(G.Until(() => G.General == "stKilling", 3));
            Assert.True(GlobalVariables.GameEnded);
            // She ends no farther from the player than the configured kill distance.
            Assert.InRange(Vector3.Distance(m.position, G.Player.transform.position), 0, G.Project.Resolve<StepmotherConfig>().DistanceToKill);
        }

        [Fact]
        public void A_noise_sends_her_to_check_the_spot_then_back_to_patrol_but_not_while_entering()
        {
            G.Load(Scenes.Garden, 2, false);
            var spot = new Vector3(2, 0, 2);
            // A noise heard while she is still entering is ignored, and she stays in stEntering.
            G.Mother.HearSomeThingAt(spot);
            Assert.Equal("stEntering", G.General);
            G.EnemyIn();
            // Hiding first keeps her from seeing the player, so the second noise alone sends her
            // to check.
            G.Hide();
            G.Mother.HearSomeThingAt(spot);
            Assert.Equal(("stChecking", "stVerifyPoint"), (G.General, G.Simple));
            Assert.True(G.Until(() => G.Simple == "stSayVerifyPhrase", 20), G.Simple);
            // She has to reach within 0.7 units of the noise before she says the verify phrase.
            Assert.InRange(Vector3.Distance(spot, G.Mother.transform.position), 0, 0.7f);
            Assert.True(G.Until(() => G.General == "stPatroling", 6));
        }

        [Fact]
        public void Losing_sight_she_runs_to_where_she_last_saw_the_player_then_patrols_again()
        {
            G.Load(Scenes.Garden, 2, false);
            G.EnemyIn();
            var m = G.Mother.transform;
            // Waits up to 10 seconds for her patrol to bring her below z = 7, then stands the
            // player 4 units ahead of her.
            Assert.True(G.Until(() => m.position.z < 7, 10));
            G.Put(m.position + m.forward * 4);
            Assert.Equal("stAttacking", G.General);
            // The player's ground point at the moment she sees them is where she runs later; the
            // corner at (-9, 0, -9) takes the player out of her sight.
            var seenAt = G.Player.GroundCheckerPosition;
            G.Put(new Vector3(-9, 0, -9));
            Assert.Equal("stRunToLastSawPlayerPoint", G.Simple);
            Assert.True(G.Until(() => G.Simple == "stSayLosePhrase", 5), G.Simple);
            Assert.InRange(Vector3.Distance(seenAt, m.position), 0, 0.7f);
            Assert.True(G.Until(() => G.General == "stPatroling", 7));
        }

        [Fact]
        public void Hiding_in_her_sight_brings_her_to_the_hiding_place_where_she_catches_the_player()
        {
            G.Load(Scenes.Garden, 2, false);
            G.EnemyIn();
            // Puts the player on the wardrobe's +x side (Hide uses the -x side) and her 3 units
            // out from WardrobeFront, facing back at it, so she sees the player there.
            G.Put(G.O("Wardrobe").transform.position + new Vector3(0.5f, 0, 0));
            var front = G.O("WardrobeFront").transform.position;
            var away = (front - G.O("Wardrobe").transform.position).normalized;
            G.Mother.transform.position = front + away * 3;
            G.Mother.transform.rotation = Quaternion.LookRotation(-away);
            G.Run("wait 0.1");
            Assert.Equal("stAttacking", G.General);
            // Hiding while she is attacking fails: the model stays unhidden and she catches the
            // player within 5 seconds.
            G.Run("click HidePlayerBtn");
            Assert.False(G.Player.Model.IsHidden);
            Assert.True(G.Until(() => GlobalVariables.GameEnded, 5), G.General);
            // After the catch, even a noise at the wardrobe leaves her in stKillingInHiddingPlace,
            // with the player moved to WardrobeDeadPlace.
            G.Mother.HearSomeThingAt(front);
            Assert.Equal(("Death", "stKillingInHiddingPlace"), (G.View("UI"), G.General));
            Assert.Equal(G.O("WardrobeDeadPlace").transform.position, G.Player.transform.position);
            Assert.True(G.Player.cams[0].enabled);
            // After respawning through the video ask, the hide button shows and hiding works
            // again.
            G.Run("wait 4", "click RespawnBtn", "click RespAskOkBtn");
            Assert.True(G.Shown("HidePlayerBtn"));
            G.Run("click HidePlayerBtn");
            Assert.True(G.Player.Model.IsHidden);
        }

        /// <summary>
        /// She stands 3 units in front of KitchenWall, turned 180 degrees so she faces the wall: dz
        /// -2.5 is seen ahead, dz 1.5 is behind her but near enough to feel, dz 4 is too far
        /// behind, dz -6 is past the wall, and dx 4 is off to the side. A hidden player is never
        /// detected.
        /// </summary>
        [Theory]
        [InlineData(0, -2.5f, false, true)]
        [InlineData(0, -2.5f, true, false)]
        [InlineData(0, 1.5f, false, true)]
        [InlineData(0, 1.5f, true, false)]
        [InlineData(0, 4, false, false)]
        [InlineData(4, -1, false, false)]
        [InlineData(0, -6, false, false)]
        public void DetectMan_sees_in_her_view_cone_feels_close_by_and_not_through_walls_or_a_hiding_place(float dx, float dz, bool hidden, bool detected)
        {
            G.Load(Scenes.Garden);
            var m = G.Mother.transform;
            m.position = G.O("KitchenWall").transform.position + new Vector3(0, -1.5f, 3);
            m.eulerAngles = new Vector3(0, 180, 0);
            G.Player.transform.position = m.position + new Vector3(dx, 0, dz);
            G.Player.Model.IsHidden = hidden;
            G.Player.Active = !hidden;
            // Check is called directly with no frames run, so the result comes from this single
            // pass.
            DetectMan.inst.Check();
            Assert.Equal(detected, G.Mother.Model.IsPlayerDetectingNow);
        }
    }
}
