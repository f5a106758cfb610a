using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Layouts;

// This class represents an input device for the Logitech Dual Action controller.
[InputControlLayout(stateType = typeof(LogitechDualActionInputReport2))]
public class LogitechDualActionHID : Gamepad
{
    static LogitechDualActionHID()
    {
        // Constructor: Register the Logitech Dual Action device layout.

        var layout = "Logitech Dual Action (Unofficial)";
        var deviceMatcher = new InputDeviceMatcher()
            .WithInterface("HID")
            .WithManufacturer("Logitech")
            .WithProduct("Logitech Dual Action");

        InputSystem.RegisterLayout<LogitechDualActionHID>(layout, matches: deviceMatcher);
    }

    [RuntimeInitializeOnLoadMethod]
    static void Init() { }
}
