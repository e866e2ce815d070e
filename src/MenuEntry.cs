#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

/// <summary>
/// MenuEntry is an event which can be selected in a MenuScreen. (Options,
/// Start Game, etc.)
/// </summary>
public class MenuEntry
{
	#region Properties

	/// <summary>
	/// Moves toward 1 while selected and toward 0 otherwise, at 4 units per second, so a full
	/// change takes a quarter second.
	/// </summary>
	private float selectionFade;     // Entry selection fade parameter
	private int currentFrame;

	//Sert à gérer les menus "texturés"
	private Texture2D texEnabled;
	private Texture2D texDisabled;
	public bool enabled = true;
	/// <summary>
	/// Vertical space this entry takes, returned by GetHeight; callers may set it per entry.
	/// </summary>
	public int m_height = 105;

	#endregion

	#region Events


	/// <summary>
	/// Event raised when the menu entry is selected.
	/// </summary>
	public event EventHandler<PlayerIndexEventArgs> Selected;


	/// <summary>
	/// Method for raising the Selected event.
	/// </summary>
	protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
	{
		if (Selected != null)
			Selected(this, new PlayerIndexEventArgs(playerIndex));
	}


	#endregion

	#region Initialization

	/// <summary>
	/// Constructs a new menu entry with the specified generics
	/// </summary>
	public MenuEntry(Texture2D pTexEnabled, Texture2D pTexDisabled)
	{
		texEnabled = pTexEnabled;
		texDisabled = pTexDisabled;
	}

	#endregion

	#region Update and Draw


	/// <summary>
	/// Updates the menu entry.
	/// </summary>
	public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
	{
		// Counts Update calls, not time; it drives the two-image leaf animation in Draw.
		currentFrame++;

		// there is no such thing as a boolean fade, because it doesn't
		// make any sense to be in an in-between state. but we pretend
		// it's a fade anyway to make things look a little fancier.
		float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

		if (isSelected)
			selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
		else
			selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
	}


	/// <summary>
	/// Draws the menu entry. This can be overridden to customize the appearance.
	/// </summary>
	public virtual void Draw(MenuScreen screen, Vector2 position,
							 bool isSelected, GameTime gameTime)
	{
		// With no enabled texture nothing is drawn, not even the selection leaves.
		if (texEnabled == null)
			return;

		// Draw the menu entry, and scale it according to the selection fade.
		if (isSelected)
		{
			//Affichage de la feuille de fougère animée
			Texture2D texToDisplay = AvDu.Inst.texMenuFee1;
			// Switches image every 5 updates: updates 0-4 use the second image, 5-9 the first, and
			// so on.
			if (currentFrame / 5 % 2 == 0)
			{
				texToDisplay = AvDu.Inst.texMenuFee2;
			}
			Rectangle sourceRectLeft = new Rectangle(0, 0, texToDisplay.Width / 2, texToDisplay.Height);
			// Width minus half the width keeps the odd column when the width is odd, so both
			// halves together cover the whole image.
			Rectangle sourceRectRight = new Rectangle(texToDisplay.Width / 2, 0, texToDisplay.Width - texToDisplay.Width / 2, texToDisplay.Height);

			// The left half is pinned 60 pixels in from its left edge and the right half 60 pixels
			// in from its right edge, so the two halves frame the entry on either side.
			Vector2 originRectLeft = new Vector2(60, texToDisplay.Height / 2);
			Vector2 originRectRight = new Vector2(texToDisplay.Width / 2 - 60, texToDisplay.Height / 2);

			Vector2 positionFeuilleLeft = new Vector2(position.X - texEnabled.Width / 2, position.Y);
			Vector2 positionFeuilleRight = new Vector2(position.X + texEnabled.Width / 2, position.Y);

			AvDu.Inst.SpriteBatch.Draw(texToDisplay, positionFeuilleLeft, sourceRectLeft, Color.White, 0f, originRectLeft, new Vector2(1, 1), SpriteEffects.None, 1);
			AvDu.Inst.SpriteBatch.Draw(texToDisplay, positionFeuilleRight, sourceRectRight, Color.White, 0f, originRectRight, new Vector2(1, 1), SpriteEffects.None, 1);
		}

		if (enabled)
		{
			AvDu.Inst.SpriteBatch.Draw(texEnabled, new Rectangle((int)(position.X - texEnabled.Width / 2), (int)(position.Y - texEnabled.Height / 2), texEnabled.Width, texEnabled.Height), Color.White);
		}
		else
		{
			// A disabled entry needs texDisabled; entries built with a null disabled texture must
			// stay enabled.
			AvDu.Inst.SpriteBatch.Draw(texDisabled, new Rectangle((int)(position.X - texDisabled.Width / 2), (int)(position.Y - texDisabled.Height / 2), texDisabled.Width, texDisabled.Height), Color.White);

		}
	}


	/// <summary>
	/// Queries how much space this menu entry requires
	/// </summary>
	public virtual int GetHeight(MenuScreen screen)
	{
		return m_height;
	}


	#endregion
}
