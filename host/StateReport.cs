// What the screen would show, as text: views, buttons, texts, toggles, the player and the enemy, items, locks,
// doors, hint icons, and the sounds played since the last report.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Controllers;
using I2.Loc;
using Misc;
using Unity;
using Unity.ActionObjects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class StateReport
    {
        /// <summary>
        /// Includes only objects active in the hierarchy and every component of type T on each of
        /// them. Whether a component is enabled is not checked; the camera line filters on that
        /// separately.
        /// </summary>
        static IEnumerable<T> Live<T>() where T : Component =>
            Engine.AllObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());

        /// <summary>
        /// Gives one decimal per axis, for example (1.24, 0, -3.06) → "(1.2, 0.0, -3.1)". The
        /// decimal point is "." because Main sets the invariant culture.
        /// </summary>
        static string P(Vector3 v) => $"({v.x:F1}, {v.y:F1}, {v.z:F1})";

        /// <summary>
        /// Reads a non-public member by name through SceneKit.Get, which throws if the name is
        /// absent. If the value is not a StateMachine or has no current state, "-" is returned.
        /// </summary>
        public static string EnemyState(StepmotherController mother, string machine) =>
            (SceneKit.Get(mother, machine) as StateMachine)?.GetCurrState()?.id ?? "-";

        /// <summary>
        /// Lines are written in a fixed order. The header, buttons and cameras are always written.
        /// Every other section appears only when its object exists or its list is non-empty.
        /// </summary>
        public static string Describe()
        {
            var s = new StringBuilder();
            s.AppendLine($"scene: {SceneManager.GetActiveScene().name} | time {Time.time:F1} | timeScale {Time.timeScale} | " +
                         $"language {LocalizationManager.CurrentLanguage} | difficulty {Difficulty.Get().GetType().Name} | unlocked {Purchaser.isUnlockBought}");
            var canvas = Live<ViewController>().FirstOrDefault();
            if (canvas != null)
                s.AppendLine("views: " + string.Join(", ", canvas.transform.Cast<Transform>().Select(g => $"{g.name}/{ViewController.CurrentItem(g.name) ?? "-"}")));
            s.AppendLine("buttons: " + string.Join(", ", Live<Button>().Select(b => b.name)));
            // Labels with empty text are skipped.
            var texts = Live<Text>().Where(t => t.text != "").Select(t => $"{t.name} \"{t.text}\"").ToList();
            if (texts.Count > 0) s.AppendLine("texts: " + string.Join(" | ", texts));
            var toggles = Live<Toggle>().Select(t => $"{t.name} {(t.isOn ? "on" : "off")}")
                .Concat(Live<Slider>().Select(t => $"{t.name} {t.value:0.##}")).ToList();
            if (toggles.Count > 0) s.AppendLine("controls: " + string.Join(", ", toggles));
            // Counts Music components on all objects, inactive ones too, so a duplicated music
            // object shows up as a count above one.
            var music = Engine.AllObjects.SelectMany(g => g.GetComponents<Music>()).ToList();
            if (music.Count > 0) s.AppendLine($"music: {music.Count} object(s), {(Music.inst != null && Music.inst.isEnabled ? "on" : "muted")}");
            s.AppendLine("cameras: " + string.Join(", ", Live<Camera>().Where(c => c.enabled).Select(c => $"{c.name} pitch {c.transform.eulerAngles.x:F0}")));

            var player = Live<PlayerController>().FirstOrDefault();
            if (player != null)
            {
                var hands = player.GetComponentInChildren<HandsController>();
                // The pitch is read from the player's first camera.
                var cam = player.cams[0].transform;
                s.AppendLine($"player: {P(player.transform.position)} facing {player.transform.eulerAngles.y:F0} pitch {cam.localEulerAngles.x:F0} | " +
                             $"active {player.Active} | hidden {player.Model.IsHidden} | mode {player.WalkingMode} | held {(hands.HasItem ? hands.Item.name : "-")} | " +
                             $"game {(GlobalVariables.GameEnded ? "ended" : GlobalVariables.GameJustStarted ? "just started" : "on")}");
            }
            var mother = Live<StepmotherController>().FirstOrDefault();
            if (mother != null)
            {
                var agent = mother.GetComponent<UnityEngine.AI.NavMeshAgent>();
                s.AppendLine($"enemy: {P(mother.transform.position)} | {EnemyState(mother, "_generalStates")} / {EnemyState(mother, "_simpleStates")} | " +
                             $"speed {agent.speed:0.##}{(agent.isStopped ? " stopped" : "")} | location {mother.Location} | sees player {mother.Model.IsPlayerDetectingNow}");
            }
            var items = Live<ItemController>().Select(i => $"{i.name} {P(i.transform.position)}").ToList();
            if (items.Count > 0) s.AppendLine("items: " + string.Join(", ", items));
            var locks = Live<LockController>().Select(l => $"{l.name} {(l._isOpen ? "open" : "shut")}").ToList();
            // Code locks are taken from all objects, not only active ones. Each combination prints
            // its code elements run together, and a trailing "*" marks an entered code.
            foreach (var code in Engine.AllObjects.SelectMany(g => g.GetComponents<CodeLock>()))
                locks.Add($"{code.name} {(code.isOpen ? "open" : "shut")}" + (code.combinations == null ? "" :
                    " codes " + string.Join(" ", code.combinations.Select(c => string.Concat(c.code) + (c.isEntered ? "*" : "")))));
            // A kinematic rigidbody is reported as "fixed", anything else as "fallen".
            foreach (var panel in Live<FallingItemController>()) locks.Add($"{panel.name} {(panel.GetComponent<Rigidbody>().isKinematic ? "fixed" : "fallen")}");
            if (locks.Count > 0) s.AppendLine("locks: " + string.Join(", ", locks));
            var doors = Live<DoorScript>().Select(d => $"{d.name} {(d.IsOpen ? "open" : "closed")} {d.transform.localEulerAngles.y:F0}").ToList();
            if (doors.Count > 0) s.AppendLine("doors: " + string.Join(", ", doors));
            // Hint icons are buttons whose name starts with "HintIcon". Without an Animator, the
            // state is shown as "-".
            var icons = Live<Button>().Where(b => b.name.StartsWith("HintIcon")).Select(b => $"{b.name} {b.GetComponent<Animator>()?.CurrentState ?? "-"}").ToList();
            if (icons.Count > 0) s.AppendLine("hint icons: " + string.Join(", ", icons));
            // Names that GameHost.Find does not return are dropped from the list.
            var scenery = new[] { "CellarLight", "Barricade", "Curtain", "CutsceneProps", "Piece1", "Piece2", "Piece3" }
                .Select(GameHost.Find).Where(g => g != null).Select(g => $"{g.name} {(g.activeInHierarchy ? "shown" : "hidden")}").ToList();
            var ring = Live<InformingRingScript>().FirstOrDefault();
            // The ring counts as shown when its image alpha is above zero.
            if (ring != null) scenery.Add($"InformingRing {(ring.GetComponent<Image>().color.a > 0 ? "shown" : "clear")}");
            if (scenery.Count > 0) s.AppendLine("scenery: " + string.Join(", ", scenery));
            if (AudioSource.PlayLog.Count > 0)
            {
                // Lists up to 20 distinct sounds in the order first played. The whole log is then
                // cleared, so each report shows only the sounds since the previous report, and any
                // beyond the first 20 are not shown.
                s.AppendLine("sounds: " + string.Join(", ", AudioSource.PlayLog.Distinct().Take(20)));
                AudioSource.PlayLog.Clear();
            }
            return s.ToString();
        }
    }
}
