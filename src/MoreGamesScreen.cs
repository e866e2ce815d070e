/*
 * Shows a full-screen image with a single menu entry that has no text. Selecting it removes the
 * screen and unloads the image.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

public class MoreGamesScreen : MenuScreen
{
    TexMan m_texMoreGames;


    public MoreGamesScreen()
        : base("")
    {
        // This is the only menu entry, so any selection leads to retMenuEntrySelected.
        MenuEntry menuEntryMoreGames = new MenuEntry(null, null);
        menuEntryMoreGames.Selected += new EventHandler<PlayerIndexEventArgs>(retMenuEntrySelected);

        m_texMoreGames = new TexMan("MoreGamesMenu.png");

        MenuEntries.Add(menuEntryMoreGames);

   }

    private void retMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        // Unload disposes the texture that Draw uses, so the screen must not be drawn after this.
        this.ScreenManager.RemoveScreen(this);
        m_texMoreGames.Unload();
    }

    public override void Draw(GameTime gameTime)
    {
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);
        AvDu.Inst.SpriteBatch.Begin();
        AvDu.Inst.SpriteBatch.Draw(m_texMoreGames.tex, AvDu.Inst.getDestRect(), Color.White);
        AvDu.Inst.SpriteBatch.End();
    }
}
