/*
 * Shows the credits as a menu screen with one entry; selecting that entry removes the screen from
 * the ScreenManager. Draw replaces the menu drawing: it clears to black and draws the credits
 * texture into the zoom rectangle from AvDu.getDestRect.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;

namespace Perdues_dans_les_étoiles
{
    public class CreditsScreen : MenuScreen
    {
        public CreditsScreen()
            : base("")
        {
            MenuEntry credits = new MenuEntry(null, null);
            // This handler is the only exit this screen wires up: confirming the lone entry closes
            // the credits.
            credits.Selected += new EventHandler<PlayerIndexEventArgs>(retMenuEntrySelected);
            MenuEntries.Add(credits);
        }

        void retMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.RemoveScreen(this);
        }

        public override void Draw(GameTime gameTime)
        {
            // Afficher l'image de crédits quelle que soit la résolution.
            {
                // Clearing to black makes the margins left around the zoom rectangle show black
                // instead of the colour cleared in AvDu.Draw.
                AvDu.Inst.GraphicsDevice.Clear(Color.Black);

                AvDu.Inst.SpriteBatch.Begin();

                AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texCredits, AvDu.Inst.getDestRect(),
                    Color.White);

                AvDu.Inst.SpriteBatch.End();
            }
            
        }
    }
}
