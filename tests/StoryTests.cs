/*
 * Plays through the story in a GamePlayScreen. NewGame selects the menu's first entry, then
 * g.Choose, g.Press and g.PlayTo step through scenes while GameFixture.Scene reads the current
 * scene number. The tests check choice links, the delay before a new scene shows, endings, the
 * demo's buy screen, and that reaching Continue and the end writes saves a fresh SavedData can
 * load.
 */
using KeyPad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

[Collection("Game")]
public class StoryTests
{
    readonly GameFixture g;

    public StoryTests(GameFixture fixture)
    {
        g = fixture;
    }

    /// <summary>
    /// Starts a new game from menu entry 0 and hands back both the gameplay screen and the menu
    /// beneath it.
    /// </summary>
    GamePlayScreen NewGame(out MainMenuScreen menu)
    {
        menu = g.MainMenu();
        g.Select(menu, 0);
        return Assert.IsType<GamePlayScreen>(g.Top);
    }

    [Fact]
    public void ChoicesLeadToTheirLinkedScenesAfterTheFade()
    {
        g.Do(() =>
        {
            GamePlayScreen play = NewGame(out _);
            Assert.Equal(AvDu.SITNUM_DEBUT, GameFixture.Scene(play));
            Assert.Equal("musique1", MediaPlayer.Queue.ActiveSong.Name);

            // Thirty frames after B the scene still reads 0. Twelve frames later it reads 2, the
            // scene B leads to.
            g.Press(VirtualPad.B);
            g.Frames(30);
            Assert.Equal(0, GameFixture.Scene(play));
            g.Frames(12);
            Assert.Equal(2, GameFixture.Scene(play));

            // Scene 2 has no X choice.
            g.Choose(VirtualPad.X);
            Assert.Equal(2, GameFixture.Scene(play));
            g.Choose(VirtualPad.A);
            Assert.Equal(3, GameFixture.Scene(play));
        });
    }

    [Fact]
    public void AnAnimatedSceneWithNoSequenceIsDrawn()
    {
        g.Do(() =>
        {
            GamePlayScreen play = NewGame(out _);
            // Scene 1 has its sequence emptied so the test can check that Draw copes with it. The
            // sequence is put back in the finally block because the scene table is shared.
            g.Choose(VirtualPad.A);
            Assert.Equal(1, GameFixture.Scene(play));
            Situation scene = g.Game.Situations[1];
            string sequence = scene.animationSequence;
            scene.animationSequence = "";
            try
            {
                play.Draw(new GameTime());
            }
            finally
            {
                scene.animationSequence = sequence;
            }
        });
    }

    [Fact]
    public void AOnAnEndingReturnsToTheMainMenu()
    {
        g.Do(() =>
        {
            GamePlayScreen play = NewGame(out MainMenuScreen menu);
            // Y from the start leads to SITNUM_DEATH, and A on that ending returns to the same
            // menu.
            g.Choose(VirtualPad.Y);
            Assert.Equal(AvDu.SITNUM_DEATH, GameFixture.Scene(play));
            g.Choose(VirtualPad.A);
            Assert.Same(menu, g.Top);
        });
    }

    [Fact]
    public void TheDemoEndsOnTheBuyScreenWhereAShowsTheMessageAndBReturns()
    {
        g.Do(() =>
        {
            GamePlayScreen play = NewGame(out MainMenuScreen menu);
            g.Choose(VirtualPad.X);
            Assert.Equal(3, GameFixture.Scene(play));
            g.PlayTo(AvDu.SITNUM_ENDOFDEMO);
            BuyScreen buy = Assert.IsType<BuyScreen>(g.Top);

            // A on the buy screen in trial shows the error screen and writes its message. Forty
            // frames later the buy screen is back on top, and B then returns to the menu.
            string console = GameFixture.ConsoleOf(() => g.Press(VirtualPad.A));
            Assert.IsType<NoBuyRightsEcranAchatErrorMenuScreen>(g.Top);
            Assert.Contains("Buy Privileges Required", console);
            g.Frames(40);
            Assert.Same(buy, g.Top);

            g.Press(VirtualPad.B);
            Assert.Same(menu, g.Top);
        });
    }

    [Fact]
    public void ProgressIsSavedOnReachingContinueAndTheEnd()
    {
        g.Do(() =>
        {
            MainMenuScreen menu = g.MainMenu();
            // Both flags are cleared first, so any saved true value must come from this run.
            g.Game.savedData.unlockedContinue = false;
            g.Game.savedData.unlockedEndOfGame = false;
            g.Select(menu, 0);
            g.PlayTo(AvDu.SITNUM_ENDOFDEMO);
            BuyScreen buy = Assert.IsType<BuyScreen>(g.Top);
            Guide.IsTrialMode = false;
            try
            {
                // Once out of trial, a single frame takes the buy screen off the stack.
                g.Frames(1);
                Assert.DoesNotContain(buy, g.Screens);

                g.PlayTo(AvDu.SITNUM_CONTINUE);
                // A fresh SavedData loaded from storage shows what was written to disk, not the
                // game's in-memory copy. Reaching Continue sets only the Continue flag.
                SavedData saved = new SavedData();
                saved.Load();
                Assert.True(saved.unlockedContinue);
                Assert.False(saved.unlockedEndOfGame);

                g.PlayTo(AvDu.SITNUM_ENDOFGAME);
                saved = new SavedData();
                saved.Load();
                Assert.True(saved.unlockedEndOfGame);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        });
    }
}
