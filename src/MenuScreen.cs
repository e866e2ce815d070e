using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Base class for screens that contain a menu of options. The user can
/// move up and down to select an entry, or cancel to back out of the screen.
/// </summary>
public abstract class MenuScreen : GameScreen
{
    /// <summary>
    /// Public so MainMenuScreen can reset it to 0 when it removes an entry, keeping it inside the
    /// list.
    /// </summary>
    public int selectedEntry = 0;
    string menuTitle;
    public IList<MenuEntry> MenuEntries
    {
        get { return menuEntries; }
    }
    List<MenuEntry> menuEntries = new List<MenuEntry>();
    public bool drawBlood = true;
    public Vector2 FirstItemPos = new Vector2(930, 150);
    public bool DoTransition = true;

    /// <summary>
    /// Constructor.
    /// </summary>
    public MenuScreen(string menuTitle)
    {
        this.menuTitle = menuTitle;

        TransitionOnTime = TimeSpan.FromSeconds(0.5);
        TransitionOffTime = TimeSpan.FromSeconds(0.5);
    }

    /// <summary>
    /// Responds to user input, changing the selected entry and accepting
    /// or cancelling the menu.
    /// </summary>
    public override void HandleInput(InputState input)
    {
        // Move to the previous menu entry?
        int oldSelected = selectedEntry;

        // Selection wraps around: up from the first entry goes to the last, and down from the last
        // goes back to 0.
        if (input.IsMenuUp(ControllingPlayer))
        {
            selectedEntry--;

            if (selectedEntry < 0)
            {
                selectedEntry = menuEntries.Count - 1;
            }
        }

        // Move to the next menu entry?
        if (input.IsMenuDown(ControllingPlayer))
        {
            selectedEntry++;

            if (selectedEntry >= menuEntries.Count)
                selectedEntry = 0;
        }

        // Accept the menu? We pass in our ControllingPlayer, which may
        // either be null (to accept input from any player) or a specific index.
        // If we pass a null controlling player, the InputState helper returns to
        // us which player actually provided the input. We pass that through to
        // OnSelectEntry, so it can tell which player triggered it.
        PlayerIndex playerIndex;

        if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
        {
            // A disabled entry can still be highlighted, but pressing select on it does nothing.
            if (MenuEntries[selectedEntry].enabled)
                OnSelectEntry(selectedEntry, playerIndex);
        }
        else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
        {
            OnCancel(playerIndex);
        }
    }

    /// <summary>
    /// Handler for when the user has chosen a menu entry.
    /// </summary>
    protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
    {
        // Acts on the current selectedEntry; the bound check skips the call when the index is past
        // the end of the list.
        if(selectedEntry < menuEntries.Count)
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);

    }


    /// <summary>
    /// Handler for when the user has cancelled the menu. 
    /// </summary>
    protected virtual void OnCancel(PlayerIndex playerIndex)
    {
        // Default cancel lets the screen transition off; MainMenuScreen overrides this with an
        // empty body so the root menu cannot be backed out of.
        ExitScreen();
    }
    
    
    /// <summary>
    /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
    /// </summary>
    protected void OnCancel(object sender, PlayerIndexEventArgs e)
    {
        OnCancel(e.PlayerIndex);
    }
        

    /// <summary>
    /// Updates the menu.
    /// </summary>
    public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        
        
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);

        // Update each nested MenuEntry object.
        for (int i = 0; i < menuEntries.Count; i++)
        {
            // Only the active screen shows a highlight, so no entry is highlighted while a popup
            // covers this menu.
            bool isSelected = IsActive && (i == selectedEntry);

            menuEntries[i].Update(this, isSelected, gameTime);
        }
    }

    /// <summary>
    /// Draws the menu.
    /// </summary>
    public override void Draw(GameTime gameTime)
    {
        // Make the menu slide into place during transitions, using a
        // power curve to make things look more interesting (this makes
        // the movement slow down as it nears the end).
        Vector2 position = FirstItemPos;
        // Squaring eases the slide, e.g. a position of 0.5 gives 0.25, which is 64 px right when
        // coming on and 256 px when going off.
        float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
        
        // With DoTransition off, entries stay fixed at FirstItemPos.
        if (DoTransition)
        {
            if (ScreenState == ScreenState.TransitionOn)
                position.X += transitionOffset * 256;
            else
                position.X += transitionOffset * 1024;
        }

        // Draw each menu entry in turn.
        AvDu.Inst.SpriteBatch.Begin();
        for (int i = 0; i < menuEntries.Count; i++)
        {
            
            MenuEntry menuEntry = menuEntries[i];

            bool isSelected = IsActive && (i == selectedEntry);

            

                menuEntry.Draw(this, position, isSelected, gameTime);

            // Entries stack by each entry's own height, e.g. main menu items sit 55 px apart from
            // Y 310.
            position.Y += menuEntry.GetHeight(this);

        }

        AvDu.Inst.SpriteBatch.End();
    }
}
