/*
 * Drives the boot scene through Host, which steps frames and simulated time, and checks four
 * things: preferences are written, upgraded or wiped by saved version; the loading gauge fills;
 * level 1 is requested; the genuine check decides between continuing, the error window and
 * quitting. Each test starts from Fresh.Start in the constructor. The J1 test also relies on saved
 * preferences outliving Fresh.Restart, so a second boot can read back what the first one changed.
 * The listener tests trace when a refusal turns into a quit, measured against level loading and
 * timeToWait.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BootTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one and no state
    /// leaks between tests.
    /// </summary>
    public BootTests() { Fresh.Start(); }

    [Fact]
    public void J1_boot_reads_and_writes_the_records_fills_the_gauge_and_asks_for_level_1()
    {
        BootScene scene = BootScene.Load(withListener: true);
        // Only changes are recorded, so the expected array lists each gauge value once rather than
        // once per frame.
        var gaugeSteps = new List<float>();
        for (int frame = 0; frame < 20; frame++)
        {
            Host.Step();
            // Rounding to three decimals keeps float noise from splitting one value into two. For
            // example, 2.9996 becomes 3.
            float value = Mathf.Round(scene.gauge.GetValue() * 1000) / 1000;
            if (gaugeSteps.Count == 0 || gaugeSteps[gaugeSteps.Count - 1] != value) gaugeSteps.Add(value);
        }
        Assert.Equal(18, scene.gauge.maxValueRange);
        // The gauge jumps by 3 for its first two steps, then climbs by 1 up to the range maximum
        // of 18.
        Assert.Equal(new float[] { 0, 3, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18 }, gaugeSteps);
        Assert.Equal(1f, scene.gauge.transform.localScale.x);                // loading ended: the bar is full
        Assert.Equal(3, PlayerPrefs.GetInt("GameSavedVersion"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabled"));
        Assert.Equal(1, PlayerPrefs.GetInt("BUnlck_0_0"));
        // A default of -1 separates a key saved as 0 (a locked board) from a key that was never
        // written.
        Assert.Equal(0, PlayerPrefs.GetInt("BUnlck_1_2", -1));
        Assert.True(PlayerPrefs.HasKey("BHScr_5"));
        // After 20 frames the scene is still level 0, so the switch to level 1 needs more
        // simulated time.
        Assert.Equal(0, Application.loadedLevel);

        Host.RunFor(0.6f);
        Assert.Equal(1, Application.loadedLevel);
        // The first boot still reports a first run after level 1 is loaded.
        Assert.True(Globals.IsFirstRun());

        // What this start changes is saved; the next start reads it back.
        Globals.SetSoundEnabled(false);
        Globals.SetSelectedLevel(0);
        Globals.SetSelectedBoard(0);
        Globals.SetCurrentBoardStats(700, 3, 2);
        Globals.UnlockNextBoard(true);
        // The second boot must read these values back: not a first run, sound off, high score 700,
        // and board (0,1) unlocked by UnlockNextBoard.
        Fresh.Restart();
        BootScene.Load(withListener: true);
        Host.RunFor(1f);
        Assert.False(Globals.IsFirstRun());
        Assert.False(Globals.IsSoundEnabled());
        Assert.Equal(700, Globals.GetBoardHighScore(0, 0));
        Assert.True(Globals.IsBoardUnlocked(0, 1));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void A_version_1_save_is_upgraded_keeping_the_sound_settings_only()
    {
        // No GameSavedVersion key is set here, only GameFirstRun, which is how this test's save
        // counts as version 1.
        PlayerPrefs.SetInt("GameFirstRun", 0);
        PlayerPrefs.SetInt("SoundEnabled", 0);
        PlayerPrefs.SetFloat("SoundVolume", 0.25f);
        PlayerPrefs.SetInt("BHScr_0", 900);
        BootScene.Load(withListener: true);
        Host.RunFor(1f);
        Assert.False(Globals.IsSoundEnabled());
        Assert.Equal(0.25f, Globals.GetSoundVolume());
        // The high score of 900 is dropped; only SoundEnabled and SoundVolume survive the upgrade.
        Assert.Equal(0, Globals.GetBoardHighScore(0, 0));
        Assert.Equal(3, PlayerPrefs.GetInt("GameSavedVersion"));
        // A key absent from the old save, MusicEnabled, gets 1 after the upgrade.
        Assert.Equal(1, PlayerPrefs.GetInt("MusicEnabled"));
    }

    [Fact]
    public void A_save_from_a_newer_version_is_wiped()
    {
        // Version 4 is above the current 3, so everything resets, including sound, which returns
        // to enabled.
        PlayerPrefs.SetInt("GameSavedVersion", 4);
        PlayerPrefs.SetInt("SoundEnabled", 0);
        PlayerPrefs.SetInt("BHScr_0", 900);
        BootScene.Load(withListener: true);
        Host.RunFor(1f);
        Assert.True(Globals.IsSoundEnabled());
        Assert.Equal(0, Globals.GetBoardHighScore(0, 0));
        Assert.Equal(3, PlayerPrefs.GetInt("GameSavedVersion"));
    }

    [Fact]
    public void J2_a_copy_the_engine_does_not_vouch_for_stays_on_the_error_window_and_its_button_quits()
    {
        // Without the listener, the check reports OnPirataConfirmado and boot stays on level 0
        // instead of loading level 1.
        BootScene scene = BootScene.Load(withListener: false);
        Host.RunFor(1f);
        Assert.Equal(new[] { "OnPirataConfirmado" }, scene.heard.messages);
        Assert.Equal(0, Application.loadedLevel);
        // Localized texts hold a literal backslash-n; replacing it matches the newline the GUI
        // draws. The NotEqual check proves the key resolved rather than coming back unchanged.
        string error = Localization.instance.Get("Text_ServerError").Replace("\\n", "\n");
        string quit = Localization.instance.Get("Text_Quit").Replace("\\n", "\n");
        Assert.NotEqual("Text_ServerError", error);
        Assert.Contains(error, Host.GuiTexts);
        Assert.Contains(quit, Host.GuiTexts);
        Assert.False(Host.quitRequested);

        Host.ClickGUIButton(quit);
        // Two frames pass before the click's quit request is visible.
        Host.Step(2);
        Assert.True(Host.quitRequested);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void CheckGamePiratao_answers_for_the_listener_the_ad_version_and_an_unavailable_check()
    {
        BootScene scene = BootScene.Load(withListener: true);
        // With the listener enabled the check returns 0 and sends no message. A disabled listener
        // with no check available gives -1 and OnPirataIndeterminado.
        Assert.Equal(0, Globals.CheckGamePiratao());
        Assert.Empty(scene.heard.messages);
        scene.listener.enabled = false;
        Host.genuineCheckAvailable = false;
        Assert.Equal(-1, Globals.CheckGamePiratao());
        Assert.Equal(new[] { "OnPirataIndeterminado" }, scene.heard.messages);

        // A second reset inside the test gives the ad-version case a clean start.
        Fresh.Start();
        scene = BootScene.Load(withListener: false, adVersion: true);
        // In the ad version without a listener, the result is 0 with OnPirataQueNada, and boot
        // goes on to level 1.
        Assert.Equal(0, Globals.CheckGamePiratao());
        Assert.Equal(new[] { "OnPirataQueNada" }, scene.heard.messages);
        Host.RunFor(1f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void J3_a_refusal_quits_once_the_game_is_ready_and_after_timeToWait()
    {
        // The refusal arrives before level 1 loads. At 1 s level 1 is loaded but there is no quit
        // yet; by 3 s the quit has come, consistent with timeToWait of 2 s.
        BootScene scene = BootScene.Load(withListener: true, timeToWait: 2f);
        Host.Step(2);
        LicenseServer.Answer(scene.listener.gameObject);
        Host.RunFor(0.6f);
        Assert.False(Host.quitRequested);
        Host.RunFor(0.4f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Host.quitRequested);
        Host.RunFor(2f);
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void Without_an_answer_the_listener_quits_at_its_first_check_30_s_after_enable()
    {
        // 0.1 s steps: no quit by 29.5 s, a quit by 30.5 s, so the first check falls near 30 s.
        BootScene.Load(withListener: true, timeToWait: 0f);
        Host.RunFor(29.5f, 0.1f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Host.quitRequested);
        Host.RunFor(1f, 0.1f);
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void A_refusal_after_the_game_is_ready_quits_after_timeToWait()
    {
        // The answer comes once level 1 is ready. There is no quit 0.9 s later and a quit by 1.1
        // s, so the 1 s wait counts from the answer.
        BootScene scene = BootScene.Load(withListener: true, timeToWait: 1f);
        Host.RunFor(1f);
        Assert.False(Host.quitRequested);
        LicenseServer.Answer(scene.listener.gameObject);
        Host.RunFor(0.9f);
        Assert.False(Host.quitRequested);
        Host.RunFor(0.2f);
        Assert.True(Host.quitRequested);
    }
}
