/*
 * Exercises the menu scenes through the simulated host: the splash skip, the chapter tiles of the
 * main menu and board select, the per-board buttons, the option toggles and the music each scene
 * asks for. Most tests boot Globals with level descriptions from MenuScene.Level, build a scene's
 * objects inside Host.Build and step the host. They then drive clicks through MenuScene.Click or
 * SendMessage("OnClick"). Assertions read back texts, active flags, positions, the selected level
 * and board, PlayerPrefs keys, the loaded level name and the AudioSource that plays music.
 */
using UnityEngine;
using Xunit;

// J4 splash, J5 chapter menu, J6 board select, J17 options, J18 music and sounds.

public class MenuSplashTests
{
    /// <summary>
    /// Resets state before each test, so a level loaded or a setting saved here does not leak into
    /// the next test.
    /// </summary>
    public MenuSplashTests() { Fresh.Start(); }

    [Fact]
    public void SplashWaitsWhileTheAlternativeSplashShowsAndAKeySkipsIt()
    {
        // Registering the scene at index 2 lets the load below succeed and build Menu, whose
        // presence shows that the scene really switched.
        Host.RegisterScene("2_MainMenu", 2, () => new GameObject("Menu"));
        Host.Build(() =>
        {
            // With an alternative splash set on Globals, the logo is expected to wait for a key
            // instead of moving on by itself within two seconds.
            Globals.alternativeSplashScreen = new GameObject("AltSplash");
            var skip = new GameObject("Logo").AddComponent<SkipLogo>();
            skip.nextLevelToLoad = "2_MainMenu";
        });
        Host.RunFor(2f);
        Assert.Equal("", Application.loadedLevelName);   // timeShowingLogo is 3 s
        // The key press alone is not enough: one step lets SkipLogo see it and load the next
        // level, which also removes Logo.
        Host.KeyDown(KeyCode.Space);
        Host.Step();
        Assert.Equal("2_MainMenu", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("Logo"));
        Assert.Empty(Host.exceptions);
    }
}

public class MenuChapterTests
{
    public MenuChapterTests() { Fresh.Start(); }

    /// <summary>
    /// Boots Globals with the given levels, then builds the main menu and returns its tiles in
    /// creation order.
    /// </summary>
    static FrameLevel[] Chapters(params ClassLevelsInfo[] levels)
    {
        MenuScene.Boot(levels);
        return Menu();
    }

    /// <summary>"2_MainMenu": SetupSelectMenu building tiles under a FrameScroll at (1, 2).</summary>
    static FrameLevel[] Menu()
    {
        // menu is captured from the build lambda so that its scroll can be read after the step.
        SetupSelectMenu menu = null;
        Host.Build(() =>
        {
            MenuScene.MainCamera();
            menu = new GameObject("Menu").AddComponent<SetupSelectMenu>();
            menu.framePrefab = MenuScene.TilePrefab();
            menu.frameScroll = new GameObject("FrameScroll");
            menu.frameScroll.transform.position = new Vector3(1, 2, 0);
            menu.frameHeightOffset = 1;
        });
        // One step runs SetupSelectMenu so that the tiles exist under the scroll.
        Host.Step();
        // Passing true also returns tiles on inactive objects, so locked or hidden chapters are
        // still counted.
        return menu.frameScroll.GetComponentsInChildren<FrameLevel>(true);
    }

