// The locks, the code lock and its keypad, the cage and the cutscene that ends the round.
using System.Linq;
using Host;
using Managers;
using Misc;
using Unity;
using Unity.ActionObjects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LockTests : GameTest
    {
        /// <summary>
        /// Stands the player at ground height, 0.6 units on the +z side of the lock, before its
        /// action button is clicked.
        /// </summary>
        static void At(string lockName)
        {
            var at = G.O(lockName).transform.position;
            G.Put(new Vector3(at.x, 0, at.z + 0.6f));
        }

        static void OpenKeypad()
        {
            At("CodeLock");
            G.Run("click ActionBtn");
            Assert.Equal("CodeLock", G.View("UI"));
        }

        static void Type(string digits)
        {
            foreach (var d in digits) G.Run("click Digit" + d);
        }

        /// <summary>
        /// Joins combination i's code into one string, the form that is typed and shown on the
        /// notes.
        /// </summary>
        static string Code(int i) => string.Concat(CodeLock.inst.combinations[i].code);

        /// <summary>
        /// The right item changes the lock as StateReport.Describe shows, and a wrong one leaves it
        /// as it was. Whether the item stays in the hands differs: the Key on the padlock and the
        /// Screwdriver on the panel are used up, while the Cutters stay held.
        /// </summary>
        [Theory]
        [InlineData("Padlock", "Key", "Padlock open", false)]
        [InlineData("Padlock", "Screwdriver", "Padlock shut", true)]
        [InlineData("Wires", "Cutters", "Wires open", true)]
        [InlineData("Panel", "Screwdriver", "Panel fallen", false)]
        [InlineData("Panel", "Key", "Panel fixed", true)]
        public void A_lock_opens_only_with_its_own_item(string lockName, string item, string after, bool stillHeld)
        {
            G.Load(Scenes.Garden, 0);
            G.O("Pot").SetActive(false);
            G.Hold(item);
            At(lockName);
            G.Run("click ActionBtn", "wait 2");
            // Only the opened padlock plays lock_drop.
            Assert.Equal(after == "Padlock open", G.Heard("lock_drop"));
            Assert.Contains(after, StateReport.Describe());
            Assert.Equal(stillHeld, G.Hands.HasItem);
        }

        [Fact]
        public void Code_lock_keypad_pauses_and_opens_with_the_three_codes_from_the_notes()
        {
            G.Load(Scenes.Garden, 0);
            OpenKeypad();
            // The keypad stops time until CloseCodeBtn sets it back to 1.
            Assert.Equal(0, Time.timeScale);
            for (int i = 1; i <= 3; i++)
            {
                Assert.False(CodeLock.inst.isOpen);
                // Each note's text is typed as it is, and its indicator turns green; the lock
                // counts as open only after the third code.
                Type(G.C<TextMesh>("CodeNote" + i).text);
                Assert.Equal("indicator_green", G.C<MeshRenderer>("CodeIndicator" + i).sharedMaterial.name);
            }
            Assert.True(CodeLock.inst.isOpen);
            G.Run("click CloseCodeBtn");
            Assert.Equal(("InGame", 1f), (G.View("UI"), Time.timeScale));
        }

        [Fact]
        public void Code_lock_has_three_distinct_four_digit_codes_shown_on_its_notes()
        {
            G.Load(Scenes.Garden);
            var codes = Enumerable.Range(0, 3).Select(Code).ToList();
            // Notes 1 to 3 show combinations 0 to 2, in order.
            Assert.Equal(codes, Enumerable.Range(1, 3).Select(i => G.C<TextMesh>("CodeNote" + i).text));
            Assert.Equal(3, codes.Distinct().Count());
            Assert.All(codes, c => Assert.Matches("^[0-9]{4}$", c));
        }

        /// <summary>
        /// The keypad matches on the last four digits typed, so the stray digits 95 typed first do
        /// no harm, while a wrong last digit fails.
        /// </summary>
        [Theory]
        [InlineData("", false, true)]
        [InlineData("95", false, true)]
        [InlineData("", true, false)]
        public void Keypad_enters_a_code_when_the_last_four_digits_typed_match_it(string before, bool wrongLast, bool entered)
        {
            G.Load(Scenes.Garden, 0);
            OpenKeypad();
            var code = Code(0);
            // Raises the last digit by one and wraps it, so for example a code 4719 becomes 4710.
            if (wrongLast) code = code[..3] + (char)('0' + (code[3] - '0' + 1) % 10);
            Type(before + code);
            Assert.Equal(entered, CodeLock.inst.combinations[0].isEntered);
            // The first lamp follows the first combination: bec when it is entered, neg when it is
            // not.
            Assert.Equal(entered ? "bec" : "neg", G.C<Animator>("CodeLamp1").CurrentState);
        }

        [Fact]
        public void Last_lock_opened_opens_the_cage_plays_the_cutscene_and_ends_in_the_comic()
        {
            G.Load(Scenes.Garden, 0);
            // The padlock is set open directly, so the wires and the code lock are the only locks
            // left.
            G.C<LockController>("Padlock")._isOpen = true;
            G.Hold("Cutters");
            At("Wires");
            G.Run("click ActionBtn");
            OpenKeypad();
            // Eight digits typed in one run enter both codes, since each is matched on the last
            // four typed; the cage still waits for the third code.
            Type(Code(0) + Code(1));
            var cage = G.C<DoorScript>("CageDoor");
            Assert.False(cage.IsOpen);
            Type(Code(2));
            Assert.True(cage.IsOpen);
            G.Run("wait 0.1");
            // The cutscene runs with timeScale 0.
            Assert.Equal(("AnimScene", 0f), (G.View("UI"), Time.timeScale));
            Assert.True(G.C<Camera>("CutsceneCamera").enabled && !G.Player.cams[0].enabled);
            // Until counts a fixed number of frames of GameHost.FrameTime, so its 6 seconds pass
            // even while time is stopped.
            Assert.True(G.Until(() => SceneManager.GetActiveScene().name == Scenes.ComicsEnd, 6));
            Assert.True(GlobalVariables.GameEnded);
            Assert.Equal(1, Time.timeScale);
            G.Run("wait 0.1");
            // The comic shows the localized comics_end text.
            Assert.Equal(LanguageManager.LoadText("comics_end"), G.C<Text>("ComicText").text);
            G.Run("click BackToMenuBtn");
            Assert.Equal(Scenes.Menu, SceneManager.GetActiveScene().name);
        }
    }
}
