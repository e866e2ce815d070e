using System;
using Microsoft.Xna.Framework;

/// <summary>
/// Event arguments for events that include a PlayerIndex value, used by
/// MenuScreen.OnCancel.
/// </summary>
public class PlayerIndexEventArgs : EventArgs
{
    /// <summary>
    /// Set only in the constructor, so handlers always see the player who triggered the entry.
    /// </summary>
    PlayerIndex playerIndex;

    /// <summary>
    /// Constructor.
    /// </summary>
    public PlayerIndexEventArgs(PlayerIndex playerIndex)
    {
        this.playerIndex = playerIndex;
    }

    /// <summary>
    /// Gets the index of the player associated with this event.
    /// </summary>
    public PlayerIndex PlayerIndex
    {
        get { return playerIndex; }
    }
}
