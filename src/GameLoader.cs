/*
 * Holds the intro screen passed at construction, and LoadData is empty, so building or calling it
 * does nothing more.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

internal class GameLoader
{
	IntroScreen m_introScreen;
	public GameLoader(IntroScreen pIntroScreen)
	{
		m_introScreen = pIntroScreen;
	}

	public void LoadData()
	{
	}
}
