/*
 * Shows a splash image while a background thread runs GameLoader.LoadData, started in the
 * constructor. Each Update waits for Start or A from any pad, with B exiting the game. After that
 * press, it asks for a storage device and then opens a container, and each of these asynchronous
 * requests is polled frame by frame. Once a container is open, or storage has been marked
 * discarded, it loads SavedData and replaces itself with an AdjustScreen for the player who
 * pressed.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

/// <summary>
/// The intro screen shows the splash image, waits for a player to press
/// a button, then asks for a storage device and loads the saved data.
/// </summary>
class IntroScreen : GameScreen
{
    ContentManager contentIntro;
    ContentManager contentMenu;

    double m_introStartTick = double.MaxValue;

    /// <summary>
    /// The pending storage selector request, or null when none is in flight.
    /// </summary>
    IAsyncResult m_storageDeviceRequestResult;

    bool m_warningPassed;
    /// <summary>
    /// Total game time, in milliseconds, when the start press was accepted.
    /// </summary>
    double m_timeOfWarningPass;

    bool m_startWanted;

    public bool m_loadingComplete;

    GameLoader m_gameLoader;
    Thread m_gameLoaderThread;

    private IAsyncResult m_openContainerRequestResult;
    /// <summary>
    /// Set once BeginOpenContainer has been issued; while it is true, the branch that reads the
    /// selector result does not run again.
    /// </summary>
    private bool m_containerOpenStarted;

    #region Initialization

    public IntroScreen()
    {
        TransitionOnTime = TimeSpan.Zero;
        TransitionOffTime = TimeSpan.Zero;
        // The loader gets this screen and starts at once, so loading overlaps the splash.
        m_gameLoader = new GameLoader(this);
        Thread thread = new Thread(new ThreadStart(m_gameLoader.LoadData));
        thread.Start();

        AvDu.Inst.PlayMusic("mainmenu");

    }
    /// <summary>
    /// Loads graphics content for this screen, using local ContentManagers
    /// for the intro and menu images.
    /// </summary>
    public override void LoadContent()
    {
        // These managers are created only if they are null, so repeated LoadContent calls reuse
        // them.
        if (contentIntro == null)
            contentIntro = new ContentManager(AvDu.Inst.Services, "Content");

        if (contentMenu == null)
            contentMenu = new ContentManager(AvDu.Inst.Services, "Content");

        // These managers on AvDu are replaced each time this runs.
        AvDu.Inst.contentImageNow = new ContentManager(AvDu.Inst.Services, "Content");
        AvDu.Inst.contentImageOptionX = new ContentManager(AvDu.Inst.Services, "Content");
        AvDu.Inst.contentImageOptionY = new ContentManager(AvDu.Inst.Services, "Content");
        AvDu.Inst.contentImageOptionA = new ContentManager(AvDu.Inst.Services, "Content");
        AvDu.Inst.contentImageOptionB = new ContentManager(AvDu.Inst.Services, "Content");

        AvDu.Inst.texIntro = contentIntro.Load<Texture2D>("Images\\SPLASHSCREEN_PRESS_START");
        AvDu.Inst.texMenu = contentMenu.Load<Texture2D>("Images\\SPLASHSCREEN_sans_items");
        AvDu.Inst.texMenuFee1 = contentMenu.Load<Texture2D>("Images\\curseurFEE_1");
        AvDu.Inst.texMenuFee2 = contentMenu.Load<Texture2D>("Images\\curseurFEE_2");
        // Keeps the time spent loading textures from counting as elapsed game time on the next
        // frame.
        AvDu.Inst.ResetElapsedTime();
    }
    public override void UnloadContent()
    {
    }

    #endregion

    #region Update and Draw

    protected virtual void OnCancel(PlayerIndex playerIndex)
    {
        ExitScreen();
    }
    protected void OnCancel(object sender, PlayerIndexEventArgs e)
    {
        OnCancel(e.PlayerIndex);
    }


    /// <summary>
    /// Allows the screen the chance to respond to user input.
    /// </summary>
    /// 
    PlayerIndex controllingPlayer;
    public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);


        if (!m_warningPassed)
        {
            // With a null player, IsButtonPress delegates to IsNewButtonPress, so a fresh B press
            // on any pad exits.
            if (inputState.IsButtonPress(Buttons.B, null))
            {
                AvDu.Inst.Exit();
            }

            // These are per-player held-state checks, tried in order from player One to Four. The
            // || chain stops at the first match, which sets controllingPlayer. The field is
            // written every frame only until the press is accepted, after which it stays fixed.
            if (inputState.IsButtonPress(Buttons.Start, PlayerIndex.One, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.A, PlayerIndex.One, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.Start, PlayerIndex.Two, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.A, PlayerIndex.Two, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.Start, PlayerIndex.Three, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.A, PlayerIndex.Three, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.Start, PlayerIndex.Four, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.A, PlayerIndex.Four, out controllingPlayer))
            {
                m_timeOfWarningPass = gameTime.TotalGameTime.TotalMilliseconds;
                m_warningPassed = true;
            }
        }

        // The selector is requested only when none is pending, no device is chosen, storage was
        // not discarded and the Guide is hidden. If the call throws, the result stays null and the
        // request is retried on a later frame.
        if (m_warningPassed && m_storageDeviceRequestResult == null && AvDu.Inst.StorageDevice == null &&
            !AvDu.Inst.StorageDeviceDiscarded && !Guide.IsVisible)
            try
            {
                m_storageDeviceRequestResult = StorageDevice.BeginShowSelector(null, null);
            }
            catch
            {
                return;
            }

        // A completed selector yields a device. A connected device starts the container open; a
        // null or disconnected device, or any exception, marks storage discarded so the intro can
        // still finish.
        if (m_storageDeviceRequestResult != null && m_storageDeviceRequestResult.IsCompleted && !m_containerOpenStarted)
        {
            try
            {
                AvDu.Inst.StorageDevice = StorageDevice.EndShowSelector(m_storageDeviceRequestResult);

                if (AvDu.Inst.StorageDevice != null && AvDu.Inst.StorageDevice.IsConnected)
                {
                    m_openContainerRequestResult = AvDu.Inst.StorageDevice.BeginOpenContainer(AvDu.CONTAINER_NAME, null, null);
                    m_containerOpenStarted = true;
                }
                else
                {
                    AvDu.Inst.StorageDeviceDiscarded = true;
                }

            }
            catch
            {
                AvDu.Inst.StorageDeviceDiscarded = true;
            }

            // Cleared so the finished request is not ended twice. Because the device is now set or
            // storage is discarded, the condition above does not issue a new request.
            m_storageDeviceRequestResult = null;
        }
        // Any failure here, including a null container, also marks storage discarded.
        if (m_openContainerRequestResult != null && m_openContainerRequestResult.IsCompleted)
        {
            try
            {
                if (AvDu.Inst.StorageDevice != null && AvDu.Inst.StorageDevice.IsConnected)
                {
                    AvDu.Inst.StorageContainer = AvDu.Inst.StorageDevice.EndOpenContainer(m_openContainerRequestResult);
                    if (AvDu.Inst.StorageContainer == null)
                        AvDu.Inst.StorageDeviceDiscarded = true;
                }
                else
                {
                    AvDu.Inst.StorageDeviceDiscarded = true;
                }
            }
            catch
            {
                AvDu.Inst.StorageDeviceDiscarded = true;
            }

            m_openContainerRequestResult = null;
        }


        // This can run on the same frame the container finishes opening. The screen removes itself
        // right after adding AdjustScreen for the player who pressed.
        if (m_warningPassed && (AvDu.Inst.StorageContainer != null || AvDu.Inst.StorageDeviceDiscarded))
        {
            // Chargement des données 
            AvDu.Inst.savedData = new SavedData();
            AvDu.Inst.savedData.Load();

            this.ScreenManager.AddScreen(new AdjustScreen(controllingPlayer), controllingPlayer);
            this.ScreenManager.RemoveScreen(this);
        }
    }


    /// <summary>
    /// Draws the intro screen.
    /// </summary>
    public override void Draw(GameTime gameTime)
    {
        // Draws the splash scaled to AvDu's destination rectangle.
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);
        AvDu.Inst.SpriteBatch.Begin();
        AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texIntro, AvDu.Inst.getDestRect(), Color.White);
        AvDu.Inst.SpriteBatch.End();
        // On veut éviter une boucle à 60Hz qui ferait du spamming pendant une grosse pause. Pendant les écrans de chargement, il gèle tout l'ordi.
        Thread.Sleep(15);
    }

    #endregion
}
