// The engine's part: loads the scenes, runs frames at 50 Hz, and turns typed commands into the player's clicks,
// drags, joystick and waits; `state` prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Turns one typed line at a time into engine input. The output writer, the quit flag and the
    /// last joystick point persist here across commands. Commands that act on the UI step one frame
    /// afterwards, while axis, key and seed only set values that later frames read.
    /// </summary>
    public class GameHost
    {
        /// <summary>
        /// Seconds per engine step: 0.02 s gives the 50 steps per second that Wait converts
        /// against.
        /// </summary>
        public const float FrameTime = 0.02f;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly TextWriter _out;
        /// <summary>
        /// Set by the quit command or by the engine's quitting event. Run returns its negation, so
        /// the loop ends after the line that set it.
        /// </summary>
        bool _quit;
        /// <summary>
        /// Last pointer position sent to the joystick. Release sends its up event here, so the lift
        /// lands where the press or drag left off.
        /// </summary>
        Vector2 _stickAt;

        public GameHost(TextWriter output = null)
        {
            _out = output ?? Console.Out;
            Application.quitting += () => _quit = true;
        }

        public void Start()
        {
            Scenes.Register();
            Scenes.CreateProjectContext();
            Engine.LoadScene(Scenes.Menu);
            // Steps once after loading, so the menu scene has run a frame before the first command
            // arrives.
            Frames(1);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Step(FrameTime);
        }

        /// <summary>
        /// Rounds seconds to whole frames and never runs fewer than one. For example, 0.5 s gives
        /// 25 frames, and 0.004 s gives 0.2, which rounds to 0 and is raised to 1, as are zero and
        /// negative times.
        /// </summary>
        public static void Wait(float seconds) => Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)));

        /// <summary>Runs one command; false once the program should end.</summary>
        public bool Run(string line)
        {
            // Splits on single spaces and drops empty pieces, so extra spaces between words do no
            // harm. A tab is not a separator.
            var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped and keep the session running.
            if (a.Length == 0 || a[0].StartsWith("#")) return true;
            // A missing argument surfaces as IndexOutOfRangeException from a[n], and a bad number
            // surfaces as FormatException. Both print one error line and the session goes on.
            // Exception types outside the filter are not caught here.
            try { Execute(a); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                _out.WriteLine("error: " + e.Message);
            }
            return !_quit;
        }

        /// <summary>
        /// Invariant culture keeps the decimal point a dot whatever the machine's locale, so 0.5
        /// parses the same everywhere.
        /// </summary>
        static float F(string s) => float.Parse(s, Inv);

        void Execute(string[] a)
        {
            switch (a[0])
            {
                case "click":
                    var button = Shown<Button>(a[1]);
                    // Calls the button's onClick listeners straight away; no pointer events are
                    // sent. When Shown returns null it has already printed the error.
                    if (button != null) { button.onClick.Invoke(); Frames(1); }
                    break;
                case "toggle":
                    var toggle = Shown<Toggle>(a[1]);
                    // Only the exact word on switches it on; off or any other word switches it
                    // off.
                    if (toggle != null) { toggle.isOn = a[2] == "on"; Frames(1); }
                    break;
                case "slide":
                    var slider = Shown<Slider>(a[1]);
                    if (slider != null) { slider.value = F(a[2]); Frames(1); }
                    break;
                case "drag":
                    var target = Find(a[1]);
                    if (target == null) break;
                    // The delta comes from the two arguments, and the position is the target's
                    // world position.
                    var data = new PointerEventData { delta = new Vector2(F(a[2]), F(a[3])), position = target.transform.position };
                    var handlers = target.GetComponents<IDragHandler>();
                    // Reports an error when the object has no drag handler or is inactive, but
                    // calls the handlers only while it is active. A frame runs either way.
                    if (handlers.Length == 0 || !target.activeInHierarchy) _out.WriteLine($"error: {a[1]} takes no drag now");
                    foreach (var h in target.activeInHierarchy ? handlers : new IDragHandler[0]) h.OnDrag(data);
                    Frames(1);
                    break;
                case "joystick":
                    Joystick(a);
                    break;
                case "axis":
                    // The axis keeps this value until another axis or key command changes it. No
                    // frame is stepped here.
                    Input.SetAxis(a[1], F(a[2]));
                    break;
                case "key":
                    // Sets both axes at once, so only one direction holds. key w gives vertical 1
                    // and horizontal 0, key a gives horizontal -1 and vertical 0, and none or any
                    // other word zeroes both.
                    Input.SetAxis("Vertical", a[1] == "w" ? 1 : a[1] == "s" ? -1 : 0);
                    Input.SetAxis("Horizontal", a[1] == "d" ? 1 : a[1] == "a" ? -1 : 0);
                    break;
                case "wait":
                    Wait(F(a[1]));
                    break;
                case "seed":
                    // Seeds the engine's random generator so that later random choices repeat
                    // between runs with the same seed.
                    UnityEngine.Random.InitState(int.Parse(a[1], Inv));
                    break;
                case "state":
                    _out.Write(StateReport.Describe());
                    break;
                case "quit":
                    _quit = true;
                    break;
                case "help":
                    _out.WriteLine("click NAME | toggle NAME on|off | slide NAME V | drag NAME DX DY | joystick DX DY | joystick press X Y | " +
                                   "joystick move X Y | joystick release | axis NAME V | key w|a|s|d|none | wait SECONDS | seed N | state | quit");
                    break;
                default:
                    _out.WriteLine($"error: unknown command '{a[0]}' (help lists them)");
                    break;
            }
        }

        /// <summary>
        /// Three forms. press X Y and move X Y send absolute positions, release lifts the pointer,
        /// and DX DY presses at the stick's own position and drags by that offset. Each form ends
        /// with one frame.
        /// </summary>
        void Joystick(string[] a)
        {
            // The stick is reachable only while the in-game view exists and is active, so the
            // command fails in the menu and in other views.
            var stick = InGameUi.inst != null && InGameUi.inst.gameObject.activeInHierarchy ? InGameUi.inst.movingController : null;
            if (stick == null) { _out.WriteLine("error: no joystick on screen"); return; }
            var rest = (Vector2)stick.transform.position;
            if (a[1] == "release")
            {
                stick.OnPointerUp(new PointerEventData { position = _stickAt });
            }
            else if (a[1] == "press" || a[1] == "move")
            {
                _stickAt = new Vector2(F(a[2]), F(a[3]));
                var data = new PointerEventData { position = _stickAt };
                if (a[1] == "press") stick.OnPointerDown(data); else stick.OnDrag(data);
            }
            else
            {
                // Relative form: with the stick at (150, 150), joystick 40 0 presses there and
                // drags to (190, 150). No up event follows; a later release sends it.
                stick.OnPointerDown(new PointerEventData { position = rest });
                _stickAt = rest + new Vector2(F(a[1]), F(a[2]));
                stick.OnDrag(new PointerEventData { position = _stickAt });
            }
            Frames(1);
        }

        /// <summary>
        /// Picks an object with the given name, preferring active ones. Ordering by
        /// activeInHierarchy descending puts true first, and ties keep engine order. Returns null
        /// when no object has the name.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.AllObjects.Where(g => g.name == name).OrderByDescending(g => g.activeInHierarchy).FirstOrDefault();

        /// <summary>
        /// Returns the component only for an existing, active object that has it. Otherwise it
        /// prints the first failing check (missing object, wrong type, inactive) and returns null,
        /// so the command does nothing.
        /// </summary>
        T Shown<T>(string name) where T : Component
        {
            var go = Find(name);
            var c = go?.GetComponent<T>();
            if (go == null) _out.WriteLine($"error: no object named '{name}'");
            else if (c == null) _out.WriteLine($"error: '{name}' is not a {typeof(T).Name}");
            else if (!go.activeInHierarchy) _out.WriteLine($"error: '{name}' is not on screen");
            else return c;
            return null;
        }
    }
}