    [Fact]
    public void ChapterTilesShowTextsLocksAndStatsAndAClickOpensTheBoardSelect()
    {
        var tiles = Chapters(MenuScene.Level(3, 2), MenuScene.Level(3, 0, unlocked: false),
            MenuScene.Level(2, 2, bonus: true), MenuScene.Level(3, 3), MenuScene.Level(3, 1));
        // The win counter is changed after the tiles were built, so SyncComponents makes tile 0
        // read it again.
        Globals.GetBoardExtraStats(0, 2).timesWin = 1;   // chapter 1's last board won
        tiles[0].SyncComponents();

        Assert.Equal(5, tiles.Length);
        Assert.Equal(new Vector3(1, 1, 0), tiles[0].transform.position);        // 4 rows, one level over: -1
        // Tiles in one column are 7 apart: 1 minus 7 gives -6.
        Assert.Equal(new Vector3(1, -6, 0), tiles[1].transform.position);
        Assert.Equal(new Vector3(24.8f, 1, 0), tiles[4].transform.position);    // next column
        Assert.Equal("Chapter 1", tiles[0].objTextLevel.text);
        Assert.Equal("2/3", tiles[0].objTextBoard.text);
        Assert.False(tiles[0].objLock.active);
        Assert.True(tiles[0].objCmdStats.active);
        Assert.Equal(new Color(0.5f, 1f, 0.2f, 2f), tiles[0].objStatsRibbon.renderer.material.color);
        Assert.Equal("-/3", tiles[1].objTextBoard.text);
        Assert.True(tiles[1].objLock.active);
        // A locked chapter's Button3D is disabled, so clicks cannot open it, and its stats command
        // is hidden.
        Assert.False(tiles[1].GetComponent<Button3D>().enabled);
        Assert.False(tiles[1].objCmdStats.active);
        Assert.Equal("Bonus", tiles[2].objTextLevel.text);
        Assert.Equal("2/2", tiles[2].objTextBoard.text);
        // Tile 3 checks SetLocked on a chapter with a won board: its stats stay visible while the
        // lock shows, and the count falls back to -/3.
        tiles[3].iconMaterial = new Material[0];                   // a won chapter whose tile has no icons
        Globals.GetBoardExtraStats(3, 2).timesWin = 1;
        tiles[3].SetLocked(true);
        Assert.True(tiles[3].objCmdStats.active);
        Assert.Equal("-/3", tiles[3].objTextBoard.text);
        Assert.True(tiles[3].objLock.active);

        // Clicking chapter 1 loads the board select with level 0 and board 1 selected.
        MenuScene.Click(tiles[0].gameObject);
        Assert.Equal("3_BoardSelect", Application.loadedLevelName);
        Assert.Equal(0, Globals.GetSelectedLevel());
        Assert.Equal(1, Globals.GetSelectedBoard());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheBoardSelectsChapterFramesShowEachLevel()
    {
        MenuScene.Boot(MenuScene.Level(3, 2), MenuScene.Level(3, 0, unlocked: false));
        GameObject scroll = null;
        Host.Build(() =>
        {
            var setup = new GameObject("Chapters").AddComponent<SetupBoardSelect>();
            setup.frameBoardSelect = MenuScene.TilePrefab();
            // The scroll is a child named FrameScroll under the setup object, and the tiles are
            // read from it after two steps.
            scroll = MenuScene.Child(setup.gameObject, "FrameScroll");
        });
        Host.Step(2);
        var tiles = scroll.GetComponentsInChildren<FrameLevel>(true);
        // The second tile sits 7 below, the same row pitch as in the main menu.
        Assert.Equal(new Vector3(0, -7, 0), tiles[1].transform.position);
        Assert.Equal("2/3", tiles[0].objTextBoard.text);
        Assert.Equal("Chapter 2", tiles[1].objTextLevel.text);
        Assert.Equal("-/3", tiles[1].objTextBoard.text);
        Assert.True(tiles[1].objLock.active);
    }

    [Fact]
    public void ComingSoonOverridesLocked()
    {
        var tiles = Chapters(MenuScene.Level(3, 1), MenuScene.Level(3, 0, unlocked: false, comingSoon: true));
        FrameLevel soon = tiles[1];
        // A coming-soon chapter shows ?/? instead of a board count and hides its lock, even though
        // it is also marked locked.
        Assert.Equal("?/?", soon.objTextBoard.text);
        Assert.False(soon.objLock.active);
        Assert.True(soon.objComingSoon.active);
        Assert.False(soon.GetComponent<Button3D>().enabled);
        // Its button is disabled, so the click loads nothing and the level name stays empty.
        MenuScene.Click(soon.gameObject);
        Assert.Equal("", Application.loadedLevelName);
    }

    [Fact]
    public void ChapterCommandsSelectTheLevelAndBoardAndLoadTheirScene()
    {
        var tiles = Chapters(MenuScene.Level(3, 3), MenuScene.Level(3, 2));
        // The level comes from the frame: tile 1 selects level 1 and board 1 and then loads the
        // game scene.
        var play = new GameObject("Play").AddComponent<DoSelectLevelAndLoad>();
        play.frameLevel = tiles[1];
        play.SendMessage("OnClick");
        Assert.Equal("4_2D Game", Application.loadedLevelName);
        Assert.Equal((1, 1), (Globals.GetSelectedLevel(), Globals.GetSelectedBoard()));

        // A fresh menu is built after the load, and its stats command selects board 0 of the same
        // level before it loads the statistics scene.
        tiles = Menu();
        tiles[1].SendMessage("DoShowStats");
        Assert.Equal("9_Statistics", Application.loadedLevelName);
        Assert.Equal((1, 0), (Globals.GetSelectedLevel(), Globals.GetSelectedBoard()));

        Globals.SetSelectedBoard(2);
        // Level 7 with two levels ends at index 1, and the board set to 2 just before is reset to
        // 0.
        var stats = new GameObject("Stats").AddComponent<StatsDoSelectLevelAndLoad>();
        stats.level = 7;   // past the last level: clamped
        stats.SendMessage("OnClick");
        Assert.Equal("9_Statistics", Application.loadedLevelName);
        Assert.Equal((1, 0), (Globals.GetSelectedLevel(), Globals.GetSelectedBoard()));
    }
}

public class MenuBoardSelectTests
{
    public MenuBoardSelectTests() { Fresh.Start(); }

