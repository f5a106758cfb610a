/*
 * Checks that the LogitechDualActionHID layout, registered when the engine starts, claims a HID
 * device only when both the manufacturer and the product match. The device it makes is a Gamepad
 * with the unofficial layout name and the HID four-character state format, padded with a space.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Layouts;
using Xunit;

public class InputTests : EngineTest
{
    [Fact]
    public void LogitechDualActionHID_RegisteredAtStart_MakesTheDualActionAGamepad_AndNothingElse()
    {
        InputDeviceDescription Pad(string manufacturer, string product) => new InputDeviceDescription { interfaceName = "HID", manufacturer = manufacturer, product = product };

        var pad = Assert.IsType<LogitechDualActionHID>(InputSystem.AddDevice(Pad("Logitech", "Logitech Dual Action")));

        Assert.IsAssignableFrom<Gamepad>(pad);
        Assert.Equal("Logitech Dual Action (Unofficial)", pad.layout);
        Assert.Equal("HID ", pad.stateBlock.format.ToString());
        // A matching product from another maker, or another Logitech product, gets no device at
        // all: AddDevice returns null.
        Assert.Null(InputSystem.AddDevice(Pad("Other Maker", "Logitech Dual Action")));
        Assert.Null(InputSystem.AddDevice(Pad("Logitech", "Logitech RumblePad 2")));
    }
}
