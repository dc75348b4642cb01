// The menu's difficulty, options, language and unlock; the saved level and the purchase path.
using System.Globalization;
using System.IO;
using System.Reflection;
using Config;
using Host;
using I2.Loc;
using Misc;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        static bool On(string toggle) => G.C<Toggle>(toggle).isOn;

        [Fact]
        public void Chosen_difficulty_is_saved_and_Play_starts_a_fresh_garden_on_it()
        {
            G.Load(Scenes.Menu);
            // Choosing Hard saves level 3 under diffLvlNum_c1 at once, and only the hard
            // description shows.
            G.Run("click PlayMenuBtn", "toggle HardToggle on", "wait 0.1");
            Assert.True(G.Shown("HardDescription") && !G.Shown("NormalDescription"));
            Assert.Equal(3, PlayerPrefs.GetInt("diffLvlNum_c1"));
            // Cleared by hand so that the check below shows Play itself sets GameJustStarted.
            GlobalVariables.GameJustStarted = false;
            G.Run("click PlayBtn");
            Assert.Equal(Scenes.Garden, SceneManager.GetActiveScene().name);
            Assert.IsType<Difficulty.Hard>(Difficulty.Get());
            Assert.True(GlobalVariables.GameJustStarted);
        }

        /// <summary>
        /// Each case points persistentDataPath at its own new folder. With -1 no level is written
        /// there, so Normal shows; with 1, Easy is set through Difficulty.levelNum first.
        /// </summary>
        [Theory]
        [InlineData(-1, "NormalToggle")]
        [InlineData(1, "EasyToggle")]
        public void After_a_restart_the_menu_shows_the_saved_level_or_Normal_when_none_was_saved(int saved, string shown)
        {
            var path = Application.persistentDataPath;
            try
            {
                Application.persistentDataPath = Path.Combine(path, "run" + saved);
                if (saved >= 0) Difficulty.levelNum = saved;
                // Setting the private _levelNum to -1 by reflection drops the level held in
                // memory, so the menu has to read the saved one, as after a restart.
                typeof(Difficulty).GetField("_levelNum", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
                // Engine.LoadScene is used instead of G.Load, which would set the level itself.
                Engine.LoadScene(Scenes.Menu);
                G.Run("click PlayMenuBtn");
                Assert.True(On(shown));
                Assert.Equal(shown, Difficulty.Get().GetType().Name + "Toggle");
            }
            finally { Application.persistentDataPath = path; }
        }

        [Fact]
        public void Options_set_the_sensitivity_and_toggles_which_keep_their_values()
        {
            G.Load(Scenes.Menu);
            // The starting speed is kept because PlayerConfig comes from the project container and
            // outlives this test; the last step slides it back.
            var cfg = G.Project.Resolve<PlayerConfig>();
            var speed = cfg.CameraRotationSpeed;
            G.Run("click OptionsBtn", "slide SensSlider 20", "toggle MusicToggle off", "toggle StepsToggle off", "toggle RudeToggle off", "toggle SlowToggle on");
            Assert.Equal(20, cfg.CameraRotationSpeed);
            Assert.True(Music.inst.source.mute);
            Assert.Equal(0.25f, G.Project.Resolve<StepmotherConfig>().SlowStepmother);
            // Each toggle turned off saves 0 under its own key, and the slow toggle shows up as
            // SlowStepmother 0.25.
            Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("PlayerStepsFeature"), PlayerPrefs.GetInt("RudeWordsFeature")));
            // Reloading the menu reads the saved values back into the toggles and the slider.
            Engine.LoadScene(Scenes.Menu);
            G.Run("click OptionsBtn");
            Assert.False(On("MusicToggle") || On("StepsToggle") || On("RudeToggle"));
            Assert.True(On("SlowToggle"));
            Assert.Equal(20, G.C<Slider>("SensSlider").value);
            // Turns everything back on and restores the sensitivity, written with the invariant
            // culture so the slide command gets a dot decimal.
            G.Run("toggle MusicToggle on", "toggle StepsToggle on", "toggle RudeToggle on", "slide SensSlider " + speed.ToString(CultureInfo.InvariantCulture));
            Assert.False(Music.inst.source.mute);
        }

        /// <summary>
        /// Ukrainian and Russian devices both start in Russian, and any other culture, French here,
        /// starts in English.
        /// </summary>
        [Theory]
        [InlineData("uk-UA", "Выберись из дома")]
        [InlineData("ru-RU", "Выберись из дома")]
        [InlineData("fr-FR", "Sneak out of the house")]
        public void Menu_starts_in_the_device_language_Russian_for_Ukrainian_else_English(string culture, string title)
        {
            var was = CultureInfo.CurrentUICulture;
            try
            {
                // Set before Load so the menu takes its language from the device culture when it
                // starts; the finally block restores the culture and English.
                CultureInfo.CurrentUICulture = new CultureInfo(culture);
                G.Load(Scenes.Menu);
                Assert.Equal(title, G.C<Text>("Title").text);
            }
            finally
            {
                CultureInfo.CurrentUICulture = was;
                LocalizationManager.CurrentLanguage = "English";
            }
        }

        [Fact]
        public void Language_buttons_switch_only_to_languages_present_and_terms_take_their_parameters()
        {
            G.Load(Scenes.Menu);
            // French texts are not present, so the French button leaves the language as English.
            G.Run("click FrenchBtn");
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
            // The winner line is a term whose parameters are filled into its text.
            Assert.Equal(("You play the red one", "Last winner: Robin of 5"), (G.C<Text>("Hello").text, G.C<Text>("Winner").text));
            G.Run("click RussianBtn");
            Assert.Equal(("Ты играешь за красного", "Выберись из дома"), (G.C<Text>("Hello").text, G.C<Text>("Title").text));
            G.Run("click EnglishBtn");
            Assert.Equal("Sneak out of the house", G.C<Text>("Title").text);
        }

        [Fact]
        public void Unlock_buys_and_hides_its_button_and_the_banner_rate_opens_its_page_quit_ends_the_program()
        {
            // Clears the purchase and ad state shared by all tests before the menu loads.
            Purchaser.isUnlockBought = false;
            GoogleMobileAdsStepmotherScript.Reset();
            G.Load(Scenes.Menu);
            G.Run("wait 1");
            // Without the unlock, the unlock and quit buttons show after a second and the restore
            // button does not.
            Assert.True(G.Shown("UnlockBtn") && G.Shown("QuitBtn") && !G.Shown("RestoreBtn"));
            G.Run("click UnlockBtn", "wait 1");
            // Buying the unlock hides the banner and the unlock button.
            Assert.True(Purchaser.isUnlockBought && GoogleMobileAdsStepmotherScript.BannerHidden && !G.Shown("UnlockBtn"));
            G.Run("click RateBtn");
            // The rate page is checked only through the log line Application.OpenURL writes, which
            // G collects in G.Log.
            Assert.Contains(G.Log, l => l.StartsWith("Application.OpenURL"));
            // Host.Run returns false for the quit click, the sign that the program ends.
            Assert.False(G.Host.Run("click QuitBtn"));
            Purchaser.isUnlockBought = false;
        }

        /// <summary>
        /// At start, a receipt alone unlocks. On restore, Android never unlocks, and the iPhone and
        /// OSX rows unlock only with both a receipt and a confirming Apple answer.
        /// </summary>
        [Theory]
        [InlineData(true, RuntimePlatform.LinuxPlayer, false, false, false)]
        [InlineData(true, RuntimePlatform.LinuxPlayer, true, false, true)]
        [InlineData(false, RuntimePlatform.Android, true, true, false)]
        [InlineData(false, RuntimePlatform.IPhonePlayer, false, true, false)]
        [InlineData(false, RuntimePlatform.IPhonePlayer, true, false, false)]
        [InlineData(false, RuntimePlatform.OSXPlayer, true, true, true)]
        public void Store_unlocks_only_with_a_receipt_at_start_or_an_Apple_restore_it_confirms(bool atStart, RuntimePlatform platform, bool receipt, bool answer, bool bought)
        {
            try
            {
                Purchaser.isUnlockBought = false;
                Application.platform = platform;
                UnityPurchasing.AppleRestoreAnswer = answer;
                if (receipt) UnityPurchasing.GiveReceipt(Purchaser.kUnlock);
                // Initialize takes the store's start path with the unlock product, and
                // RestorePurchases takes the restore path.
                if (atStart)
                    UnityPurchasing.Initialize(Purchaser.inst, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct(Purchaser.kUnlock, ProductType.NonConsumable));
                else
                    Purchaser.inst.RestorePurchases();
                Assert.Equal(bought, Purchaser.isUnlockBought);
            }
            finally
            {
                // Resets every store setting this test changed, so the next case starts on
                // LinuxPlayer with no receipts and no Apple answer.
                Purchaser.isUnlockBought = false;
                Application.platform = RuntimePlatform.LinuxPlayer;
                UnityPurchasing.AppleRestoreAnswer = false;
                UnityPurchasing.ClearReceipts();
            }
        }
    }
}
