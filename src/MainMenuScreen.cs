/*
 * Builds the main menu from shared textures on AvDu.Inst. Each entry's handler pushes a screen
 * (new game, continue, credits, more games, extra menu), opens the marketplace, or exits. The
 * purchase entry is added only in trial mode, and Update drops it once trial mode ends. Update
 * also recomputes every frame whether Continue is enabled from the saved flag and the trial state.
 * Cancel is ignored, so this screen cannot be backed out of. Draw paints the background, then the
 * base class draws the entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;


/// <summary>
/// The main menu screen is the first thing displayed when the game starts up.
/// </summary>
class MainMenuScreen : MenuScreen
{

    /// <summary>
    /// These two are fields because Update changes them after construction.
    /// </summary>
    private MenuEntry continu;
    private MenuEntry purchase;
    /// <summary>
    /// Constructor fills in the menu contents.
    /// </summary>
    public MainMenuScreen(Texture2D pTexMenu, Texture2D pTexIntro)
        : base("")
    {
        // All heights below are 55, so the entries sit at y 310, 365, 420 and onward.
        FirstItemPos = new Vector2(920, 310);

        // Create our menu entries.
        MenuEntry newGame = new MenuEntry(AvDu.Inst.texMenuItem_NewGameEnabled, null);
        continu = new MenuEntry(AvDu.Inst.texMenuItem_ContinueEnabled, AvDu.Inst.texMenuItem_ContinueDisabled);

        MenuEntry credits = new MenuEntry(AvDu.Inst.texMenuItem_CreditsEnabled, null);

        MenuEntry moreGames = new MenuEntry(AvDu.Inst.texMenuItem_MoreGamesEnabled, null);

        MenuEntry extraMenuEntry = new MenuEntry(AvDu.Inst.texMenuItem_ExtraMenuEnabled, null);
        purchase = new MenuEntry(AvDu.Inst.texMenuItem_PurchaseEnabled, null);

        MenuEntry quitGame = new MenuEntry(AvDu.Inst.texMenuItem_QuitEnabled, null);

        newGame.m_height = 55;
        continu.m_height = 55;
        moreGames.m_height = 55;
        extraMenuEntry.m_height = 55;
        credits.m_height = 55;
        purchase.m_height = 55;
        quitGame.m_height = 55;

        // Hook up menu event handlers.
        newGame.Selected += newGameMenuEntrySelected;
        continu.Selected += continuMenuEntrySelected;
        moreGames.Selected += moreGamesMenuEntrySelected;
        extraMenuEntry.Selected += extraMenuMenuEntrySelected;
        credits.Selected += creditsMenuEntrySelected;
        purchase.Selected += purchaseMenuEntrySelected;
        quitGame.Selected += quitEntrySelected;

        

        // Add entries to the menu.
        MenuEntries.Add(newGame);
        MenuEntries.Add(continu);
        MenuEntries.Add(moreGames);
        MenuEntries.Add(extraMenuEntry);
        MenuEntries.Add(credits);

        // The add order is new game, continue, more games, extra, credits, then purchase in trial
        // only, then quit, so the purchase entry lands just above quit.
        if (Guide.IsTrialMode)
            MenuEntries.Add(purchase);

        MenuEntries.Add(quitGame);
    }


    public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {

        // The Contains check makes the removal run once. Resetting selectedEntry keeps it in
        // range: with quit selected at index 6, the list shrinks to indices 0 to 5.
        if (MenuEntries.Contains(purchase) && !Guide.IsTrialMode)
        {
            selectedEntry = 0;
            MenuEntries.Remove(purchase);
        }
        // Continue stays disabled in trial mode even when unlocked, and MenuScreen.HandleInput
        // ignores select on a disabled entry.
        continu.enabled = AvDu.Inst.savedData.unlockedContinue && !Guide.IsTrialMode;

        // The base update runs after the list and enabled state are settled, so entries update
        // against the current menu.
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);

        

    }

    

    public override void LoadContent()
    {
        
    }


    public override void UnloadContent()
    {
        
    }




    void newGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        // The screens pushed by these handlers stack on top of this one, which stays underneath.
        ScreenManager.AddScreen(new GamePlayScreen(AvDu.SITNUM_DEBUT, e.PlayerIndex), e.PlayerIndex);
    }

    void continuMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        ScreenManager.AddScreen(new GamePlayScreen(AvDu.SITNUM_CONTINUE, e.PlayerIndex), e.PlayerIndex);
    }

    void bestiaryMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
    }

    void creditsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        ScreenManager.AddScreen(new CreditsScreen(), e.PlayerIndex);
    }

    void moreGamesMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        ScreenManager.AddScreen(new MoreGamesScreen(), e.PlayerIndex);
    }

    void extraMenuMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        ScreenManager.AddScreen(new ExtraMenuScreen(AvDu.Inst.texMenu, AvDu.Inst.texIntro), e.PlayerIndex);
    }

    void purchaseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        // Any exception from the Guide is swallowed, so a failed marketplace call leaves the menu
        // as it was.
        try
        {
            if (CanPlayerBuyGame(e.PlayerIndex))
                Guide.ShowMarketplace(e.PlayerIndex);
            else
                ScreenManager.AddScreen(new NoBuyRightsErrorMenuScreen(AvDu.Inst.texMenu, e.PlayerIndex), e.PlayerIndex);
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Returns false for an empty slot or a profile not on Live; otherwise it returns the profile's
    /// purchase privilege.
    /// </summary>
    bool CanPlayerBuyGame(PlayerIndex player)
    {
        SignedInGamer sig = Gamer.SignedInGamers[player];
        if (sig == null) return false;
        if (!sig.IsSignedInToLive) return false;
        return sig.Privileges.AllowPurchaseContent;
    }


    void quitEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        AvDu.Inst.Exit();
    }

    /// <summary>
    /// This empty override replaces the base ExitScreen call, so pressing cancel on the main menu
    /// does nothing.
    /// </summary>
    protected override void OnCancel(PlayerIndex playerIndex)
    {
        
    }

    void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
    {
        AvDu.Inst.Exit();
    }

    public override void Draw(GameTime gameTime)
    {
        
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);
        AvDu.Inst.SpriteBatch.Begin();
        
        AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texMenu, AvDu.Inst.getDestRect(), Color.White);
        
        // The batch is ended before base.Draw, which begins its own batch for the entries.
        AvDu.Inst.SpriteBatch.End();
        base.Draw(gameTime);
        
    }
}
