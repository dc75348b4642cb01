// The host plays a typed session end to end and answers bad input with an error line.
using System.IO;
using System.Text.RegularExpressions;
using Host;
using Xunit;

namespace Tests
{
    public class HostTests : GameTest
    {
        [Fact]
        public void Typed_session_goes_from_the_menu_to_a_thrown_pot_and_bad_input_gets_error_lines()
        {
            // Level 0 keeps her from entering during the session, and its own host and writer give
            // an output holding only these lines.
            Difficulty.levelNum = 0;
            var output = new StringWriter();
            var host = new GameHost(output);
            host.Start();
            foreach (var line in new[] { "click PlayMenuBtn", "click PlayBtn", "joystick 0 40", "wait 1", "joystick release", "click PickUpBtn", "state",
                         "click ActionBtn", "wait 2", "state", "bogus", "click Nowhere", "slide SensSlider x" })
                host.Run(line);
            var text = output.ToString();
            // Once the garden loads, one state line shows the Pot held, and a later one shows
            // nothing held after ActionBtn threw it.
            Assert.Matches("scene: Garden.*\\n(.*\\n)*player: .*held Pot(.*\\n)*player: .*held -", text);
            // Only the last items line is searched, so the thrown Pot is checked as gone from the
            // final state.
            Assert.DoesNotMatch("items: .*Pot", text[text.LastIndexOf("items:")..]);
            // Exactly the last three lines fail: the unknown command, the missing button and the
            // non-numeric slider value.
            Assert.Equal(3, Regex.Matches(text, "error: ").Count);
            Assert.Contains("error: unknown command 'bogus'", text);
        }
    }
}
