/*
 * xUnit tests for the menu dialog screens, the statistics screen, the credits and page navigation,
 * and language changes. Each class's constructor calls Fresh.Start. The tests then use
 * ScreensScene helpers to set up Globals and Localization, Host.Build to create objects, and
 * Host.RegisterScene so a load can be checked by its root object. They drive the components with
 * SendMessage, simulated key and button presses, and Host.ClickGUIButton on immediate-mode GUI
 * buttons. After each Step they check the shown screen, Time.timeScale, the loaded level and label
 * texts.
 */
using UnityEngine;
using Xunit;

/// <summary>J19: the dialog screens.</summary>
public class ScreensDialogTests
{
    public ScreensDialogTests() { Fresh.Start(); }

    /// <summary>
    /// Creates a named object and adds a component of type T. The setup action fills in the
    /// component's fields before the GameObject is returned, so tests can send messages to it.
    /// </summary>
    static GameObject Button<T>(string name, System.Action<T> setup) where T : Component
    {
        var go = new GameObject(name);
        setup(go.AddComponent<T>());
        return go;
    }

    [Fact]
    public void DoScreenClicksShowOneScreenAtATimeAndQuitToMenuYesLoadsLevel2()
    {
        // Registers a scene called Menu at build index 2 whose loading creates MenuRoot, so a load
        // of level 2 can be seen.
        Host.RegisterScene("Menu", 2, () => new GameObject("MenuRoot"));
        ScreensScene.Globals();
        var about = Button<DoScreen>("cmdAbout", d => d.screen = tScreenType.ScreenAbout);
        var quit = Button<DoScreen>("cmdQuit", d => d.screen = tScreenType.ScreenQuitToMainMenu);
        // One step gives the new objects a frame before they are clicked.
        Host.Step();

        // The About screen does not pause, so the time scale stays 1.
        ScreensScene.Click(about);
        Assert.Equal("ScreenAbout", ScreensScene.Shown());
        Assert.Equal(1f, Time.timeScale);

        // The quit-to-menu dialog pauses the game and draws its text through the GUI.
        ScreensScene.Click(quit);
        Host.Step();
        Assert.Equal("ScreenQuitToMainMenu", ScreensScene.Shown());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Globals.IsActiveScreenGUI());
        Assert.Contains("Quit to Menu?", Host.GuiTexts);

