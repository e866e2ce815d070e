/*
 * Checks how InputState reads a virtual pad. Each test builds a fresh InputState inside the
 * fixture's Do, sets buttons through GameFixture.Set or axes through VirtualPad, and calls Update
 * once per simulated frame. It then asserts how presses, the stick, menu actions, freezing and
 * flushing read. The pad belongs to the shared "Game" collection, so each test releases whatever
 * it pressed before it ends.
 */
using KeyPad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

[Collection("Game")]
public class InputStateTests
{
    readonly GameFixture g;

    public InputStateTests(GameFixture fixture)
    {
        g = fixture;
    }

    [Fact]
    public void PressesAreNewHeldOrRecentForTenFrames()
    {
        g.Do(() =>
        {
            InputState input = new InputState();
            GameFixture.Set(VirtualPad.A, true);
            // A was up before this Update and is down now, so it reads as a new press.
            input.Update();
            Assert.True(input.IsNewButtonPress(Buttons.A, PlayerIndex.One));
            // A is held across two Updates, so it is no longer new but still counts as a press for
            // player One.
            input.Update();
            Assert.False(input.IsNewButtonPress(Buttons.A, PlayerIndex.One));
            Assert.True(input.IsButtonPress(Buttons.A, PlayerIndex.One));
            // With no player given, only a new press counts.
            Assert.False(input.IsButtonPress(Buttons.A, null));

            GameFixture.Set(VirtualPad.A, false);
            // The "kinda new" window in frames: press at Update 1, held at 2, released at 3 to 10
            // and still counted, then false at Update 11.
            for (int i = 0; i < 8; i++)
            {
                input.Update();
                Assert.True(input.IsKindaNewButtonPress(Buttons.A, PlayerIndex.One));
            }
            input.Update();
            Assert.False(input.IsKindaNewButtonPress(Buttons.A, PlayerIndex.One));
        });
    }

    [Fact]
    public void TheLeftStickCountsOnlyOncePushedPastItsDeadZone()
    {
        g.Do(() =>
        {
            InputState input = new InputState();
            // Full right deflection. Unlike the buttons, the axis change is followed by
            // VirtualPad.Update before input.Update reads it.
            VirtualPad.SetAxis(VirtualPad.LeftX, short.MaxValue);
            VirtualPad.Update();
            input.Update();
            Assert.True(input.LeftThumbActive(PlayerIndex.One));
            // Full scale is expected to read as 1, checked to two decimal places.
            Assert.Equal(1f, input.LeftThumbX(PlayerIndex.One), 2);

            VirtualPad.SetAxis(VirtualPad.LeftX, 0);
            VirtualPad.Update();
            input.Update();
            Assert.False(input.LeftThumbActive(PlayerIndex.One));
            // A centred stick reads exactly zero, not a small leftover value.
            Assert.Equal(0f, input.LeftThumbX(PlayerIndex.One));
        });
    }

    [Fact]
    public void MenuActionsFollowTheirButtons()
    {
        g.Do(() =>
        {
            InputState input = new InputState();
            PlayerIndex player;
            input.Update();
            // With nothing pressed and no player given, select is false.
            Assert.False(input.IsMenuSelect(null, out player));

            GameFixture.Set(VirtualPad.A, true);
            input.Update();
            // With a null player, any pad may select, and the out parameter reports the one that
            // did.
            Assert.True(input.IsMenuSelect(null, out player));
            Assert.Equal(PlayerIndex.One, player);
            Assert.False(input.IsMenuCancel(null, out player));
            // A is released before B is pressed, so the next Update does not also see A.
            GameFixture.Set(VirtualPad.A, false);

            GameFixture.Set(VirtualPad.B, true);
            input.Update();
            Assert.True(input.IsMenuCancel(PlayerIndex.One, out player));
            GameFixture.Set(VirtualPad.B, false);

            GameFixture.Set(VirtualPad.DPadUp, true);
            input.Update();
            // D-pad up is menu up only.
            Assert.True(input.IsMenuUp(PlayerIndex.One));
            Assert.False(input.IsMenuDown(PlayerIndex.One));
            GameFixture.Set(VirtualPad.DPadUp, false);

            GameFixture.Set(VirtualPad.Start, true);
            input.Update();
            Assert.True(input.IsPauseGame(PlayerIndex.One));
            GameFixture.Set(VirtualPad.Start, false);
        });
    }

    [Fact]
    public void RemovingInputsFreezesThemAndAHeldButtonThenReadsAsNew()
    {
        g.Do(() =>
        {
            InputState input = new InputState();
            GameFixture.Set(VirtualPad.A, true);
            input.Update();
            input.Update();
            // A has been held for two frames when the inputs are removed. After removal the input
            // is frozen and the held A no longer reads as a press.
            input.RemoveAllInputs();
            Assert.True(input.isFrozen);
            Assert.False(input.IsButtonPress(Buttons.A, PlayerIndex.One));

            // The next Update clears the freeze, and the still-held A now reads as a new press.
            input.Update();
            Assert.False(input.isFrozen);
            Assert.True(input.IsNewButtonPress(Buttons.A, PlayerIndex.One));
            GameFixture.Set(VirtualPad.A, false);
        });
    }

    [Fact]
    public void OnlyAConnectedPadIsAcceptableAndAFlushBlanksThePads()
    {
        g.Do(() =>
        {
            InputState input = new InputState();
            GameFixture.Set(VirtualPad.A, true);
            input.Update();
            // Only pad 0 is connected, so only slot 0 is acceptable.
            Assert.True(input.m_gamePadIsAcceptable[0]);
            Assert.False(input.m_gamePadIsAcceptable[1]);

            // After cpuFlush, A is blanked and slot 0 is no longer acceptable, while the
            // was-acceptable flag still holds the earlier state.
            input.cpuFlush();
            Assert.False(input.IsButtonPress(Buttons.A, PlayerIndex.One));
            Assert.False(input.m_gamePadIsAcceptable[0]);
            Assert.True(input.m_gamePadWasAcceptable[0]);
            GameFixture.Set(VirtualPad.A, false);
        });
    }
}
