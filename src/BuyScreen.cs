/*
 * Shows a full-screen purchase image while the game is in trial mode, and removes itself on the
 * first update after trial mode ends. Pressing A on any controller opens the marketplace for that
 * player if the player may buy. Otherwise it pushes an error popup, and any exception on that path
 * is swallowed. Pressing B pops screens off the top of the stack until a MainMenuScreen is on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

public class BuyScreen : MenuScreen
{
   public BuyScreen()
        : base("")
    {
    }


    public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);

        // This is checked every frame after the base update, so a purchase made through the
        // marketplace closes this screen on the next update.
        if (!Guide.IsTrialMode)
        {
            ScreenManager.RemoveScreen(this);
        }
    }

    public override void HandleInput(InputState input)
    {
        PlayerIndex playerIndex;
        
        // A null player accepts any controller, and playerIndex receives the one that pressed.
        if (input.IsButtonPress(Buttons.A, null, out playerIndex))
        {
            try
            {
                if (CanPlayerBuyGame(playerIndex))
                    Guide.ShowMarketplace(playerIndex);
                else
                    ScreenManager.AddScreen(new NoBuyRightsEcranAchatErrorMenuScreen(AvDu.Inst.texMenu, playerIndex), playerIndex);
                
            }
            catch
            {
            }
        }
        else if (input.IsButtonPress(Buttons.B, null))
        {
            // GetUpperBound(0) is the last index, so each pass looks at the topmost screen.
            while (!(ScreenManager.GetScreens()[ScreenManager.GetScreens().GetUpperBound(0)] is MainMenuScreen))
            {
                ScreenManager.RemoveScreen(ScreenManager.GetScreens()[ScreenManager.GetScreens().GetUpperBound(0)]);
            }
        }


    }

    /// <summary>
    /// Returns false for a slot with no signed-in profile or a profile not signed in to Live;
    /// otherwise the profile's purchase privilege decides.
    /// </summary>
    bool CanPlayerBuyGame(PlayerIndex player)
    {
        SignedInGamer sig = Gamer.SignedInGamers[player];
        if (sig == null) return false;
        if (!sig.IsSignedInToLive) return false;
        return sig.Privileges.AllowPurchaseContent;
    }

    public override void Draw(GameTime gameTime)
    {
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);
        AvDu.Inst.SpriteBatch.Begin();
        AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texEcranAchat, AvDu.Inst.getDestRect(), Color.White);
        AvDu.Inst.SpriteBatch.End();

    }
}
