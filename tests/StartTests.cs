/*
 * Checks start-up and the screens before the menu. It covers the scene table and first screen and
 * song recorded by the fixture, the intro's B and Start handling with storage opening,
 * AdjustScreen's zoom limits, and the centred rectangle getDestRect builds from currentZoom.
 * Shared game fields are set to the values each test needs, and DestRect restores currentZoom
 * afterwards.
 */
using System.IO;
using KeyPad;
using Microsoft.Xna.Framework;

[Collection("Game")]
public class StartTests
{
    readonly GameFixture g;

    public StartTests(GameFixture fixture)
    {
        g = fixture;
    }

    [Fact]
    public void StartLoadsTheSceneTableAndShowsTheIntroWithTheMenuSong()
    {
        Assert.Equal(129, g.Game.Situations.Count);
        Assert.IsType<IntroScreen>(Assert.Single(g.FirstScreens));
        Assert.Equal("mainmenu", g.FirstSong);
    }

    [Fact]
    public void IntroQuitsOnBAndOnStartOpensTheSavesAndTheAdjustScreen()
    {
        g.Do(() =>
        {
            g.Intro();
            // Storage and saves are cleared so that Start on the intro has to open them anew.
            g.Game.StorageDevice = null;
            g.Game.StorageContainer = null;
            g.Game.savedData = null;
            g.ExitAsked = false;
            g.Press(VirtualPad.B);
            Assert.True(g.ExitAsked);

            // Start leaves AdjustScreen as the only screen, controlled by player One. It also
            // opens a container whose folder appears under the save folder.
            g.Press(VirtualPad.Start);
            g.Frames(2);
            AdjustScreen adjust = Assert.IsType<AdjustScreen>(Assert.Single(g.Screens));
            Assert.Equal(PlayerIndex.One, adjust.ControllingPlayer);
            Assert.NotNull(g.Game.StorageContainer);
            Assert.NotNull(g.Game.savedData);
            Assert.True(Directory.Exists(Path.Combine(g.SaveFolder, AvDu.CONTAINER_NAME)));
        });
    }

    [Fact]
    public void AdjustScreenSizesThePictureWithinItsRangeAndSelectOpensTheMenu()
    {
        g.Do(() =>
        {
            g.Intro();
            g.Press(VirtualPad.Start);
            g.Frames(2);
            // Starting from MAX_ZOOM, four frames of the left shoulder lower the zoom into range.
            // The D-pad left then stops at the 0.90 floor, and the right shoulder stops at the 1
            // cap.
            g.Game.currentZoom = AvDu.MAX_ZOOM;
            g.Hold(VirtualPad.LeftShoulder, 4);
            Assert.InRange(g.Game.currentZoom, 0.91f, 0.981f);
            g.Hold(VirtualPad.DPadLeft, 30);
            Assert.Equal(0.90f, g.Game.currentZoom);
            g.Hold(VirtualPad.RightShoulder, 30);
            Assert.Equal(1f, g.Game.currentZoom);
            // Cancel does not take off the one screen there is.
            g.Press(VirtualPad.B);
            g.Frames(40);
            Assert.IsType<AdjustScreen>(Assert.Single(g.Screens));

            g.Press(VirtualPad.A);
            Assert.IsType<MainMenuScreen>(g.Top);
        });
    }

    [Fact]
    public void DestRectIsCentredWithEvenSizes()
    {
        float zoom = g.Game.currentZoom;
        g.Game.currentZoom = AvDu.MIN_ZOOM;
        // At MIN_ZOOM: 1280 × 0.9 = 1152 and 720 × 0.9 = 648, centred with offsets (1280 − 1152) /
        // 2 = 64 and (720 − 648) / 2 = 36.
        Assert.Equal(new Rectangle(64, 36, 1152, 648), g.Game.getDestRect());
        // 1153 pixels wide before rounding down to an even width.
        g.Game.currentZoom = 0.9008f;
        Assert.Equal(new Rectangle(64, 36, 1152, 648), g.Game.getDestRect());
        g.Game.currentZoom = AvDu.MAX_ZOOM;
        // At MAX_ZOOM the rectangle fills the whole 1280 by 720 target.
        Assert.Equal(new Rectangle(0, 0, 1280, 720), g.Game.getDestRect());
        // Restored because the game object is shared with the other tests.
        g.Game.currentZoom = zoom;
    }
}