    [Fact]
    public void BoardButtonsShowRecordsScrollToTheFirstUnplayedBoardAndAClickLoadsIt()
    {
        // Level(5, 4) gives five boards, and the asserts below expect only board 4 to be locked.
        var globals = MenuScene.Boot(MenuScene.Level(5, 4));
        // Board 0 gets a score, a 3 to 5 round range and 100%. Board 1 gets only a score and the
        // tutorial flag, board 2 a score and 40%, and boards 3 and 4 have no records.
        Globals.SetBoardHighScore(0, 0, 12345); Globals.SetBoardLowBallsUsed(0, 0, 3); Globals.SetBoardHighBallsUsed(0, 0, 5);
        Globals.SetBoardHighPercent(0, 0, 100);
        Globals.SetBoardHighScore(0, 1, 500); Globals.SetBoardTutorial(0, 1, true);
        Globals.SetBoardHighScore(0, 2, 800); Globals.SetBoardHighPercent(0, 2, 40);
        Globals.SetSelectedBoard(2);
        FrameLevelInfo info = null;
        // The callback adds a footer that follows the selected board: index 2 shows as 3 of 5.
        var frame = MenuScene.BoardSelect(f =>
        {
            info = new GameObject("Footer").AddComponent<FrameLevelInfo>();
            info.syncWithSelectedBoard = true; info.maxBoards = 5;
            info.objTextLevel = MenuScene.Label(info.gameObject, "Level"); info.objTextBoard = MenuScene.Label(info.gameObject, "Board");
        });
        Assert.Equal("- Chapter 1 -", info.objTextLevel.text);
        Assert.Equal("3/5", info.objTextBoard.text);   // follows the selected board

        Assert.Equal(5, frame.GetComponentsInChildren<ButtonBoard>(true).Length);
        ButtonBoard b0 = MenuScene.Button(frame, 0), b1 = MenuScene.Button(frame, 1), b2 = MenuScene.Button(frame, 2),
            b3 = MenuScene.Button(frame, 3), b4 = MenuScene.Button(frame, 4);
        Assert.Equal("01", b0.objTextNumBoard.text);
        // The score is grouped with a comma, and a 100% board shows its max-percent object instead
        // of the number.
        Assert.Equal("Best: 12,345", b0.objTextScore.text);
        Assert.Equal("Rounds: 3 to 5", b0.objTextRounds.text);
        Assert.True(b0.objMaxPercent.active);
        Assert.False(b0.objTextPercent.gameObject.active);
        // A tutorial board shows a fixed text in place of its score and hides its rounds.
        Assert.Equal("Learn to play", b1.objTextScore.text);
        Assert.False(b1.objTextRounds.gameObject.active);
        Assert.Equal("40%", b2.objTextPercent.text);
        // A board with no records shows dashes for both round limits.
        Assert.Equal("Rounds: -- to --", b3.objTextRounds.text);
        Assert.False(b3.objLock.active);
        Assert.True(b4.objLock.active);
        Assert.False(b4.objCmdSelect.GetComponent<Button3D>().enabled);
        Assert.Equal(new Vector3(6, -5.25f, 0), b2.transform.localPosition);
        Assert.Equal(new Vector3(-6, -10.5f, 0), b3.transform.localPosition);
        Assert.Equal(15.9f, frame.objScrollSize.transform.localScale.y, 4);
        Assert.Equal(-5.15f, frame.objCameraScroll.transform.localPosition.y, 4);   // row of board 3

        // Clicking board 3's command is expected to select it, load the game and play Sound0 on
        // the globals' sound source.
        MenuScene.Click(b3.objCmdSelect);
        Assert.Equal("4_2D Game", Application.loadedLevelName);
        Assert.Equal(3, Globals.GetSelectedBoard());
        Assert.True(MenuScene.Sound(globals).isPlaying);                // the button's sound
        Assert.Equal("Sound0", MenuScene.Sound(globals).clip.name);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABonusLevelUsesTheBonusGrid()
    {
        MenuScene.Boot(MenuScene.Level(1, 1), MenuScene.Level(3, 3, bonus: true));
        Globals.SetSelectedLevel(1);
        // The callback sets a one-column, two-row bonus grid and an offset for the first button.
        var frame = MenuScene.BoardSelect(f => { f.colsBonus = 1; f.rowsBonus = 2; f.offset = new Vector3(1, 2, 0); });

        Assert.Equal(2, frame.GetComponentsInChildren<ButtonBoard>(true).Length);   // 1 x 2 of 3 boards
        Assert.Equal(new Vector3(1, 2, 0), MenuScene.Button(frame, 0).transform.localPosition);
        // The second button sits 5.3 below the offset's y of 2, and the two rows give a scroll
        // height of 10.6, twice 5.3.
        Assert.Equal(-3.3f, MenuScene.Button(frame, 1).transform.localPosition.y, 4);
        Assert.Equal(10.6f, frame.objScrollSize.transform.localScale.y, 4);
    }

    [Fact]
    public void ALockedBoardsClickSelectsAndLoadsNothing()
    {
        var globals = MenuScene.Boot(MenuScene.Level(3, 1));
        var frame = MenuScene.BoardSelect();
        // Board 2 is locked here, so the click leaves the level name empty, keeps board 0 selected
        // and plays no sound.
        MenuScene.Click(MenuScene.Button(frame, 2).objCmdSelect);
        Assert.Equal("", Application.loadedLevelName);
        Assert.Equal(0, Globals.GetSelectedBoard());
        Assert.False(MenuScene.Sound(globals).isPlaying);
        MenuScene.Button(frame, 2).objCmdSelect.SendMessage("OnClick");   // a click that reaches the command itself
        // The selection also stays at 0 after that direct message.
        Assert.Equal(0, Globals.GetSelectedBoard());
        Globals.SetSelectedBoard(2);                                        // a locked board selected before
        // Clicking an open board loads the game even when the previous selection was a locked
        // board.
        MenuScene.Click(MenuScene.Button(frame, 0).objCmdSelect);
        Assert.Equal("4_2D Game", Application.loadedLevelName);
    }
}

public class MenuOptionsTests
{
    public MenuOptionsTests() { Fresh.Start(); }

