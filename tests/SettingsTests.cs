// Settings: SettingPanel opened from the main menu (MenuScene), its changes reaching
// the scene's MusicListener, QualitySettings and OceanControlSystem, and the menu chat setting
// reaching the chat strip at the next menu start (InitChat).
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Water;
using Xunit;

namespace Tests
{
    /// <summary>
    /// IClassFixture shares one GameWorld instance across every test in this class.
    /// </summary>
    public class SettingsTests : IClassFixture<GameWorld>
    {
        /// <summary>
        /// These are the PlayerPrefs keys this test writes. The finally block deletes each of them
        /// so the choices made here do not leak into later tests.
        /// </summary>
        static readonly string[] SettingKeys = { "NFLMusic", "NFLQuality", "NFLWaterFX", "NFLMenuChat" };

        [Fact]
        public void MusicOffIsSavedAndSilencesTheBgmQualityAndWaterReachTheirSystems()
        {
            GameWorld.LogIn("Listener", 2);
            MenuScene menu = MenuScene.Build();
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer));
            // Reflection reads SourceManager's private music source, whose volume shows the music
            // toggle's effect.
            AudioSource bgm = (AudioSource)typeof(SourceManager).GetField("_bgmSource", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SourceManager._instance);
            try
            {
                Assert.Equal(1f, bgm.volume);
                MenuScene.Tap(menu.MainMenu.SettingBtn);
                SettingPanel settings = menu.Settings;
                Assert.True(settings.gameObject.activeSelf);
                Assert.True(settings.MusicToggle.isOn);

                // No frames are pumped before the next checks, so the toggle change must save the
                // pref and mute the music at once.
                settings.MusicToggle.isOn = false;
                Assert.Equal(0, PlayerPrefs.GetInt("NFLMusic"));
                Assert.Equal(0f, bgm.volume);

                // The game starts at quality 3.
                Assert.Equal(3f, settings.QualitySlider.value);
                settings.QualitySlider.value = 1;
                Assert.Equal(1, QualitySettings.GetQualityLevel());
                Assert.Equal(1, PlayerPrefs.GetInt("NFLQuality"));

                Water water = menu.Ocean.Ocean.GetComponent<Water>();
                // The slider is set to 1 before 0 so that the 0 step is an actual value change,
                // which Unity sliders need to raise their change event.
                settings.WaterFXSlider.value = 1;
                Assert.Equal(Water.WaterMode.Refractive, water.waterMode);
                settings.WaterFXSlider.value = 0;
                Assert.Equal(Water.WaterMode.Simple, water.waterMode);
                Assert.Equal(0, PlayerPrefs.GetInt("NFLWaterFX"));

                // Menu chat off hides the menu's chat strip from the next menu start.
                Assert.True(menu.ChatStrip.gameObject.activeSelf);
                settings.MenuChatToggle.isOn = false;
                SceneManager.LoadScene("Menu");
                // Destroyed Unity objects compare equal to null, so this waits until the old
                // scene's UI is gone before the next Build.
                Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == "Menu" && menu.UIRoot == null));
                menu = MenuScene.Build();
                // Half a second of frames lets the new menu's start-up apply the saved chat
                // setting.
                Engine.PumpFor(0.5f);
                Assert.False(menu.ChatStrip.gameObject.activeSelf);
            }
            finally
            {
                foreach (string key in SettingKeys) PlayerPrefs.DeleteKey(key);
                // Save writes the deletions to disk.
                PlayerPrefs.Save();
            }
        }
    }
}
