/*
 * Screen that shows a full-screen adjustment image and lets the controlling player tune the shared
 * zoom value AvDu.Inst.currentZoom with left or right inputs, clamped between AvDu.MIN_ZOOM and
 * AvDu.MAX_ZOOM. Its only menu entry has no textures, and selecting it pushes MainMenuScreen and
 * exits this screen; cancel does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO.IsolatedStorage;

public class AdjustScreen : MenuScreen
{
	TexMan m_tex;

	public AdjustScreen(PlayerIndex controllingPlayer) : base("")
	{
		ControllingPlayer = controllingPlayer;

		// With null textures MenuEntry.Draw returns at once, so this entry draws nothing but can
		// still be selected to go back.
		MenuEntry eReturn = new MenuEntry(null, null);
		eReturn.Selected += retMenuEntrySelected;
		m_tex = new TexMan("ecranAjustement.png");
		MenuEntries.Add(eReturn);
	}

	public override void UnloadContent()
	{
		base.UnloadContent();
		m_tex.Unload();
	}

	public override void HandleInput(InputState input)
	{
		base.HandleInput(input);

		if ((input.IsButtonPress(Buttons.LeftShoulder, ControllingPlayer) || input.IsButtonPress(Buttons.LeftTrigger, ControllingPlayer) || input.IsButtonPress(Buttons.LeftThumbstickLeft, ControllingPlayer)) || input.IsButtonPress(Buttons.RightThumbstickLeft, ControllingPlayer) || input.IsButtonPress(Buttons.DPadLeft, ControllingPlayer))
		{
			// Each pass where a left input is reported lowers zoom by 0.005, e.g. from 1.0 to
			// 0.995, and the clamp stops it at the minimum.
			AvDu.Inst.currentZoom -= 0.005f;
			if (AvDu.Inst.currentZoom < AvDu.MIN_ZOOM)
			{
				AvDu.Inst.currentZoom = AvDu.MIN_ZOOM;
			}
		}
		if ((input.IsButtonPress(Buttons.RightShoulder, ControllingPlayer) || input.IsButtonPress(Buttons.RightTrigger, ControllingPlayer) || input.IsButtonPress(Buttons.LeftThumbstickRight, ControllingPlayer)) || input.IsButtonPress(Buttons.RightThumbstickRight, ControllingPlayer) || input.IsButtonPress(Buttons.DPadRight, ControllingPlayer))
		{
			AvDu.Inst.currentZoom += 0.005f;
			if (AvDu.Inst.currentZoom > AvDu.MAX_ZOOM)
			{
				AvDu.Inst.currentZoom = AvDu.MAX_ZOOM;
			}
		}
	}

	void retMenuEntrySelected(object sender, PlayerIndexEventArgs e)
	{
		// The main menu is rebuilt from the shared menu and intro textures and pushed before this
		// screen exits.
		ScreenManager.AddScreen(new MainMenuScreen(AvDu.Inst.texMenu, AvDu.Inst.texIntro), ControllingPlayer);
		ExitScreen();
	}

	/// <summary>
	/// Empty override: this screen is alone on the stack, so cancel must not take it off.
	/// </summary>
	protected override void OnCancel(PlayerIndex playerIndex)
	{
	}

	public override void Draw(GameTime gameTime)
	{
		AvDu.Inst.GraphicsDevice.Clear(Color.Black);
		AvDu.Inst.SpriteBatch.Begin();
		AvDu.Inst.SpriteBatch.Draw(m_tex.tex, AvDu.Inst.getDestRect(), Color.White);
		AvDu.Inst.SpriteBatch.End();
	}
}