    /// <summary>A toggle script T with one object in its on set and one in its off set.</summary>
    static T Toggle<T>(out GameObject on, out GameObject off) where T : MonoBehaviour
    {
        // The object is named after T, and children named On and Off are created under it.
        var t = new GameObject(typeof(T).Name).AddComponent<T>();
        on = MenuScene.Child(t.gameObject, "On"); off = MenuScene.Child(t.gameObject, "Off");
        // Reflection needs T to expose public fields named objToggleOn and objToggleOff that hold
        // GameObject arrays. If it does not, GetField returns null and the SetValue call throws.
        typeof(T).GetField("objToggleOn").SetValue(t, new[] { on });
        typeof(T).GetField("objToggleOff").SetValue(t, new[] { off });
        return t;
    }

    [Fact]
    public void EachOptionClickFlipsSavesAndShowsItsSetting()
    {
        var globals = MenuScene.Boot(MenuScene.Level(1, 1));
        // 0.5 is the volume that turning sound back on must restore.
        Globals.SetSoundVolume(0.5f);
        DoSoundOnOff_NGUI sound = null; DoMusicOnOff_NGUI music = null; DoToggleZoom zoom = null; DoToggleIncrementalMove move = null;
        DoSoundOnOff icon = null;
        GameObject sOn = null, sOff = null, mOn, mOff, zOn = null, zOff = null, iOn, iOff;
        var matOn = new Material { name = "On" }; var matOff = new Material { name = "Off" };
        Host.Build(() =>
        {
            // The main menu music request is made in the build, so the player is already playing
            // before any toggle is clicked.
            new GameObject("Music").AddComponent<DoPlayMusic>().music = tMusicType.MainMenu;
            sound = Toggle<DoSoundOnOff_NGUI>(out sOn, out sOff);
            music = Toggle<DoMusicOnOff_NGUI>(out mOn, out mOff);
            zoom = Toggle<DoToggleZoom>(out zOn, out zOff);
            move = Toggle<DoToggleIncrementalMove>(out iOn, out iOff);
            icon = new GameObject("Icon").AddComponent<DoSoundOnOff>();
            icon.objToggleSound = MenuScene.Child(icon.gameObject, "Speaker");
            icon.objToggleSound.AddComponent<MeshRenderer>();
            icon.materialOn = matOn; icon.materialOff = matOff;
        });
        Host.Step(2);
        AudioSource player = MenuScene.Music(globals);
        Assert.True(player.isPlaying);

        // Turning sound off stores 0 under SoundEnabled, mutes the listener, stops the music and
        // shows the off set.
        sound.SendMessage("OnClick");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(player.isPlaying);
        Assert.True(sOff.active); Assert.False(sOn.active);
        sound.SendMessage("OnClick");
        Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabled"));
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.True(player.isPlaying);
        Assert.True(sOn.active); Assert.False(sOff.active);

        // The icon toggle flips the same sound setting as the NGUI toggle and swaps the speaker's
        // shared material between the two given materials.
        icon.SendMessage("OnClick");
        Assert.Equal("Off", icon.objToggleSound.renderer.sharedMaterial.name);
        Assert.False(Globals.IsSoundEnabled());
        Assert.False(player.isPlaying);
        icon.SendMessage("OnClick");
        Assert.Equal("On", icon.objToggleSound.renderer.sharedMaterial.name);

        // Music off stores 0 under MusicEnabled and stops the player. Zoom and incremental move
        // each store 0 under their own key and update Globals.
        music.SendMessage("OnClick");
        Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled"));
        Assert.False(player.isPlaying);
        zoom.SendMessage("OnClick");
        Assert.Equal(0, PlayerPrefs.GetInt("ZoomEnabled"));
        Assert.False(Globals.IsZoomEnabled());
        Assert.True(zOff.active); Assert.False(zOn.active);
        move.SendMessage("OnClick");
        Assert.Equal(0, PlayerPrefs.GetInt("IncrementalMoveEnabled"));
        Assert.False(Globals.IsIncrementalMoveEnabled());
        Assert.Empty(Host.exceptions);
    }
}

public class MenuMusicTests
{
    public MenuMusicTests() { Fresh.Start(); }