        // Yes loads level 2, closes the screen and restores the time scale.
        Host.ClickGUIButton("Yes");
        Host.Step();
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("MenuRoot"));
        Assert.Equal("", ScreensScene.Shown());
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void QuitDialogsNoClosesAndUnpausesWithoutLoadingOrQuitting()
    {
        ScreensScene.Globals();
        Host.Step();
        foreach (var screen in new[] { tScreenType.ScreenQuitToMainMenu, tScreenType.ScreenQuitToSystem })
        {
            // For each quit dialog, No closes it and restores the time scale without loading a
            // level or quitting.
            Globals.ShowScreen(screen);
            Host.Step();
            Assert.Equal(0f, Time.timeScale);
            Host.ClickGUIButton("No");
            Host.Step();
            Assert.Equal("", ScreensScene.Shown());
            Assert.Equal(1f, Time.timeScale);
        }
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(0, Host.quitCount);
    }

    [Fact]
    public void AlreadyPausedTimeStaysPausedWhenAQuitDialogCloses()
    {
        ScreensScene.Globals();
        Host.Step();
        // Time is already stopped before the dialog opens. After No, it stays at 0 rather than
        // going to 1.
        Time.timeScale = 0f;
        Globals.ShowScreen(tScreenType.ScreenQuitToSystem);
        Host.Step();
        Host.ClickGUIButton("No");
        Host.Step();
        Assert.Equal("", ScreensScene.Shown());
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Fire1ClosesAboutAndOptions()
    {
        ScreensScene.Globals();
        Host.Step();
        foreach (var screen in new[] { tScreenType.ScreenAbout, tScreenType.ScreenOptions })
        {
            Globals.ShowScreen(screen);
            Host.Step();
            Assert.NotEqual("", ScreensScene.Shown());
            // A full Fire1 press and release over two frames closes About and Options.
            Host.ButtonDown("Fire1");
            Host.Step();
            Host.ButtonUp("Fire1");
            Host.Step();
            Assert.Equal("", ScreensScene.Shown());
        }
    }

    static void Escape()
    {
        // Key down and key up fall on separate frames, giving one complete press.
        Host.KeyDown(KeyCode.Escape);
        Host.Step();
        Host.KeyUp(KeyCode.Escape);
        Host.Step();
    }

    [Fact]
    public void EscapeOpensQuitToSystemWhoseYesQuits()
    {
        ScreensScene.Globals();
        // CheckQuitToSystem watches Escape and opens the quit-to-system screen.
        new GameObject("Check").AddComponent<CheckQuitToSystem>();
        Host.Step();
        Escape();
        // The screen opens one frame after the key-up, not on it.
        Assert.Equal("", ScreensScene.Shown());           // opens a frame after the key-up
        Host.Step();
        Assert.Equal("ScreenQuitToSystem", ScreensScene.Shown());
        Host.Step();
        Assert.Contains("Leave the game?", Host.GuiTexts);
        // Yes calls quit once, closes the screen and leaves the time scale at 1.
        Host.ClickGUIButton("Yes");
        Host.Step();
        Assert.Equal(1, Host.quitCount);
        Assert.Equal("", ScreensScene.Shown());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeGoesBackASceneButNotWhileAScreenIsUp()
    {
        Host.RegisterScene("2_SelectMenu", 2, () => new GameObject("SelectRoot"));
        ScreensScene.Globals();
        new GameObject("Back").AddComponent<DoBackButtonToScreen>().sceneToBack = "2_SelectMenu";
        Host.Step();
        // While a screen is shown, Escape does not go back, and the level stays 0.
        Globals.ShowScreen(tScreenType.ScreenAbout);
        Escape();
        Host.Step();
        Assert.Equal(0, Application.loadedLevel);

        // With no screen shown, Escape loads the scene named in sceneToBack.
        Globals.ShowScreen(tScreenType.ScreenNone);
        Escape();
        Host.Step();
        Assert.Equal("2_SelectMenu", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("SelectRoot"));
    }

    [Fact]
    public void RestartScreenFreezesTimeAndItsOkLoadsTheLevelAndCancelQuits()
    {
        Host.RegisterScene("4_2D Game", 4, () => new GameObject("BoardRoot"));
        ScreensScene.Globals();
        var load = Button<DoGuiLoadLevel>("Load", d => d.levelToLoad = "4_2D Game");
        var quit = Button<DoGuiDoQuitApp>("Quit", d => { });
        // The dialog sends OnClick to the load object on Ok and DoQuitApp to the quit object on
        // Cancel.
        var dialog = Button<DoGuiDialogOkCancel>("Dialog", d =>
        {
            d.targetOk = new[] { load }; d.messageOk = "OnClick";
            d.targetCancel = new[] { quit }; d.messageCancel = "DoQuitApp";
        });
        Host.Step();

        Globals.ShowScreen(tScreenType.ScreenGameRestart);
        Host.Step();
        Assert.Equal(0f, Time.timeScale);

        // Cancel makes one quit call. The test still goes on to Ok, which loads the board, closes
        // the screen and restores the time scale.
        dialog.SendMessage("OnClickCancel");
        Assert.Equal(1, Host.quitCount);

        dialog.SendMessage("OnClickOk");
        Host.Step();
        Assert.Equal("4_2D Game", Application.loadedLevelName);
        Assert.Equal("", ScreensScene.Shown());
        Assert.Equal(1f, Time.timeScale);
    }
}

/// <summary>J20: the statistics screen.</summary>
public class ScreensStatisticsTests
{
    public ScreensStatisticsTests() { Fresh.Start(); }

    /// <summary>
    /// Returns the extra-stats record of the board at this flat index in Globals.boardsInfo.
    /// </summary>
    static ClassBoardExtraStats Stats(int board) { return Globals.boardsInfo[board].boardExtraStats; }

    [Fact]
    public void StatisticsFillTheSelectedLevelsRowsAndAnotherLevelRefillsThem()
    {
        ScreensScene.Localization();
        ScreensScene.Globals(levels: 3, boards: 3);
        // Level 0: boards 0 and 1 unlocked, board 2 locked (left out). Level 1: its last board won.
        Globals.SetBoardUnlocked(0, 0, true);
        Globals.SetBoardUnlocked(0, 1, true);
        Globals.SetBoardUnlocked(1, 2, true);
        var s = Stats(0); s.hittedCommon = 1000; s.lowPotValue = 50; s.highPotValue = 300; s.timesWin = 2; s.timesPlayedTilEnd = 3; s.hittedTarget = 5;
        s = Stats(1); s.hittedCommon = 234; s.lowPotValue = 40; s.highPotValue = 900; s.timesWin = 0; s.timesPlayedTilEnd = 0; s.totalRoundsPlayed = 12;
        s = Stats(2); s.hittedCommon = 5000; s.lowPotValue = 1; s.timesWin = 0; s.timesPlayedTilEnd = 0;
        s = Stats(5); s.hittedCommon = 7; s.timesWin = 1; s.timesPlayedTilEnd = 4;

        ScreensScene.RegisterStatistics(3);
        Application.LoadLevel("9_Statistics");
        Host.Step(2);

        var radios = Object.FindObjectOfType(typeof(StatsFill)) as StatsFill;
        Assert.True(radios.radioButtons[0].active);          // the selected level
        Assert.True(radios.radioButtons[1].active);          // won
        Assert.False(radios.radioButtons[2].active);         // not won
        Assert.True(radios.radioButtons[0].GetComponent<UICheckbox>().isChecked);

        // Level 0 adds up only its unlocked boards 0 and 1: common hits 1000 + 234 = 1,234. Board
        // 2's 5000 is left out.
        Assert.Equal("Common pins hit = 1,234", ScreensScene.Row(1));
        // The lowest pot is min(50, 40) = 40, and the highest is max(300, 900) = 900.
        Assert.Equal("Lowest pot = 40", ScreensScene.Row(11));
        Assert.Equal("Highest pot = 900", ScreensScene.Row(10));
        Assert.Equal("Rounds played = 12", ScreensScene.Row(17));
        // Pins hit 1,239 is the 1,234 common hits plus board 0's 5 gold hits.
        Assert.Equal("Pins hit = 1,239", ScreensScene.Row(6));
        // The win ratio is 2 wins over 3 plays to the end, across both boards: 66.67.
        Assert.Equal("Win ratio (%) = 66.67", ScreensScene.Row(21));
        Assert.Equal(20, GameObject.Find("Data").transform.childCount);
        Assert.Equal("Chapter 1", GameObject.Find("txtChap").GetComponent<Attributes_Label>().text);

        // Selecting level 1 refills the rows from its won board: 7 common hits and 1/4 = 25.00 %.
        // The row count stays 20, so old rows are replaced rather than added to.
        ScreensScene.Click(radios.radioButtons[1]);
        Assert.False(radios.radioButtons[0].GetComponent<UICheckbox>().isChecked);
        Assert.Equal("Common pins hit = 7", ScreensScene.Row(1));
        Assert.Equal("Win ratio (%) = 25.00", ScreensScene.Row(21));
        Assert.Equal("Rounds played = 0", ScreensScene.Row(17));
        Assert.Equal(20, GameObject.Find("Data").transform.childCount);
        Assert.Equal("Chapter 2", GameObject.Find("txtChap").GetComponent<Attributes_Label>().text);
        Assert.Empty(Host.exceptions);
    }
}

/// <summary>J21: credits and pages.</summary>
public class ScreensCreditsPagesTests
{
    public ScreensCreditsPagesTests() { Fresh.Start(); }

    /// <summary>
    /// Creates n named objects, each at x = 50, so none starts at the x = 0 position.
    /// </summary>
    static GameObject[] Objects(string prefix, int n)
    {
        var list = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            list[i] = new GameObject(prefix + i);
            list[i].transform.position = new Vector3(50f, 0f, 0f);
        }
        return list;
    }

    static FinalCredits Credits(out GameObject touch)
    {
        FinalCredits credits = null;
        GameObject t = null;
        // Host.Build creates the credits and their frames together before the test steps them.
        Host.Build(() =>
        {
            t = new GameObject("TouchToContinue");
            credits = new GameObject("Credits").AddComponent<FinalCredits>();
            credits.credits = Objects("Credit", 4);
            credits.touchToContinue = t;
        });
        touch = t;
        return credits;
    }

    /// <summary>The index of the one frame at x = 0 (-1: none, -2: more than one).</summary>
    static int AtZero(GameObject[] frames)
    {
        int found = -1;
        for (int i = 0; i < frames.Length; i++)
            if (frames[i].transform.position.x == 0f) found = found == -1 ? i : -2;
        return found;
    }

    [Fact]
    public void CreditsCycleFromFrame1OnATimerAndAClickShowsTheNext()
    {
        var credits = Credits(out GameObject touch);
        var next = new GameObject("cmdNext").AddComponent<DoShowNextCredit>();
        next.finalCredits = credits;
        // Normal credits start at frame 1 with the touch prompt shown.
        Host.Step(2);
        Assert.Equal(1, AtZero(credits.credits));
        Assert.True(touch.active);
        // Frames advance every 3 s, and after frame 3 they wrap to 1, not 0.
        Host.RunFor(3f);
        Assert.Equal(2, AtZero(credits.credits));
        Host.RunFor(3f);
        Assert.Equal(3, AtZero(credits.credits));
        Host.RunFor(3f);
        Assert.Equal(1, AtZero(credits.credits));         // wraps to 1, not 0

        Host.RunFor(1f);
        // A click 1 s into the interval advances the frame and restarts the 3 s timer. At 2.5 s
        // later it is still frame 2; by 3.1 s it shows 3.
        ScreensScene.Click(next.gameObject);
        Assert.Equal(2, AtZero(credits.credits));
        Host.RunFor(2.5f);                                  // the click restarted the timer
        Assert.Equal(2, AtZero(credits.credits));
        Host.RunFor(0.6f);
        Assert.Equal(3, AtZero(credits.credits));
    }

    [Fact]
    public void EndCreditsPlayAllFromFrame0ThenLoopFrom1AndIgnoreClicksWhilePlaying()
    {
        // In end-credits mode, play begins at frame 0 with the touch prompt hidden, and a click
        // does not advance.
        Globals.SetEndCredits(true);
        var credits = Credits(out GameObject touch);
        Host.Step(2);
        Assert.Equal(0, AtZero(credits.credits));
        Assert.False(touch.active);
        credits.DoShowNextCredit();
        Host.RunFor(0.1f);
        Assert.Equal(0, AtZero(credits.credits));
        for (int i = 1; i < 4; i++)
        {
            Host.RunFor(3f);
            Assert.Equal(i, AtZero(credits.credits));
        }
        // After the full pass, the prompt shows, play loops from frame 1, and the end-credits flag
        // is cleared.
        Host.RunFor(3.1f);
        Assert.True(touch.active);
        Assert.Equal(1, AtZero(credits.credits));         // second pass starts at 1
        Assert.False(Globals.IsEndCredits());
    }

    static PageNavigation Pages(bool cycle, bool disable, out GameObject back, out GameObject next)
    {
        PageNavigation nav = null;
        GameObject b = null, n = null;
        Host.Build(() =>
        {
            b = new GameObject("cmdBack");
            n = new GameObject("cmdNext");
            nav = new GameObject("Pages").AddComponent<PageNavigation>();
            nav.pages = Objects("Page", 3);
            nav.cmdBack = b;
            nav.cmdNext = n;
            nav.cyclePages = cycle;
            nav.disableEnablePages = disable;
        });
        back = b;
        next = n;
        // Two steps let the navigator set up its first page and its buttons.
        Host.Step(2);
        return nav;
    }

    /// <summary>
    /// Returns the index of the single active page, −1 if none is active, or −2 if more than one
    /// is.
    /// </summary>
    static int Active(GameObject[] pages)
    {
        int found = -1;
        for (int i = 0; i < pages.Length; i++)
            if (pages[i].active) found = found == -1 ? i : -2;
        return found;
    }

    [Fact]
    public void PagesGoNextBackAndAutoAdvanceWithButtonsHiddenAtTheEnds()
    {
        var nav = Pages(false, true, out GameObject back, out GameObject next);
        Assert.Equal(0, Active(nav.pages));
        // On the first page, Back is hidden. On the last page, Next is hidden.
        Assert.False(back.active);
        Assert.True(next.active);

        nav.SendMessage("DoShowNextPage");
        Assert.Equal(1, Active(nav.pages));
        Assert.True(back.active);
        Assert.True(next.active);

        // About 3 s without input moves the navigator on one page.
        Host.RunFor(3.05f);                                 // auto-advance
        Assert.Equal(2, Active(nav.pages));
        Assert.False(next.active);
        Assert.True(back.active);

        nav.SendMessage("DoShowPrevPage");
        Assert.Equal(1, Active(nav.pages));
        Assert.True(next.active);
    }

    [Fact]
    public void APagePastEitherEndSticksWithoutCyclingAndWrapsWithCycling()
    {
        var nav = Pages(false, true, out _, out GameObject next);
        // Without cycling, Back on page 0 and Next on page 2 stay where they are.
        nav.SendMessage("DoShowPrevPage");
        Assert.Equal(0, Active(nav.pages));
        nav.ShowPage(2);
        nav.SendMessage("DoShowNextPage");
        Assert.Equal(2, Active(nav.pages));
        Assert.False(next.active);

        // Resets the state before building a second navigator. This one moves pages by position
        // rather than by activation.
        Fresh.Start();
        nav = Pages(true, false, out GameObject back, out next);   // cycling, pages parked at x = 200
        // With cycling, Back from page 0 wraps to 2, and the page left is moved to x = 200. Next
        // from 2 wraps to 0.
        nav.SendMessage("DoShowPrevPage");
        Assert.Equal(2, AtZero(nav.pages));
        Assert.Equal(200f, nav.pages[0].transform.position.x);
        nav.SendMessage("DoShowNextPage");
        Assert.Equal(0, AtZero(nav.pages));
        Assert.True(back.active && next.active);             // never hidden when cycling
    }
}

