/*
 * Popup that shows a Guide message box about missing purchase rights and closes itself after the
 * player dismisses it. HandleInput runs a three-stage sequence on its flags: wait until the Guide
 * is hidden and begin the message box, wait for that result to complete and end it, then wait for
 * the Guide to hide again and exit. Selecting the single menu entry does nothing; the exit comes
 * from this sequence.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

class NoBuyRightsErrorMenuScreen : MenuScreen
{
    const int REQ_HEIGHT = 310;
    Texture2D m_texMenu;

    IAsyncResult m_msgBoxRes = null;
	IAsyncResult m_devSelRes = null;

    bool m_isWaitingForMsgBoxToShow = true;
    bool m_isWaitingForMsgBoxToDisapear = false;
    bool m_isDone = false;
    PlayerIndex m_playerIndex;

    bool m_loadLevelSelectMenuAfter = false;

	public NoBuyRightsErrorMenuScreen(Texture2D pTexMenu, PlayerIndex pPlayerIndex) : base("")
	{
		m_texMenu = pTexMenu;
		m_playerIndex = pPlayerIndex;

		IsPopup = true;
		FirstItemPos = new Vector2(600, 370);
		DoTransition = false;

		MenuEntry eChoice1 = new MenuEntry(m_texMenu, null);
		eChoice1.m_height = 75;
		eChoice1.Selected += yesMenuEntrySelected;
		MenuEntries.Add(eChoice1);
	}

	public override void HandleInput(InputState input)
	{
		base.HandleInput(input);

		if (m_isWaitingForMsgBoxToShow)
		{
			if (!Guide.IsVisible)
			{
				// If BeginShowMessageBox throws, m_isWaitingForMsgBoxToShow stays true and the
				// call is retried on the next input pass.
				try
				{
					List<string> Choix = new List<string>();
					Choix.Add("Ok");
					m_msgBoxRes = Guide.BeginShowMessageBox(m_playerIndex, "Buy priviledges required", "This controller is either not signed in to xbox live, or the account it is linked to does not have the rights necessary to purchase this game. After closing this message, please sign in to an account that has purchase rights and try again.", Choix, 0, MessageBoxIcon.Alert, null, null);
					m_isWaitingForMsgBoxToShow = false;
				}
				catch
				{
				}
			}
		}
		else if (m_isWaitingForMsgBoxToDisapear)
		{
			if (!Guide.IsVisible)
			{
				m_isWaitingForMsgBoxToDisapear = false;
				m_isDone = true;

			}
		}
		else
		{
			// m_msgBoxRes is set here, since this branch is reached only after a successful
			// BeginShowMessageBox cleared the first flag.
			if (m_msgBoxRes.IsCompleted && !Guide.IsVisible)
			{
				Guide.EndShowMessageBox(m_msgBoxRes);
				m_isWaitingForMsgBoxToDisapear = true;
			}
		}

		if (m_isDone)
		{
			ExitScreen();
		}
	}

    void yesMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
    }

	public override void Draw(GameTime gameTime)
	{
		// Darkens what lies beneath by three sevenths of the transition alpha.
		ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 3 / 7);

		// Draw the base menu items.
		base.Draw(gameTime);

		AvDu.Inst.GraphicsDevice.Clear(Color.Black);
		AvDu.Inst.SpriteBatch.Begin();
		AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texMenu, AvDu.Inst.getDestRect(), Color.White);
		AvDu.Inst.SpriteBatch.End();
	}
}
