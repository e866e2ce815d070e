/*
 * A popup that raises a system message box about missing purchase rights and closes itself once
 * the box is dismissed. HandleInput steps through flags on each call. While waiting to show, it
 * calls Guide.BeginShowMessageBox once the Guide is hidden. When that result completes with the
 * Guide hidden, it ends the box. On a later call with the Guide still hidden, it marks itself done
 * and calls ExitScreen. Draw paints the purchase image full-screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
/// <summary>
/// Popup screen telling the player that the controller has no rights to buy the game.
/// </summary>
class NoBuyRightsEcranAchatErrorMenuScreen : MenuScreen
{

    private const int REQ_HEIGHT = 310;
    Texture2D m_texMenu;
    /// <summary>
    /// Starts true so the first HandleInput call tries to open the message box.
    /// </summary>
    bool m_isWaitingForMsgBoxToShow = true;
    IAsyncResult m_msgBoxRes;
    IAsyncResult m_devSelRes;
    bool m_loadLevelSelectMenuAfter;
    bool m_isWaitingForMsgBoxToDisapear;
    bool m_isDone;
    PlayerIndex m_playerIndex;
    
    public NoBuyRightsEcranAchatErrorMenuScreen(Texture2D pTexMenu, PlayerIndex pPlayerIndex)
        : base("") 
    {
        m_texMenu = pTexMenu;
        m_playerIndex = pPlayerIndex;
        IsPopup = true;
        FirstItemPos = new Vector2(600, 370);
        // With transitions off, MenuScreen.Draw adds no slide offset, so the entry stays at
        // FirstItemPos.
        DoTransition = false;
        MenuEntry yes = new MenuEntry(m_texMenu, null);
        yes.m_height = 75;

        yes.Selected += new EventHandler<PlayerIndexEventArgs>(yesMenuEntrySelected);

        MenuEntries.Add(yes);
    }

    public override void HandleInput(InputState input)
    {
        
        base.HandleInput(input);
        
        if (m_isWaitingForMsgBoxToShow)
        {
            // The box is opened only while the Guide is hidden. If the call throws, the flag stays
            // set and the next call retries.
            if (!Guide.IsVisible)
            {
                try
                {
                    var options = new List<string>();
                    options.Add("Ok");

                    m_msgBoxRes = Guide.BeginShowMessageBox(
                        m_playerIndex,
                        "Buy Privileges Required",
                        "This controller is either not signed in to xbox live, or the account it is linked to does not have the rights necessary to purchase this game. After closing this message, please try again with a signed in controller that has purchase rights.",
                        options, 0, MessageBoxIcon.Alert, null, null);

                    // This flag is cleared only after BeginShowMessageBox returns, so m_msgBoxRes
                    // is set before the third branch can read it.
                    m_isWaitingForMsgBoxToShow = false;
                }
                catch { }
            }
        }
        else if (m_isWaitingForMsgBoxToDisapear && !Guide.IsVisible)
        {
            m_isWaitingForMsgBoxToDisapear = false;
            m_isDone = true;
        }
        else if (!m_isWaitingForMsgBoxToDisapear && m_msgBoxRes.IsCompleted && !Guide.IsVisible)
        {
            // The box is ended here, but the screen exits one call later, after the second branch
            // sees the Guide still hidden.
            Guide.EndShowMessageBox(m_msgBoxRes);
            m_isWaitingForMsgBoxToDisapear = true;
        }

        if (m_isDone)
        {
            this.ExitScreen();
        }
        
    }

    void yesMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
       
    }
   

    public override void Draw(GameTime gameTime)
    {
        
        ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 3 / 7);
        
        base.Draw(gameTime);
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);
        AvDu.Inst.SpriteBatch.Begin();
    
        AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texEcranAchat, AvDu.Inst.getDestRect(), Color.White);

        AvDu.Inst.SpriteBatch.End();

    }

}
