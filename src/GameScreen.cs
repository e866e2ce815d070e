using System;
using Microsoft.Xna.Framework;

/// <summary>
/// A screen is one layer of the ScreenManager's stack, with its own update and draw logic. Screens
/// transition on when they are added and off when they exit or are covered by another screen.
/// </summary>
public abstract class GameScreen
{
    #region Properties

    /// <summary>
    /// A popup leaves the screens below it uncovered, so they keep transitioning on and drawing.
    /// </summary>
    public bool IsPopup { get; protected set; }

    public TimeSpan TransitionOnTime { get; protected set; }
    public TimeSpan TransitionOffTime { get; protected set; }

    /// <summary>
    /// 0 when the screen is fully on, 1 when it is fully off.
    /// </summary>
    public float TransitionPosition { get; protected set; } = 1;

    /// <summary>
    /// 255 when the screen is fully on, 0 when it is fully off.
    /// </summary>
    public byte TransitionAlpha
    {
        get { return (byte)(255 - TransitionPosition * 255); }
    }

    public ScreenState ScreenState { get; protected set; } = ScreenState.TransitionOn;

    /// <summary>
    /// Set by ScreenManager.AddScreen; null accepts input from any player.
    /// </summary>
    public PlayerIndex? ControllingPlayer { get; set; }

    public ScreenManager ScreenManager { get; internal set; }

    /// <summary>
    /// True while the screen has the focus and is coming on or on.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return !otherScreenHasFocus &&
                   (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
        }
    }

    bool otherScreenHasFocus;
    bool isExiting;

    #endregion

    #region Initialization

    public virtual void LoadContent() { }

    public virtual void UnloadContent() { }

    #endregion

    #region Update and Draw

    /// <summary>
    /// Runs the transition every frame, whether or not the screen has the focus.
    /// </summary>
    public virtual void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        this.otherScreenHasFocus = otherScreenHasFocus;

        if (isExiting)
        {
            // The screen is removed once it has gone all the way off.
            ScreenState = ScreenState.TransitionOff;

            if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                ScreenManager.RemoveScreen(this);
        }
        else if (coveredByOtherScreen)
        {
            if (UpdateTransition(gameTime, TransitionOffTime, 1))
                ScreenState = ScreenState.TransitionOff;
            else
                ScreenState = ScreenState.Hidden;
        }
        else
        {
            if (UpdateTransition(gameTime, TransitionOnTime, -1))
                ScreenState = ScreenState.TransitionOn;
            else
                ScreenState = ScreenState.Active;
        }
    }

    /// <summary>
    /// Moves TransitionPosition towards 0 (direction -1) or 1 (direction 1); false once it is there.
    /// </summary>
    bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
    {
        float transitionDelta = 1;

        if (time != TimeSpan.Zero)
            transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

        TransitionPosition += transitionDelta * direction;

        if ((direction < 0 && TransitionPosition <= 0) || (direction > 0 && TransitionPosition >= 1))
        {
            TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Called only on the screen that has the focus.
    /// </summary>
    public virtual void HandleInput(InputState input) { }

    public virtual void Draw(GameTime gameTime) { }

    #endregion

    /// <summary>
    /// With no off time the screen goes at once; otherwise it is removed after transitioning off.
    /// </summary>
    public void ExitScreen()
    {
        if (TransitionOffTime == TimeSpan.Zero)
            ScreenManager.RemoveScreen(this);
        else
            isExiting = true;
    }
}
