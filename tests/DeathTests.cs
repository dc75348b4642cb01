// The catch ends the game; respawn (with its video ask), restart and the interstitials.
using Host;
using Misc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class DeathTests : GameTest
    {
        /// <summary>
        /// Runs once with the unlock bought and once without; only the case without it meets the
        /// video ask, so the OK click below happens only then.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Caught_the_death_view_plays_then_respawn_asks_a_video_until_unlocked_and_she_enters_again(bool unlocked)
        {
            // Purchaser.isUnlockBought is static and outlives this test, so the last line sets it
            // back to false.
            Purchaser.isUnlockBought = unlocked;
            G.Load(Scenes.Garden, 2, false);
            // Taken before she enters, so the respawn can be checked to put her back at this same
            // spot.
            var start = G.Mother.transform.position;
            G.EnemyIn();
            G.Caught();
            Assert.Equal("Death", G.View("UI"));
            Assert.False(G.Player.Active || G.Shown("RespawnBtn"));
            // The game-over text and both buttons appear only after this wait; before it the
            // player is inactive and the respawn button hidden.
            G.Run("wait 4");
            Assert.True(G.Shown("GameOverText") && G.Shown("RespawnBtn") && G.Shown("DeathRestartBtn"));
            Assert.Equal((1f, "Hurt"), (DeathUi.inst.redPlane.alpha, G.C<Animator>("DeathFade").CurrentState));
            G.Run("click RespawnBtn");
            Assert.Equal(unlocked ? "Empty" : "RespVideoAsk", G.View("Over"));
            if (!unlocked) G.Run("click RespAskOkBtn");
            Assert.Equal(("InGame", "Empty"), (G.View("UI"), G.View("Over")));
            Assert.True(G.Player.Active && !GlobalVariables.GameEnded);
            Assert.Equal(start, G.Mother.transform.position);
            // Respawn restarts her entry: she is entering again, waiting at the door, and back on
            // patrol within 6 seconds.
            Assert.Equal(("stEntering", "stWaitForEnter"), (G.General, G.Simple));
            Assert.True(G.Until(() => G.General == "stPatroling", 6));
            Purchaser.isUnlockBought = false;
        }

        /// <summary>
        /// Three deaths in a row: without the unlock exactly one interstitial is counted, and with
        /// it none.
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 0)]
        public void Restart_after_a_death_reloads_the_garden_fresh_and_every_third_death_shows_an_interstitial(bool unlocked, int interstitials)
        {
            Purchaser.isUnlockBought = unlocked;
            // Clears the ad counters so InterstitialsShown counts only this test's three deaths.
            GoogleMobileAdsStepmotherScript.Reset();
            G.Load(Scenes.Garden, 2, false);
            for (int death = 0; death < 3; death++)
            {
                G.EnemyIn();
                G.Caught();
                // Restart reloads the garden, so each pass sees the fresh scene's flags again:
                // GameJustStarted set, GameEnded cleared and the player active.
                G.Run("wait 4", "click DeathRestartBtn");
                Assert.Equal(Scenes.Garden, SceneManager.GetActiveScene().name);
                Assert.True(GlobalVariables.GameJustStarted && !GlobalVariables.GameEnded && G.Player.Active);
                Assert.Equal(("InGame", "stEntering"), (G.View("UI"), G.General));
            }
            Assert.Equal(interstitials, GoogleMobileAdsStepmotherScript.InterstitialsShown);
            Purchaser.isUnlockBought = false;
        }
    }
}
