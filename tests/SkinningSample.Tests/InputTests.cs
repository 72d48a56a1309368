using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample;
using Xunit;
using GamePad = SkinningSample.GamePad;

// In the game's collection: the running game reads the same pads and OrganonInput.
[Collection("Game")]
public class InputTests : System.IDisposable
{
    static GamePadState Pad(Vector2 stick, Buttons buttons = 0)
    {
        return new GamePadState(stick, Vector2.Zero, 0, 0, buttons);
    }

    /// <summary>
    /// All four pads at rest for two frames, so no press is left over from an earlier test.
    /// </summary>
    static void Rest()
    {
        for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
        {
            GamePad.SetTestState(i, Pad(Vector2.Zero));
        }
        OrganonInput.Update();
        OrganonInput.Update();
    }

    public void Dispose()
    {
        Rest();
    }

    [Fact]
    public void APressCountsOnceForThePadThatPressed()
    {
        Rest();
        GamePad.SetTestState(PlayerIndex.Two, Pad(Vector2.Zero, Buttons.A));
        OrganonInput.Update();
        Assert.True(OrganonInput.AnyJoypad.uiInfo.AcceptPressed);
        Assert.Equal(PlayerIndex.Two, OrganonInput.FilterAllJoypadsForUIInput().PortIndex);
        Assert.True(OrganonInput.UI_ButtonPressed_Accept(PlayerIndex.Two));
        Assert.False(OrganonInput.UI_ButtonPressed_Accept(PlayerIndex.One));

        OrganonInput.Update(); // still held
        Assert.False(OrganonInput.AnyJoypad.uiInfo.AcceptPressed);
        Assert.False(OrganonInput.FilterAllJoypadsForUIInput().uiInfo.AcceptPressed);
    }

    [Fact]
    public void StartAcceptsAndTheStickMovesButNotAsTheDpad()
    {
        Rest();
        GamePad.SetTestState(PlayerIndex.One, Pad(new Vector2(1, 0), Buttons.Start));
        OrganonInput.Update();
        JoypadUIInfo ui = OrganonInput.AnyJoypad.uiInfo;
        Assert.True(ui.AcceptPressed && ui.RightPressed && OrganonInput.UI_ButtonPressed_Start(PlayerIndex.One));
        Assert.False(ui.RightPressed_Dpad || ui.LeftPressed || ui.CancelPressed);
    }

    [Fact]
    public void BlankingClearsTheFramesPresses()
    {
        Rest();
        GamePad.SetTestState(PlayerIndex.One, Pad(Vector2.Zero, Buttons.B | Buttons.DPadDown));
        OrganonInput.Update();
        OrganonInput.Hack_BlankAllUIInput_ShouldSortOutControlFocusInstead();
        Assert.False(OrganonInput.AnyJoypad.uiInfo.CancelPressed || OrganonInput.AnyJoypad.uiInfo.DownPressed);
        Assert.False(OrganonInput.UI_ButtonPressed_Cancel(PlayerIndex.One));
        Assert.False(OrganonInput.FilterAllJoypadsForUIInput().uiInfo.CancelPressed);
    }

    [Fact]
    public void PlayerInputTurnsTheStickAndButtonsIntoCharacterInput()
    {
        PlayerInput input = new PlayerInput(PlayerIndex.Three);

        // Inside the dead zone the stick counts as idle and the D-pad steers.
        GamePad.SetTestState(PlayerIndex.Three, Pad(new Vector2(0.2f, 0), Buttons.DPadLeft | Buttons.X));
        input.Update();
        CharacterInput ci = input.GetCharacterInput();
        Assert.Equal(-127, ci.XAxis);
        Assert.True(ci.Attack1 && ci.Attack1PressedThisFrame && !ci.Jump);

        // A held stick wins over the D-pad; the button held on is no new press.
        GamePad.SetTestState(PlayerIndex.Three, Pad(new Vector2(1, 0), Buttons.DPadLeft | Buttons.X));
        input.Update();
        ci = input.GetCharacterInput();
        Assert.Equal(127, ci.XAxis);
        Assert.False(ci.Attack1PressedThisFrame);

        // Drunk, the stick is reversed.
        input.SetDrunkenInputState(true);
        input.Update();
        Assert.Equal(-127, input.GetCharacterInput().XAxis);
    }
}
