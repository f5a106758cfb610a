using System.Runtime.InteropServices;
using UnityEngine.InputSystem.Layouts;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Utilities;

// The Logitech Dual Action's 8-byte HID input report (no report id), mapped onto the Gamepad's controls.
[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct LogitechDualActionInputReport2 : IInputStateTypeInfo
{
    public FourCC format => new FourCC('H', 'I', 'D');

    // Sticks: 0-255, centre 128, Y grows downward.
    [InputControl(name = "leftStick", layout = "Stick", format = "VC2B")]
    [InputControl(name = "leftStick/x", offset = 0, format = "BYTE", parameters = "normalize,normalizeMin=0,normalizeMax=1,normalizeZero=0.5")]
    [FieldOffset(0)] public byte leftStickX;
    [InputControl(name = "leftStick/y", offset = 1, format = "BYTE", parameters = "invert,normalize,normalizeMin=0,normalizeMax=1,normalizeZero=0.5")]
    [FieldOffset(1)] public byte leftStickY;
    [InputControl(name = "rightStick", layout = "Stick", format = "VC2B")]
    [InputControl(name = "rightStick/x", offset = 0, format = "BYTE", parameters = "normalize,normalizeMin=0,normalizeMax=1,normalizeZero=0.5")]
    [FieldOffset(2)] public byte rightStickX;
    [InputControl(name = "rightStick/y", offset = 1, format = "BYTE", parameters = "invert,normalize,normalizeMin=0,normalizeMax=1,normalizeZero=0.5")]
    [FieldOffset(3)] public byte rightStickY;

    // Bits 0-3: the hat, 0 up, clockwise to 7 up-left, 8 centred. Bits 4-7: buttons 1-4.
    [InputControl(name = "dpad", layout = "Dpad", format = "BIT", sizeInBits = 4, defaultState = 8)]
    [InputControl(name = "dpad/up", layout = "DiscreteButton", format = "BIT", bit = 0, sizeInBits = 4, parameters = "minValue=7,maxValue=1,nullValue=8,wrapAtValue=7")]
    [InputControl(name = "dpad/right", layout = "DiscreteButton", format = "BIT", bit = 0, sizeInBits = 4, parameters = "minValue=1,maxValue=3")]
    [InputControl(name = "dpad/down", layout = "DiscreteButton", format = "BIT", bit = 0, sizeInBits = 4, parameters = "minValue=3,maxValue=5")]
    [InputControl(name = "dpad/left", layout = "DiscreteButton", format = "BIT", bit = 0, sizeInBits = 4, parameters = "minValue=5,maxValue=7")]
    [InputControl(name = "buttonWest", format = "BIT", bit = 4)]
    [InputControl(name = "buttonSouth", format = "BIT", bit = 5)]
    [InputControl(name = "buttonEast", format = "BIT", bit = 6)]
    [InputControl(name = "buttonNorth", format = "BIT", bit = 7)]
    [FieldOffset(4)] public byte hatAndButtons;

    // Buttons 5-12.
    [InputControl(name = "leftShoulder", format = "BIT", bit = 0)]
    [InputControl(name = "rightShoulder", format = "BIT", bit = 1)]
    [InputControl(name = "leftTrigger", format = "BIT", bit = 2)]
    [InputControl(name = "rightTrigger", format = "BIT", bit = 3)]
    [InputControl(name = "select", format = "BIT", bit = 4)]
    [InputControl(name = "start", format = "BIT", bit = 5)]
    [InputControl(name = "leftStickPress", format = "BIT", bit = 6)]
    [InputControl(name = "rightStickPress", format = "BIT", bit = 7)]
    [FieldOffset(5)] public byte buttons;

    [FieldOffset(6)] public ushort vendorData;
}
