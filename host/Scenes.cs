// The scenes, built in code as the scene files would hold them: "Menu" (0), "Garden" (1) and the end comic (2),
// plus the project context and the language source that live across scenes.
using System.Collections.Generic;
using Config;
using Controllers;
using Controllers.Buttons;
using Controllers.Inputs;
using Controllers.PatrolPoint;
using DefaultNamespace;
using I2.Loc;
using Misc;
using Unity;
using Unity.ActionObjects;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;
using Zenject;
using Assets.Scripts.Controllers.Buttons;
using ZenjectInstallers;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        public const string Menu = "Menu", Garden = "Garden", ComicsEnd = "ComicsEnd";

        public static void Register()
        {
            // Checks only that some scene is registered, not these names, so repeated calls
            // register nothing more.
            if (Engine.SceneNames.Count > 0) return;
            Engine.RegisterScene(Menu, BuildMenu);
            Engine.RegisterScene(Garden, BuildGarden);
            Engine.RegisterScene(ComicsEnd, BuildComicsEnd);
        }

        /// <summary>The project context (installers with the config assets) and the language source, made once.</summary>
        public static void CreateProjectContext()
        {
            // Builds only when no ProjectContext exists yet, so reloading the menu does not
            // duplicate the context or the language source.
            if (ProjectContext.Instance != null) return;
            var go = Obj("ProjectContext");
            var context = go.AddComponent<ProjectContext>();
            // Each config asset is filled by member name through Set. The difficulty levels go
            // into a new list copied from Difficulty.levelsList, so the asset's list is a separate
            // list holding the same entries.
            var scriptable = Asset<ScriptableInstaller>(
                ("_playerConfig", Asset<PlayerConfig>(("CameraRotationSpeed", 10f), ("WalkSpeed", 2.5f), ("CrouchSpeed", 1.2f))),
                ("_stepmotherConfig", Asset<StepmotherConfig>(("PatrolPointWaitTime", 3f), ("RotatingSpeed", 10f), ("StartSpeed", 2f),
                    ("PlayerInVisionSpeed", 3.5f), ("DistanceToKill", 1.2f), ("VisionAngle", 120f), ("DistanceToFeel", 2f))),
                ("_difficultyConfig", Asset<DifficultyConfig>(("levelsList", new List<DifficultyLevel>(Difficulty.levelsList)))));
            // The scriptable installer with the three configs and the ProjectInstaller on the same
            // object are both registered with the context.
            context.scriptableObjectInstallers.Add(scriptable);
            context.monoInstallers.Add(go.AddComponent<ProjectInstaller>());
            // Keeps the context alive across scene loads. The language object below is kept the
            // same way.
            Object.DontDestroyOnLoad(go);

            var languages = Obj("I2Languages");
            var source = languages.AddComponent<LanguageSource>();
            source.languages.Add(new LanguageData { Name = "English", Code = "en" });
            source.languages.Add(new LanguageData { Name = "Russian", Code = "ru" });
            // Each term passes its English text and then its Russian text, the same order in which
            // the two languages were added.
            source.AddTerm("Menu/Title", "Sneak out of the house", "Выберись из дома");
            source.AddTerm("Menu/Hello", "You play the {PLAYER_COLOR} one", "Ты играешь за {PLAYER_COLOR}");
            source.AddTerm("Color/Red", "red", "красного");
            source.AddTerm("Menu/Winner", "Last winner: {[WINNER]} of {[NUM PLAYERS]}", "Победитель: {[WINNER]} из {[NUM PLAYERS]}");
            Object.DontDestroyOnLoad(languages);
        }

        static SceneContext Context(params MonoInstaller[] installers)
        {
            // With no installers, as in the comic scene, the context is created empty.
            var context = Obj("SceneContext").AddComponent<SceneContext>();
            context.monoInstallers.AddRange(installers);
            return context;
        }

        /// <summary>
        /// Stores the given components in the ZenjectBinding's Components member.
        /// </summary>
        static void Bind(GameObject go, params Component[] components) => Add<ZenjectBinding>(go, ("Components", components));

        /// <summary>
        /// Views start inactive unless asked otherwise. ViewController addresses them as
        /// "group/name", for example "UI/Options".
        /// </summary>
        static GameObject View(Transform group, string name, bool active = false) => Ui(name, group, null, active);

        static Transform Group(Transform canvas, string name) => Ui(name, canvas).transform;

        /// <summary>
        /// The canvas root carries the ViewController, with two groups under it: "UI" for screens
        /// and "Over" for overlays. StateReport lists these group children when it reports views.
        /// </summary>
        static void Canvas(out Transform canvas, out Transform ui, out Transform over)
        {
            var go = Ui("Canvas", null);
            go.AddComponent<ViewController>();
            canvas = go.transform;
            ui = Group(canvas, "UI");
            over = Group(canvas, "Over");
        }

        /// <summary>Calls OnReset on every view item before use, the hidden ones too.</summary>
        static void ForceAwake(Transform canvas)
        {
            // Collects every grandchild of the canvas, meaning each view in each group, at the
            // moment of the call. It must therefore run after all views are built, which is why
            // both scene builders call it last.
            var items = new List<GameObject>();
            foreach (Transform group in canvas)
                foreach (Transform item in group) items.Add(item.gameObject);
            // Setting callForThis to false leaves the canvas itself out of the calls.
            Add<ForceAwakeCaller>(canvas.gameObject, ("callForThis", false), ("callFor", items));
        }

        // ---------------------------------------------------------------- Menu
        static void BuildMenu()
        {
            var menuInstaller = Obj("Installers").AddComponent<MenuSceneInstaller>();
            Context(menuInstaller);

            var music = Obj("Music");
            // The Music component gets the looping source created just above.
            Add<PersistGameObject>(music, ("_key", "Music"));
            var musicSource = Audio(music, "menu_theme");
            musicSource.loop = true;
            Add<Music>(music, ("source", musicSource));

            Canvas(out var canvas, out var ui, out var over);
            canvas.gameObject.AddComponent<FamilyLanguageSeting>();
            canvas.gameObject.AddComponent<GlobalParametersExample>();

            var main = View(ui, "MainMenu", true);
            main.AddComponent<ViewItemBehaviour>();
            Localized("Title", main.transform, "Menu/Title");
            var hello = Localized("Hello", main.transform, "Menu/Hello");
            var callback = hello.gameObject.AddComponent<CallbackNotification>();
            // Hooks CallbackNotification to the Localize event on the Hello label, so it runs
            // whenever that term is localized.
            hello.gameObject.GetComponent<Localize>().LocalizeEvent.AddListener(callback.OnModifyLocalization);
            Localized("Winner", main.transform, "Menu/Winner");
            Button("PlayMenuBtn", main.transform, () => ViewController.ShowViewItem("UI/Difficulty"));
            Button("OptionsBtn", main.transform, () => ViewController.ShowViewItem("UI/Options"));
            // The button is made without listeners because RateButton exists only after the button
            // does. Its OnClick is then wired on the next line.
            var rate = Button("RateBtn", main.transform).gameObject.AddComponent<RateButton>();
            rate.GetComponent<Button>().onClick.AddListener(rate.OnClick);
            var unlock = Button("UnlockBtn", main.transform, () => Purchaser.inst.BuyUnlock());
            var restore = Button("RestoreBtn", main.transform, () => Purchaser.inst.RestorePurchases());
            var exit = Button("QuitBtn", main.transform);
            exit.gameObject.AddComponent<QuitBtn>();
            var language = Ui("Languages", main.transform).AddComponent<Example_ChangeLanguage>();
            Button("EnglishBtn", language.transform, language.SetLanguage_English);
            Button("FrenchBtn", language.transform, language.SetLanguage_French);
            // SetLanguage is given "Russian", the same Name that is registered in the language
            // source.
            Button("RussianBtn", language.transform, () => language.SetLanguage("Russian"));
            // PurchaserManager receives the GameObjects of the unlock, restore and quit buttons,
            // not the Button components.
            Add<PurchaserManager>(main, ("btnUnlock", unlock.gameObject), ("btnRestore", restore.gameObject), ("btnAndroidExit", exit.gameObject));

            var difficulty = View(ui, "Difficulty");
            var group = difficulty.AddComponent<ToggleGroup>();
            var toggles = new List<Toggle>();
            var descriptions = new List<GameObject>();
            // Each level adds a toggle to the shared group and a hidden description label. Both
            // lists grow in the same order, so toggle i matches description i.
            foreach (var level in new[] { "Ghost", "Easy", "Normal", "Hard" })
            {
                toggles.Add(Toggle(level + "Toggle", difficulty.transform, group));
                descriptions.Add(Label(level + "Description", difficulty.transform, DescriptionOf(level), false).gameObject);
            }
            var difficultUi = Add<DifficultUi>(difficulty, ("toggles", toggles), ("descriptions", descriptions));
            Button("BackPlane", difficulty.transform, difficultUi.OnClickBackPlane);
            // PlayBtn is added to a button that has no listeners attached here.
            Button("PlayBtn", difficulty.transform).gameObject.AddComponent<PlayBtn>();

            // Passing inGame false makes the Options back button return to "UI/MainMenu".
            Options(ui, false);
            View(over, "Empty", true).AddComponent<ViewItemBehaviour>();
            ForceAwake(canvas);
        }

        /// <summary>
        /// Any name not listed, "Hard" included, falls to the last case.
        /// </summary>
        static string DescriptionOf(string level) => level switch
        {
            "Ghost" => "Ghost: she never comes in.",
            "Easy" => "Easy: slow, and no code lock.",
            "Normal" => "Normal.",
            _ => "Hard: she is fast."
        };

        static Text Localized(string name, Transform parent, string term)
        {
            // The label starts with empty text and gets its text through the Localize term.
            var text = Label(name, parent);
            Add<Localize>(text.gameObject, ("Term", term));
            return text;
        }

        /// <summary>
        /// The slider runs from 1 to 30 and reports changes to OptionsUi.SensChanged. The back
        /// button's target is captured from inGame when the button is built.
        /// </summary>
        static OptionsUi Options(Transform ui, bool inGame)
        {
            var view = View(ui, "Options");
            var slider = Ui("SensSlider", view.transform).AddComponent<Slider>();
            slider.minValue = 1;
            slider.maxValue = 30;
            var options = Add<OptionsUi>(view, ("slider", slider), ("inGame", inGame));
            slider.onValueChanged.AddListener(options.SensChanged);
            Toggle("MusicToggle", view.transform).gameObject.AddComponent<MusicToggle>();
            Toggle("StepsToggle", view.transform).gameObject.AddComponent<PlayerStepsToggle>();
            Toggle("RudeToggle", view.transform).gameObject.AddComponent<RudeWordsToggle>();
            var slow = Toggle("SlowToggle", view.transform);
            // The SMspd component is created here and its Checked method is made the toggle's
            // listener in one step.
            slow.onValueChanged.AddListener(slow.gameObject.AddComponent<SMspd>().Checked);
            Button("OptionsBackBtn", view.transform, () => ViewController.ShowViewItem(inGame ? "UI/InGame" : "UI/MainMenu"));
            return options;
        }

        // ---------------------------------------------------------------- End comic
        static void BuildComicsEnd()
        {
            // The comic scene binds nothing, so its context has no installers.
            Context();
            Canvas(out var canvas, out var ui, out var over);
            var comic = View(ui, "Comic", true);
            comic.AddComponent<ViewItemBehaviour>();
            var text = Label("ComicText", comic.transform);
            Add<ComicsSubtitlesController>(text.gameObject, ("_comicsKey", "comics_end"));
            var back = Button("BackToMenuBtn", comic.transform);
            var jump = back.gameObject.AddComponent<ShowComixEnd>();
            // The button jumps to the "Menu" scene through ShowComixEnd.
            back.onClick.AddListener(() => jump.JumpToScene(Menu));
            View(over, "Empty", true).AddComponent<ViewItemBehaviour>();
            ForceAwake(canvas);
        }
    }
}
