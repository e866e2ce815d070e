using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Keeps the stack of screens, reads the input once a frame and hands it to the screen that has
/// the focus, then draws every screen that is not hidden, bottom first.
/// </summary>
public class ScreenManager
{
    #region Fields

    List<GameScreen> screens = new List<GameScreen>();
    List<GameScreen> screensToUpdate = new List<GameScreen>();

    InputState input = new InputState();

    #endregion

    #region Update and Draw

    public void Update(GameTime gameTime)
    {
        input.Update();

        // Copied, so screens may add or remove screens while they update.
        screensToUpdate.Clear();
        screensToUpdate.AddRange(screens);

        bool otherScreenHasFocus = false;
        bool coveredByOtherScreen = false;

        // From the top screen down.
        while (screensToUpdate.Count > 0)
        {
            GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
            screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

            screen.Update(gameTime, input, otherScreenHasFocus, coveredByOtherScreen);

            if (screen.ScreenState == ScreenState.TransitionOn ||
                screen.ScreenState == ScreenState.Active)
            {
                // The first screen that is on or coming on gets the input and takes the focus.
                if (!otherScreenHasFocus)
                {
                    screen.HandleInput(input);
                    otherScreenHasFocus = true;
                }

                if (!screen.IsPopup)
                    coveredByOtherScreen = true;
            }
        }
    }

    public void Draw(GameTime gameTime)
    {
        foreach (GameScreen screen in screens)
        {
            if (screen.ScreenState == ScreenState.Hidden)
                continue;

            screen.Draw(gameTime);
        }
    }

    #endregion

    #region Public Methods

    public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
    {
        screen.ControllingPlayer = controllingPlayer;
        screen.ScreenManager = this;
        screen.LoadContent();

        screens.Add(screen);
    }

    /// <summary>
    /// Drops the screen at once, also from the screens still waiting for this frame's update.
    /// </summary>
    public void RemoveScreen(GameScreen screen)
    {
        screen.UnloadContent();

        screens.Remove(screen);
        screensToUpdate.Remove(screen);
    }

    /// <summary>
    /// A copy of the stack, bottom first.
    /// </summary>
    public GameScreen[] GetScreens()
    {
        return screens.ToArray();
    }

    /// <summary>
    /// Draws the blank texture in black over the whole 1280x720 frame, at the given alpha (0-255).
    /// </summary>
    public void FadeBackBufferToBlack(int alpha)
    {
        SpriteBatch spriteBatch = AvDu.Inst.SpriteBatch;

        spriteBatch.Begin();
        spriteBatch.Draw(AvDu.Inst.texBlank, new Rectangle(0, 0, 1280, 720), Color.Black * (alpha / 255f));
        spriteBatch.End();
    }

    #endregion
}
