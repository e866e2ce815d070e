/*
 * Checks the ScreenManager's stack. LoadingScreen.Load first exits the current screens and adds
 * the loaded screen alone only once they have transitioned off. A screen whose Draw throws after
 * calling SpriteBatch.Begin must not leave the shared batch stuck inside Begin.
 */
using Microsoft.Xna.Framework;

[Collection("Game")]
public class ScreenStackTests
{
    readonly GameFixture g;

    public ScreenStackTests(GameFixture fixture)
    {
        g = fixture;
    }

    [Fact]
    public void LoadingExitsTheScreensAndThenAddsTheNewOnesAlone()
    {
        g.Do(() =>
        {
            MainMenuScreen menu = g.MainMenu();
            // The intro has no off time, so it goes at once; the menu transitions off first.
            g.Game.ScreenManager.AddScreen(new IntroScreen(), PlayerIndex.One);
            CreditsScreen credits = new CreditsScreen();
            LoadingScreen.Load(g.Game.ScreenManager, false, PlayerIndex.One, credits);
            // Right after Load, only the menu (still exiting) and the LoadingScreen remain.
            Assert.Equal(2, g.Screens.Length);
            Assert.Same(menu, g.Screens[0]);
            Assert.IsType<LoadingScreen>(g.Screens[1]);

            // Ten frames in, the menu is still transitioning off; forty frames later, credits is
            // the only screen.
            g.Frames(10);
            Assert.Equal(ScreenState.TransitionOff, menu.ScreenState);
            g.Frames(40);
            Assert.Same(credits, Assert.Single(g.Screens));
        });
    }

    [Fact]
    public void AScreenThatFailsInDrawLeavesTheSpriteBatchUsable()
    {
        g.Do(() =>
        {
            FailingScreen failing = new FailingScreen();
            g.Game.ScreenManager.AddScreen(failing, PlayerIndex.One);
            g.Frames(1);
            g.Game.ScreenManager.RemoveScreen(failing);
            // A SpriteBatch throws on Begin while already begun, so this Begin and End pair shows
            // that the failed Draw left the batch ended.
            g.Game.SpriteBatch.Begin();
            g.Game.SpriteBatch.End();
        });
    }

    class FailingScreen : GameScreen
    {
        public override void Draw(GameTime gameTime)
        {
            AvDu.Inst.SpriteBatch.Begin();
            throw new System.InvalidOperationException();
        }
    }
}
