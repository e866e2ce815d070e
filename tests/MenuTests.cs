/*
 * Drives the main menu and the screens it opens through the fixture. Each test gets a menu from
 * g.MainMenu, moves with g.Press, picks entries with g.Select, runs time with g.Frames, and then
 * checks g.Top and the menu's state. Trial mode is the default. Tests that leave it restore
 * Guide.IsTrialMode in a finally block so later tests in the shared collection still start in
 * trial.
 */
using KeyPad;
using Microsoft.Xna.Framework.GamerServices;

[Collection("Game")]
public class MenuTests
{
    /// <summary>
    /// Entry indexes as the menu lists them in trial mode, where there are seven entries; index 0
    /// starts a new game.
    /// </summary>
    const int CONTINUE = 1, MORE_GAMES = 2, EXTRA = 3, CREDITS = 4, PURCHASE = 5, QUIT = 6;
    readonly GameFixture g;

    public MenuTests(GameFixture fixture)
    {
        g = fixture;
    }

    [Fact]
    public void MenuWrapsAndInTrialListsPurchaseAndKeepsContinueShut()
    {
        g.Do(() =>
        {
            MainMenuScreen menu = g.MainMenu();
            g.Game.savedData.unlockedContinue = true;
            Assert.Equal(7, menu.MenuEntries.Count);
            // Up from entry 0 wraps to the last entry, QUIT (6), and down from there wraps back to
            // 0.
            g.Press(VirtualPad.DPadUp);
            Assert.Equal(QUIT, menu.selectedEntry);
            g.Press(VirtualPad.DPadDown);
            Assert.Equal(0, menu.selectedEntry);

            // Continue is picked with unlockedContinue set, yet two frames later the menu is still
            // on top: in trial, Continue opens nothing.
            g.Select(menu, CONTINUE);
            g.Frames(2);
            Assert.Same(menu, g.Top);
        });
    }

    [Fact]
    public void OutOfTrialPurchaseGoesAndContinueStartsAtScene52()
    {
        g.Do(() =>
        {
            // Restored in the finally block so that a failed assertion cannot leave later tests
            // out of trial.
            Guide.IsTrialMode = false;
            try
            {
                MainMenuScreen menu = g.MainMenu();
                g.Game.savedData.unlockedContinue = true;
                // After one frame out of trial the menu has six entries, because Purchase is gone.
                g.Frames(1);
                Assert.Equal(6, menu.MenuEntries.Count);
                g.Select(menu, CONTINUE);
                Assert.Equal(AvDu.SITNUM_CONTINUE, GameFixture.Scene(Assert.IsType<GamePlayScreen>(g.Top)));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        });
    }

    [Fact]
    public void PurchaseWithoutBuyRightsShowsTheMessageOverTheMenuThenLeaves()
    {
        g.Do(() =>
        {
            MainMenuScreen menu = g.MainMenu();
            // ConsoleOf captures what is written to the console while Purchase is selected, so the
            // message text can be checked.
            string console = GameFixture.ConsoleOf(() => g.Select(menu, PURCHASE));
            NoBuyRightsErrorMenuScreen message = Assert.IsType<NoBuyRightsErrorMenuScreen>(g.Top);
            Assert.Contains("Buy priviledges required", console);
            // A popup: the menu below stays on, though without the focus.
            Assert.Equal(ScreenState.Active, menu.ScreenState);
            Assert.False(menu.IsActive);
            // Three frames in, the message is already transitioning off; forty frames more and it
            // is gone, leaving the menu on top.
            g.Frames(3);
            Assert.Equal(ScreenState.TransitionOff, message.ScreenState);

            g.Frames(40);
            Assert.Same(menu, g.Top);
        });
    }

    [Fact]
    public void CreditsAndMoreGamesTakeTheInputOverTheHiddenMenuAndSelectReturns()
    {
        g.Do(() =>
        {
            MainMenuScreen menu = g.MainMenu();
            g.Select(menu, CREDITS);
            Assert.IsType<CreditsScreen>(g.Top);
            // Once Credits has covered the menu, the menu is Hidden. Down on the pad then leaves
            // the menu's selection at CREDITS, because Credits takes the input, and A returns to
            // the menu.
            g.Frames(40);
            Assert.Equal(ScreenState.Hidden, menu.ScreenState);
            g.Press(VirtualPad.DPadDown);
            Assert.Equal(CREDITS, menu.selectedEntry);
            g.Press(VirtualPad.A);
            Assert.Same(menu, g.Top);

            g.Frames(2);
            g.Select(menu, MORE_GAMES);
            Assert.IsType<MoreGamesScreen>(g.Top);
            g.Frames(2);
            g.Press(VirtualPad.A);
            Assert.Same(menu, g.Top);
        });
    }

    [Fact]
    public void ExtraMenuKeepsTheBonusesShutUntilTheEndAndThenStartsThem()
    {
        g.Do(() =>
        {
            MainMenuScreen menu = g.MainMenu();
            // With the end still locked, A and entry 1 leave the extra menu in place, entry 2
            // backs out to the main menu, and B does the same.
            g.Game.savedData.unlockedEndOfGame = false;
            g.Select(menu, EXTRA);
            ExtraMenuScreen extra = Assert.IsType<ExtraMenuScreen>(g.Top);
            g.Press(VirtualPad.A);
            g.Select(extra, 1);
            Assert.Same(extra, g.Top);
            g.Select(extra, 2);
            Assert.Same(menu, g.Top);
            g.Frames(2);
            g.Select(menu, EXTRA);
            g.Press(VirtualPad.B);
            Assert.Same(menu, g.Top);

            g.Game.savedData.unlockedEndOfGame = true;
            g.Frames(2);
            g.Select(menu, EXTRA);
            extra = Assert.IsType<ExtraMenuScreen>(g.Top);
            // Entry 0 starts bonus 1. Playing it to its last scene and choosing A returns to the
            // extra menu rather than the main menu, and entry 1 then starts bonus 2.
            g.Select(extra, 0);
            Assert.Equal(AvDu.SITNUM_BONUS1_DEBUT, GameFixture.Scene(Assert.IsType<GamePlayScreen>(g.Top)));
            g.PlayTo(AvDu.SITNUM_BONUS1_FIN);
            g.Choose(VirtualPad.A);
            Assert.Same(extra, g.Top);
            g.Select(extra, 1);
            Assert.Equal(AvDu.SITNUM_BONUS2_DEBUT, GameFixture.Scene(Assert.IsType<GamePlayScreen>(g.Top)));
        });
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        g.Do(() =>
        {
            MainMenuScreen menu = g.MainMenu();
            // Reset first, so the assertion reflects only this select.
            g.ExitAsked = false;
            g.Select(menu, QUIT);
            Assert.True(g.ExitAsked);
        });
    }
}
