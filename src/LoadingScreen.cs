using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// The loading screen coordinates transitions between the menu system and the
/// game itself. Normally one screen will transition off at the same time as
/// the next screen is transitioning on, but for larger transitions that can
/// take a longer time to load their data, we want the menu system to be entirely
/// gone before we start loading the game. This is done as follows:
/// 
/// - Tell all the existing screens to transition off.
/// - Activate a loading screen, which will transition on at the same time.
/// - The loading screen watches the state of the previous screens.
/// - When it sees they have finished transitioning off, it activates the real
///   next screen, which may take a long time to load its data. The loading
///   screen will be the only thing displayed while this load is taking place.
/// </summary>
class LoadingScreen : GameScreen
{
    #region Fields

    bool loadingIsSlow;
    bool otherScreensAreGone;

    GameScreen[] screensToLoad;

    #endregion

    #region Initialization


    /// <summary>
    /// Constructor.
    /// </summary>
    private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                          GameScreen[] screensToLoad)
    {
        this.loadingIsSlow = loadingIsSlow;
        this.screensToLoad = screensToLoad;

        // Zero on-time makes the screen Active at once, so Draw can detect as soon as the old
        // screens finish leaving.
        TransitionOnTime = TimeSpan.Zero;
    }


    /// <summary>
    /// Activates the loading screen.
    /// </summary>
    public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                            PlayerIndex? controllingPlayer,
                            params GameScreen[] screensToLoad)
    {
        // Tell all the current screens to transition off.
        foreach (GameScreen screen in screenManager.GetScreens())
            screen.ExitScreen();

        // Create and activate the loading screen.
        LoadingScreen loadingScreen = new LoadingScreen(screenManager,
                                                        loadingIsSlow,
                                                        screensToLoad);

        // Exiting screens finish their own transition; Draw waits until this is the only screen
        // left.
        screenManager.AddScreen(loadingScreen, controllingPlayer);
    }


    #endregion

    #region Update and Draw


    /// <summary>
    /// Updates the loading screen.
    /// </summary>
    public override void Update(GameTime gameTime, InputState inputState,
                                bool otherScreenHasFocus,
                                bool coveredByOtherScreen)
    {
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);

        // If all the previous screens have finished transitioning
        // off, it is time to actually perform the load.
        if (otherScreensAreGone)
        {
            // Removed first, so after this frame only the loaded screens remain.
            ScreenManager.RemoveScreen(this);

            foreach (GameScreen screen in screensToLoad)
            {
                // Null entries are skipped, so callers may pass screens that are not always
                // needed.
                if (screen != null)
                {
                    ScreenManager.AddScreen(screen, ControllingPlayer);
                    // Each new screen gets one Update with this frame's time and input before its
                    // first Draw.
                    screen.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);
                }
            }

            // Once the load has finished, we use ResetElapsedTime to tell
            // the  game timing mechanism that we have just finished a very
            // long frame, and that it should not try to catch up.
            AvDu.Inst.ResetElapsedTime();
        }
    }


    /// <summary>
    /// Draws the loading screen.
    /// </summary>
    public override void Draw(GameTime gameTime)
    {
        // If we are the only active screen, that means all the previous screens
        // must have finished transitioning off. We check for this in the Draw
        // method, rather than in Update, because it isn't enough just for the
        // screens to be gone: in order for the transition to look good we must
        // have actually drawn a frame without them before we perform the load.
        if ((ScreenState == ScreenState.Active) &&
            (ScreenManager.GetScreens().Length == 1))
        {
            // Set only in Draw and acted on in the next Update, so at least one frame without the
            // old screens is drawn before loading starts.
            otherScreensAreGone = true;
        }
    }

    #endregion
}
