/*
 * Runs a branching picture story: each situation in AvDu.Inst.Situations names an image, optional
 * music and sound cues, an animation sequence and up to four 1-based follow-up indices bound to A,
 * B, X and Y. HandleInput counts frames, records the first valid choice press, and after
 * FADE_LENGTH frames of fading to black moves to the chosen situation through refreshFromSitNum.
 * refreshFromSitNum swaps scene textures, preloads the next choices' images, plays cues and sets
 * saved unlock flags. Draw plays the current image's vertical frame strip, then the fade-out after
 * a press or the fade-in after a transition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
/// <summary>
/// This screen implements the actual game logic.
/// </summary>
public class GamePlayScreen : GameScreen
{
	const int FADE_LENGTH = 40;
	private int m_sitNum;
	private TexMan m_texLast;
	private TexMan m_texNow;

	private TexMan m_texX;
	private TexMan m_texY;
	private TexMan m_texA;
	private TexMan m_texB;
	private Buttons m_buttonPressed = Buttons.A;

	/// <summary>
	/// -1 means no choice is pending; otherwise it holds the m_currentFrameNum at which the choice
	/// button was pressed.
	/// </summary>
	private int m_buttonPressFrameNum = -1;
	private int m_currentFrameNum;
	private PlayerIndex m_playerIndex;

	private int m_timeLeftToDisplayUnlock = 0;

	public GamePlayScreen(int pSituationNumber, PlayerIndex playerIndex)
	{
		m_playerIndex = playerIndex;
		m_sitNum = pSituationNumber;
		refreshFromSitNum(new TexMan(AvDu.Inst.Situations[pSituationNumber].imageName));
	}

	/// <summary>
	/// The texture passed in is either new or the preloaded choice texture, so a chosen image is
	/// not loaded twice; the previous scene stays as m_texLast until the next transition.
	/// </summary>
	private void refreshFromSitNum(TexMan texNow)
	{
		//######### SITUATION TRANSITION ##########
		try
		{
			// The empty catch lets this run while m_texLast is still null, as on the first call
			// from the constructor; the same pattern guards the choice textures below.
			m_texLast.Unload();
		}
		catch
		{

		}

		m_texLast = m_texNow;
		m_texNow = texNow;

		// The choice texture just adopted as m_texNow must stay loaded; every other preloaded
		// choice is released.
		if (m_texNow != m_texX)
		{
			try
			{
				m_texX.Unload();
			}
			catch
			{

			}
		}

		if (m_texNow != m_texY)
		{
			try
			{
				m_texY.Unload();
			}
			catch
			{

			}
		}

		if (m_texNow != m_texA)
		{
			try
			{
				m_texA.Unload();
			}
			catch
			{

			}
		}

		if (m_texNow != m_texB)
		{
			try
			{
				m_texB.Unload();
			}
			catch
			{

			}
		}

		m_texX = null;
		m_texY = null;
		m_texA = null;
		m_texB = null;
		
		//force save all right after ending the game, even if the player chooses to quit on the results screen
		if (m_sitNum == AvDu.SITNUM_ENDOFGAME)
		{
			AvDu.Inst.savedData.unlockedEndOfGame = true;
			AvDu.Inst.savedData.Save();
		}

		//######### MUSIC START ##########
		if (AvDu.Inst.Situations[m_sitNum].musicCueName != "")
		{
			AvDu.Inst.PlayMusic(AvDu.Inst.Situations[m_sitNum].musicCueName);
		}
		if (AvDu.Inst.Situations[m_sitNum].soundCueName != "")
		{
			AvDu.Inst.PlaySound(AvDu.Inst.Situations[m_sitNum].soundCueName);
		}
		
		//######### BUTTON IMAGES #########
		if (AvDu.Inst.Situations[m_sitNum].x > 0)
		{
			// Choice indices are 1-based with 0 meaning no choice: x equal to 5 loads the image of
			// Situations[4].
			m_texX = new TexMan(AvDu.Inst.Situations[AvDu.Inst.Situations[m_sitNum].x - 1].imageName);
		}

		if (AvDu.Inst.Situations[m_sitNum].y > 0)
		{
			m_texY = new TexMan(AvDu.Inst.Situations[AvDu.Inst.Situations[m_sitNum].y - 1].imageName);
		}

		if (AvDu.Inst.Situations[m_sitNum].a > 0)
		{
			m_texA = new TexMan(AvDu.Inst.Situations[AvDu.Inst.Situations[m_sitNum].a - 1].imageName);
		}

		if (AvDu.Inst.Situations[m_sitNum].b > 0)
		{
			m_texB = new TexMan(AvDu.Inst.Situations[AvDu.Inst.Situations[m_sitNum].b - 1].imageName);
		}
		
		//SPECIAL TO UNLOCK CONTINUE AFTER REACHING ANY 3 FAMILY MEMBERS
		if ((m_sitNum == AvDu.SITNUM_CONTINUE))
		{
			if (!AvDu.Inst.savedData.unlockedContinue)
			{
				AvDu.Inst.savedData.unlockedContinue = true;
				AvDu.Inst.savedData.Save();
			}
		}		
		
		//SPECIAL TO DISPLAY XBLA PRO
		if (m_sitNum == 28)
		{
			// In trial mode, reaching situation 28 pushes a BuyScreen on top of this screen.
			if (Guide.IsTrialMode)
			{
				ScreenManager.AddScreen(new BuyScreen(), m_playerIndex);
			}
		}
	}

	/// <summary>
	/// Releases the scene and choice textures once the screen is removed.
	/// </summary>
	public override void UnloadContent()
	{
		m_texLast?.Unload();
		m_texNow.Unload();
		m_texX?.Unload();
		m_texY?.Unload();
		m_texA?.Unload();
		m_texB?.Unload();
	}

	public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
	{
		base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);

		// If the game is running but partially covered, pause the gameplay.
		if (otherScreenHasFocus)
			return;

		// Gameplay for the title screen doesn't apply.
		if (ScreenState == ScreenState.TransitionOff)
			return;

		// Counts the unlock overlay down once per update; Draw shows it fully above 30 and fades
		// it out over the last 30.
		if (m_timeLeftToDisplayUnlock > 0)
		{
			m_timeLeftToDisplayUnlock--;
		}
	}


	/// <summary>
	/// Responds to user input.
	/// </summary>
	public override void HandleInput(InputState input)
	{
		m_currentFrameNum++;
		if (m_buttonPressFrameNum == -1)
		{
			// A is also accepted without an A choice on the death, end-of-game and bonus-end
			// situations, where it later removes this screen.
			if (input.IsNewButtonPress(Buttons.A, m_playerIndex) && (m_texA != null || m_sitNum == AvDu.SITNUM_DEATH  || m_sitNum == AvDu.SITNUM_DEATH2 || m_sitNum == AvDu.SITNUM_ENDOFGAME || m_sitNum == AvDu.SITNUM_BONUS1_FIN || m_sitNum == AvDu.SITNUM_BONUS2_FIN))
			{
				m_buttonPressed = Buttons.A;
				m_buttonPressFrameNum = m_currentFrameNum;
			}
			else if (input.IsNewButtonPress(Buttons.B, m_playerIndex) && m_texB != null)
			{
				m_buttonPressed = Buttons.B;
				m_buttonPressFrameNum = m_currentFrameNum;
			}
			else if (input.IsNewButtonPress(Buttons.X, m_playerIndex) && m_texX != null)
			{
				m_buttonPressed = Buttons.X;
				m_buttonPressFrameNum = m_currentFrameNum;
			}
			else if (input.IsNewButtonPress(Buttons.Y, m_playerIndex) && m_texY != null)
			{
				m_buttonPressed = Buttons.Y;
				m_buttonPressFrameNum = m_currentFrameNum;
			}
		}
		else
		{
			// At 6 alpha per frame, the fade in Draw reaches 240 of 255 by the time these 40
			// frames have passed.
			if (m_currentFrameNum - m_buttonPressFrameNum >= FADE_LENGTH)
			{
				if (m_sitNum == AvDu.SITNUM_DEATH || m_sitNum == AvDu.SITNUM_DEATH2 ||  m_sitNum == AvDu.SITNUM_ENDOFGAME || m_sitNum == AvDu.SITNUM_BONUS1_FIN || m_sitNum == AvDu.SITNUM_BONUS2_FIN)
				{
					if (m_buttonPressed == Buttons.A)
					{
						AvDu.Inst.ScreenManager.RemoveScreen(this);
						return;
					}
				}

				if (m_buttonPressed == Buttons.A)
				{
					m_sitNum = AvDu.Inst.Situations[m_sitNum].a - 1;
					refreshFromSitNum(m_texA);
				}
				else if (m_buttonPressed == Buttons.B)
				{
					m_sitNum =AvDu.Inst.Situations[m_sitNum].b - 1;
					refreshFromSitNum(m_texB);
				}
				else if (m_buttonPressed == Buttons.X)
				{
					m_sitNum = AvDu.Inst.Situations[m_sitNum].x - 1;
					refreshFromSitNum(m_texX);
				}
				else if (m_buttonPressed == Buttons.Y)
				{
					m_sitNum = AvDu.Inst.Situations[m_sitNum].y - 1;
					refreshFromSitNum(m_texY);
				}

				// Resetting both counters clears the pending choice and restarts the fade-in and
				// the animation from frame 0 in the new situation.
				m_buttonPressFrameNum = -1;
				m_currentFrameNum = 0;
			}
		}
	}

	/// <summary>
	/// Draws the gameplay screen.
	/// </summary>
	public override void Draw(GameTime gameTime)
	{
		AvDu.Inst.GraphicsDevice.Clear(Color.Black);

		//Draw all the images

		AvDu.Inst.SpriteBatch.Begin();
		int frameLength = AvDu.Inst.Situations[m_sitNum].frameLength;
		if (frameLength == 0)
		{
			frameLength = 10;
		}

		// Images are vertical strips of 1280x720 frames, so a 2160-pixel-tall texture holds 3
		// frames.
		int nbFrames = m_texNow.tex.Height / 720;

		if (nbFrames == 1)
		{
			AvDu.Inst.SpriteBatch.Draw(m_texNow.tex, AvDu.Inst.getDestRect(), Color.White);
		}
		else
		{	
			string animSeq = AvDu.Inst.Situations[m_sitNum].animationSequence;
			int lgAnimSeq = animSeq.Length;
			// An empty sequence shows the first frame.
			if (lgAnimSeq == 0)
			{
				lgAnimSeq = 1;
				animSeq = "1";
			}
			int length = lgAnimSeq * frameLength;
			// Example: frameLength 10 and sequence "121" give a 30-frame loop; frame 45 maps to
			// 15, position 1, digit 2, frame index 1, drawn from source y 720.
			int curBufPos = (int)Math.Floor((float)(m_currentFrameNum % length) / frameLength);
			// Each character is a 1-based frame digit.
			int curFrame = int.Parse(animSeq.Substring(curBufPos, 1)) - 1;

			AvDu.Inst.SpriteBatch.Draw(m_texNow.tex, new Rectangle(0, 0, 1280, 720), new Rectangle(0, 720 * curFrame, 1280, 720), Color.White);
		}
		AvDu.Inst.SpriteBatch.End();

		if (m_timeLeftToDisplayUnlock > 30)
		{
			AvDu.Inst.SpriteBatch.Begin();
			AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texBestiaryUnlock, AvDu.Inst.getDestRect(), Color.White);
			AvDu.Inst.SpriteBatch.End();
		}
		else if (m_timeLeftToDisplayUnlock > 0)
		{
			// Example: 15 updates left gives alpha 0.5.
			float alpha = (m_timeLeftToDisplayUnlock) / 30f;
			AvDu.Inst.SpriteBatch.Begin();
			AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texBestiaryUnlock, AvDu.Inst.getDestRect(), new Color(1, 1, 1, alpha));
			AvDu.Inst.SpriteBatch.End();
		}

		//Fade on buttons load
		if (m_buttonPressFrameNum != -1)
		{
			// Six alpha steps per frame since the press, clamped to 0 to 255, darken the screen
			// toward black before the switch.
			int alpha = (m_currentFrameNum - m_buttonPressFrameNum) * 6;
			if (alpha > 255)
			{
				alpha = 255;
			}
			if (alpha < 0)
			{
				alpha = 0;
			}
			ScreenManager.FadeBackBufferToBlack(alpha);
		}
		else if (m_currentFrameNum < 60)
		{
			int alpha = (m_currentFrameNum) * 6;
			if (alpha > 255)
			{
				alpha = 255;
			}
			if (alpha < 0)
			{
				alpha = 0;
			}
			// After a transition the darkening starts at 255 and drops by 6 per frame, reaching 0
			// by frame 43; from frame 60 nothing is drawn.
			ScreenManager.FadeBackBufferToBlack(255 -alpha);

		}
	}
}
