/*
 * Loads one texture through its own ContentManager, so that Unload can release it apart from other
 * content.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class TexMan
{
    private ContentManager cm;
    public Texture2D tex;

    public TexMan(string pFileName)
    {
        this.cm = new ContentManager(AvDu.Inst.Services, "Content");
        // The last four characters are cut off, so MoreGamesMenu.png loads Images\MoreGamesMenu; a
        // name shorter than four characters throws.
        this.tex = cm.Load<Texture2D>("Images\\" + pFileName.Substring(0, pFileName.Length - 4));
    }
    public void Unload()
    {
        cm.Unload();
        cm.Dispose();
        tex.Dispose();
    }
}
