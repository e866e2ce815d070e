using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using KeyPad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

/// <summary>
/// One AvDu for the whole run, built and stepped frame by frame on a thread of its own (MonoGame's
/// graphics belong to the thread that made them), with the virtual pad plugged in first and the
/// saves kept in a temporary folder.
/// </summary>
public class GameFixture
{
    readonly BlockingCollection<Action> m_work = new BlockingCollection<Action>();

    public AvDu Game;
    public GameScreen[] FirstScreens;
    public string FirstSong;
    public string SaveFolder = Path.Combine(Path.GetTempPath(), "avdu-tests-" + Guid.NewGuid());
    public bool ExitAsked;

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
        new Thread(() => { foreach (Action work in m_work.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
        Do(() =>
        {
            VirtualPad.Attach();
            Game = new AvDu();
            // A quit is noted and refused, so that the run goes on.
            Game.Exiting += (sender, e) => { ExitAsked = true; e.Cancel = true; };
            Game.RunOneFrame();
            FirstScreens = Screens;
            FirstSong = MediaPlayer.Queue.ActiveSong.Name;
        });
    }

    /// <summary>
    /// Runs the work on the game's thread and waits for it.
    /// </summary>
    public void Do(Action work)
    {
        ExceptionDispatchInfo failure = null;
        using ManualResetEventSlim done = new ManualResetEventSlim();
        m_work.Add(() =>
        {
            try { work(); }
            catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
            done.Set();
        });
        done.Wait();
        failure?.Throw();
    }

    public GameScreen[] Screens => Game.ScreenManager.GetScreens();
    public GameScreen Top => Screens.Last();

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Game.RunOneFrame();
    }

    /// <summary>
    /// Sets a button of the virtual pad, seen by the next read of the pads.
    /// </summary>
    public static void Set(int button, bool down)
    {
        VirtualPad.SetButton(button, down);
        VirtualPad.Update();
    }

    public void Hold(int button, int frames)
    {
        Set(button, true);
        Frames(frames);
        Set(button, false);
        Frames(1);
    }

    public void Press(int button) => Hold(button, 1);

    /// <summary>
    /// Presses a choice in a scene and waits out the 40-frame fade.
    /// </summary>
    public void Choose(int button)
    {
        Press(button);
        Frames(42);
    }

    public static string ConsoleOf(Action work)
    {
        StringWriter console = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(console);
        try { work(); }
        finally { Console.SetOut(stdout); }
        return console.ToString();
    }

    /// <summary>
    /// Starts again from the intro screen, as AvDu.Initialize adds it, and goes through it and the
    /// adjust screen to the main menu.
    /// </summary>
    internal MainMenuScreen MainMenu()
    {
        Intro();
        Press(VirtualPad.Start);
        Frames(2);
        Press(VirtualPad.A);
        Frames(40);
        return Assert.IsType<MainMenuScreen>(Screens.Single());
    }

    internal IntroScreen Intro()
    {
        foreach (GameScreen screen in Screens)
            Game.ScreenManager.RemoveScreen(screen);
        IntroScreen intro = new IntroScreen();
        Game.ScreenManager.AddScreen(intro, PlayerIndex.One);
        return intro;
    }

    public void Select(MenuScreen menu, int entry)
    {
        while (menu.selectedEntry != entry)
            Press(VirtualPad.DPadDown);
        Press(VirtualPad.A);
    }

    public static int Scene(GamePlayScreen play) =>
        (int)typeof(GamePlayScreen).GetField("m_sitNum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(play);

    /// <summary>
    /// Presses A on the top scene, and waits out the fade, until the scene is reached.
    /// </summary>
    public void PlayTo(int scene)
    {
        GamePlayScreen play = Assert.IsType<GamePlayScreen>(Top);
        for (int i = 0; i < 200 && Scene(play) != scene; i++)
            Choose(VirtualPad.A);
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
