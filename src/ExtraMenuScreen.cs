/*
 * Offers two bonus levels and a back entry. The constructor loads seven textures through TexMan
 * and builds three entries whose handlers either push a GamePlayScreen at a bonus start constant
 * or remove this screen. The bonus entries are enabled from the saved end-of-game flag, which is
 * read once here; the main menu builds a fresh instance each time it opens this screen. Draw
 * paints the background, adds a hint while that flag is unset, then lets the base class draw the
 * entries. UnloadContent releases every texture loaded in the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// The extra menu screen gives access to the bonus levels.
/// </summary>
class ExtraMenuScreen : MenuScreen
{
    TexMan m_texBackground;

    TexMan m_texCompleteMsg_Enabled;

    TexMan m_texBonus1_Enabled;
    TexMan m_texBonus2_Enabled;
    TexMan m_texBonus1_Disabled;
    TexMan m_texBonus2_Disabled;
    TexMan m_texBack_Enabled;


    public ExtraMenuScreen(Texture2D pTexMenu, Texture2D pTexIntro)
        : base("")
    {
        // The base Draw stacks entries downward from here by each entry's height, so heights 140,
        // 140 and 59 put the entries at y 310, 450 and 590.
        FirstItemPos = new Vector2(870, 310);
        m_texBackground = new TexMan("ExtraMenu.png");
        m_texCompleteMsg_Enabled = new TexMan("ExtraMenu_CompleteMSGEnabled.png");
        m_texBonus1_Enabled = new TexMan("ExtraMenu_Bonus1Enabled.png");
        m_texBonus1_Disabled = new TexMan("ExtraMenu_Bonus1Disabled.png");
        m_texBonus2_Enabled = new TexMan("ExtraMenu_Bonus2Enabled.png");
        m_texBonus2_Disabled = new TexMan("ExtraMenu_Bonus2Disabled.png");
        m_texBack_Enabled = new TexMan("ExtraMenu_BackEnabled.png");

        // Create our menu entries.
        MenuEntry bonus1 = new MenuEntry(m_texBonus1_Enabled.tex, m_texBonus1_Disabled.tex);
        MenuEntry bonus2 = new MenuEntry(m_texBonus2_Enabled.tex, m_texBonus2_Disabled.tex);
        // The back entry has no disabled image and is never disabled here.
        MenuEntry back = new MenuEntry(m_texBack_Enabled.tex, null);

        // Both bonus entries share the same flag, so they unlock together.
        bonus1.enabled = AvDu.Inst.savedData.unlockedEndOfGame;
        bonus2.enabled = AvDu.Inst.savedData.unlockedEndOfGame;

        bonus1.m_height = 140;
        bonus2.m_height = 140;
        back.m_height = 59;
        // Hook up menu event handlers.
        bonus1.Selected += girlsOfNPMenuEntrySelected;
        bonus2.Selected += shawlisFantasyMenuEntrySelected;
        back.Selected += backEntrySelected;
        

        // Add entries to the menu.
        MenuEntries.Add(bonus1);
        MenuEntries.Add(bonus2);
        MenuEntries.Add(back);
    }


    public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {  
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);

    }

    public override void LoadContent()
    {
    }


    public override void UnloadContent()
    {
        // Each TexMan created in the constructor is released here, one call per texture.
        m_texBackground.Unload();
        m_texCompleteMsg_Enabled.Unload();
        m_texBonus1_Enabled.Unload();
        m_texBonus1_Disabled.Unload();
        m_texBonus2_Enabled.Unload();
        m_texBonus2_Disabled.Unload();
        m_texBack_Enabled.Unload();
    }

    void girlsOfNPMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        // The new screen goes on top of this one, so ending the level returns here.
        ScreenManager.AddScreen(new GamePlayScreen(AvDu.SITNUM_BONUS1_DEBUT, e.PlayerIndex), e.PlayerIndex);
    }

    void shawlisFantasyMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        ScreenManager.AddScreen(new GamePlayScreen(AvDu.SITNUM_BONUS2_DEBUT, e.PlayerIndex), e.PlayerIndex);
    }
    void backEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        AvDu.Inst.ScreenManager.RemoveScreen(this);
    }
    /// <summary>
    /// Cancel removes the screen at once through RemoveScreen, instead of the base behaviour of
    /// calling ExitScreen.
    /// </summary>
    protected override void OnCancel(PlayerIndex playerIndex)
    {
        AvDu.Inst.ScreenManager.RemoveScreen(this);
    }

    public override void Draw(GameTime gameTime)
    {
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);
        AvDu.Inst.SpriteBatch.Begin();

        AvDu.Inst.SpriteBatch.Draw(m_texBackground.tex, AvDu.Inst.getDestRect(), Color.White);
        // This is the same flag that enables the bonus entries, so the hint shows exactly when
        // they are disabled.
        if (!AvDu.Inst.savedData.unlockedEndOfGame)
        {
            //show the "unlock bonus by finishing the game" message
            AvDu.Inst.SpriteBatch.Draw(m_texCompleteMsg_Enabled.tex, 
                new Rectangle(560, 120, m_texCompleteMsg_Enabled.tex.Width, m_texCompleteMsg_Enabled.tex.Height), Color.White);
        }
        // The batch must end here because base.Draw begins its own SpriteBatch, and XNA throws on
        // Begin inside an open batch.
        AvDu.Inst.SpriteBatch.End();

        base.Draw(gameTime);

    }
}