/// <summary>J22: language changes.</summary>
public class ScreensLanguageTests
{
    public ScreensLanguageTests() { Fresh.Start(); }

    [Fact]
    public void ChangeLanguageClickRelocalizesLabelsThenRepositionsTablesAndRealigns()
    {
        ScreensScene.Localization();
        ScreensScene.Globals();
        Attributes_Label quit = null, version = null;
        Transform row = null, target = null;
        AlignToGUIObject aligned = null, badge = null;
        GameObject button = null;
        Host.Build(() =>
        {
            quit = ScreensScene.Label("txtQuit", "Text_Quit");
            version = ScreensScene.Label("txtVersion", "Label_GameVersion");
            version.gameObject.AddComponent<GetGameVersion>();
            // RefreshSize is linked to the table whose child row should be repositioned after a
            // language change.
            var table = new GameObject("Table").AddComponent<UITable>();
            table.gameObject.AddComponent<RefreshSize>().uiTable = table;
            row = new GameObject("Row").transform;
            row.parent = table.transform;
            target = new GameObject("Target").transform;
            aligned = ScreensScene.Label("txtAligned", "Text_PowerUp").gameObject.AddComponent<AlignToGUIObject>();
            aligned.alignTo = target.gameObject;
            // The aligned label should land at the target plus this offset: (10, 20, 0) + (1, 0,
            // 0) = (11, 20, 0).
            aligned.offset = new Vector3(1f, 0f, 0f);
            badge = ScreensScene.Label("txtBadge", "Text_Quit").gameObject.AddComponent<AlignToGUIObject>();
            badge.gameObject.AddComponent<MeshRenderer>();
            badge.transform.localScale = new Vector3(2f, 2f, 2f);
            badge.alignTo = target.gameObject;
            // This label is scaled, has a renderer and aligns its left edge to the target.
            badge.alignMyBounds = tAlignType.Left;
            button = new GameObject("cmdPortuguese");
            button.AddComponent<ChangeLanguage>().language = "Portuguese";
        });
        Host.Step();
        Assert.Equal("Quit", quit.text);
        Assert.Equal("Version 1.0.248", version.text);

        // Moves the row away from x = 0 so the table's repositioning can be seen.
        row.localPosition = new Vector3(5f, 5f, 0f);
        target.position = new Vector3(10f, 20f, 0f);
        // Clicking the button switches to Portuguese and relocalizes the labels at once. The
        // aligned labels move in the same call.
        button.SendMessage("OnClick");
        Assert.Equal("Portuguese", Localization.instance.currentLanguage);
        Assert.Equal("Sair", quit.text);
        Assert.Equal("Versão 1.0.248", version.text);
        Assert.Equal("PODER EXTRA!", aligned.GetComponent<Attributes_Label>().text);
        Assert.Equal(new Vector3(11f, 20f, 0f), aligned.transform.position);   // OnLocalizeDone
        Assert.Equal(new Vector3(11f, 20f, 0f), badge.transform.position);     // its own left edge on the target
        // The table row keeps its position until the next frame, when its x returns to 0.
        Assert.Equal(new Vector3(5f, 5f, 0f), row.localPosition);
        Host.Step();
        Assert.Equal(0f, row.localPosition.x);                                  // a frame later
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SwitchLanguageCyclesThroughTheListAndWraps()
    {
        var loc = ScreensScene.Localization();
        var button = new GameObject("cmdSwitch");
        button.AddComponent<SwitchLanguage>();
        var label = ScreensScene.Label("txtQuit", "Text_Quit");
        Host.Step();
        // The localization holds English and Portuguese in that order. Each click moves to the
        // next language, wrapping from the last back to the first.
        Assert.Equal(new[] { "English", "Portuguese" }, System.Array.ConvertAll(loc.languages, l => l.name));
        ScreensScene.Click(button);
        Assert.Equal("Portuguese", loc.currentLanguage);
        Assert.Equal("Sair", label.text);
        ScreensScene.Click(button);
        Assert.Equal("English", loc.currentLanguage);
        Assert.Equal("Quit", label.text);
    }

    [Fact]
    public void AMissingKeyShowsTheKeyInEveryLanguage()
    {
        var loc = ScreensScene.Localization();
        var label = ScreensScene.Label("txtMissing", "Label_NotInTheFile");
        var forced = ScreensScene.Label("txtForced");
        Host.Step();
        // Forces a key that is not in the file, passing "7" as the second argument.
        forced.ForceLocalize("Label_AlsoMissing", "7");
        // A key with no entry is shown as the key itself, and it stays so after the language
        // changes.
        Assert.Equal("Label_NotInTheFile", label.text);
        Assert.Equal("Label_AlsoMissing", forced.text);
        loc.currentLanguage = "Portuguese";
        Assert.Equal("Label_NotInTheFile", label.text);
        Assert.Equal("Label_AlsoMissing", forced.text);
    }

    [Fact]
    public void FxManagersPowerUpTextFollowsTheLanguage()
    {
        var loc = ScreensScene.Localization();
        FxManager fx = null;
        Host.Build(() =>
        {
            var big = Host.NewTemplate("fxTextBig");
            big.AddComponent<Attributes_Label>();
            fx = new GameObject("FxManager").AddComponent<FxManager>();
            fx.fxTextBig = big;
            fx.gameCamera = new GameObject("GameCamera").AddComponent<Camera>();
            fx.hudCamera = new GameObject("HudCamera").AddComponent<Camera>();
        });
        var pinObject = new GameObject("Pin");
        // The pin's object is inactive, so only its fields are read when its data is passed to the
        // effects.
        pinObject.active = false;                        // a pin's data only, not a live pin
        var pin = pinObject.AddComponent<ObjPin>();
        pin.pinType = tPinType.Special;
        pin.colors = new[] { Color.white };
        Host.Step();
        loc.currentLanguage = "Portuguese";
        // A special pin's score effect spawns one big text under the effects object, in the
        // current language.
        fx.SendMessage("FxScorePin", pin);
        var shown = fx.GetComponentsInChildren<Attributes_Label>();
        Assert.Single(shown);
        Assert.Equal("PODER EXTRA!", shown[0].text);
    }
}