    [Fact]
    public void EachSceneAsksForItsTrackWhichPlaysLoopedAndIsNotRestarted()
    {
        var globals = MenuScene.Boot(MenuScene.Level(6, 6));
        AudioSource player = MenuScene.Music(globals);
        // Each scene is registered with a builder that creates the object asking for that scene's
        // track.
        Host.RegisterScene("2_MainMenu", 2, () => new GameObject("Music").AddComponent<DoPlayMusic>().music = tMusicType.MainMenu);
        Host.RegisterScene("5_Help", 5, () =>
        {
            var pages = new GameObject("Pages").AddComponent<PageNavigation>();
            pages.pages = new[] { new GameObject("P0"), new GameObject("P1") };
            pages.musicToPlay = tMusicType.MainMenu;
        });
        Host.RegisterScene("8_Credits", 8, () => new GameObject("Credits").AddComponent<FinalCredits>().credits = new[] { new GameObject("C0"), new GameObject("C1") });
        Host.RegisterScene("4_2D Game", 4, () => new GameObject("Music").AddComponent<DoPlayInGameMusic>());

        Application.LoadLevel("2_MainMenu");
        Host.RunFor(1f);
        // After one second of the main menu, the player holds Music0 and loops it.
        Assert.Equal("Music0", player.clip.name);
        Assert.True(player.isPlaying && player.loop);
        // Help asks for the same MainMenu track, so the clip is kept and its time runs on past 0.9
        // s instead of restarting.
        Application.LoadLevel("5_Help");
        Host.Step();
        Assert.Equal("Music0", player.clip.name);
        Assert.True(player.time > 0.9f);   // the same track goes on

        // With the end credits flag set, the credits scene asks for the game over track, which
        // starts from the beginning.
        Globals.SetEndCredits(true);
        Application.LoadLevel("8_Credits");
        Host.Step();
        Assert.Equal("Music2", player.clip.name);   // GameOver
        Assert.True(player.time < 0.1f);

        Globals.SetSelectedBoard(5);   // 6 clips: 3 board tracks from InGame01; 5 % 3 = 2
        // The in-game music picks its clip from the selected board.
        Application.LoadLevel("4_2D Game");
        Host.Step();
        Assert.Equal("Music5", player.clip.name);
        Assert.True(player.isPlaying && player.loop);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MusicAskedForWhileMutedPlaysWhenUnmuted()
    {
        var globals = MenuScene.Boot(MenuScene.Level(1, 1));
        AudioSource player = MenuScene.Music(globals);
        DoMusicOnOff_NGUI toggle = null;
        Host.Build(() =>
        {
            toggle = new GameObject("MusicToggle").AddComponent<DoMusicOnOff_NGUI>();
            toggle.objToggleOn = new GameObject[0]; toggle.objToggleOff = new GameObject[0];
        });
        // Music is switched off before the track is requested, so the request plays nothing.
        toggle.SendMessage("OnClick");   // music off
        Host.Build(() => new GameObject("Music").AddComponent<DoPlayMusic>().music = tMusicType.Credits);
        Host.Step();
        Assert.False(player.isPlaying);

        // Turning music back on plays the requested Credits track, Music1, and stores 1 under
        // MusicEnabled.
        toggle.SendMessage("OnClick");   // music on
        Assert.True(player.isPlaying);
        Assert.Equal("Music1", player.clip.name);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicEnabled"));
    }
}
