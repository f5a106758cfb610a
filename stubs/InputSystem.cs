// Stand-in for Unity's Input System package (UnityEngine.InputSystem and its .Layouts, .LowLevel and
// .Utilities namespaces): layouts registered with their matchers, devices made from a description by
// the layout that matches it, and PlayerInput's current action map. No hardware is read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem.Layouts;
using UnityEngine.InputSystem.LowLevel;

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
        public InputDeviceDescription description;
        public string layout;
        public InputStateBlock stateBlock;
    }

    public class Gamepad : InputDevice { }

    public class InputActionMap
    {
        public string name;
    }

    public class PlayerInput : MonoBehaviour
    {
        public InputActionMap currentActionMap;
        public void SwitchCurrentActionMap(string mapNameOrId) => currentActionMap = new InputActionMap { name = mapNameOrId };
    }

    public static class InputSystem
    {
        static readonly List<(string name, Type type, InputDeviceMatcher matcher)> layouts = new List<(string, Type, InputDeviceMatcher)>();

        public static void RegisterLayout<T>(string name = null, InputDeviceMatcher? matches = null) where T : InputDevice =>
            layouts.Add((name ?? typeof(T).Name, typeof(T), matches ?? default));

        // The device of the best matching layout, its state format that of the layout's stateType; null when none matches.
        public static InputDevice AddDevice(InputDeviceDescription description)
        {
            var (name, type, matcher) = layouts.OrderByDescending(l => l.matcher.MatchPercentage(description)).FirstOrDefault();
            if (type == null || matcher.MatchPercentage(description) <= 0f) return null;
            var device = (InputDevice)Activator.CreateInstance(type);
            device.description = description;
            device.layout = name;
            if (type.GetCustomAttribute<InputControlLayoutAttribute>()?.stateType is Type state)
            {
                device.stateBlock.format = ((IInputStateTypeInfo)Activator.CreateInstance(state)).format;
            }
            return device;
        }
    }
}

namespace UnityEngine.InputSystem.Layouts
{
    public struct InputDeviceDescription
    {
        public string interfaceName;
        public string manufacturer;
        public string product;
    }

    // Every pattern must equal its part of the description, ignoring case.
    public struct InputDeviceMatcher
    {
        (string key, string value)[] patterns;

        public InputDeviceMatcher WithInterface(string pattern) => With("interface", pattern);
        public InputDeviceMatcher WithManufacturer(string pattern) => With("manufacturer", pattern);
        public InputDeviceMatcher WithProduct(string pattern) => With("product", pattern);

        InputDeviceMatcher With(string key, string value) =>
            new InputDeviceMatcher { patterns = (patterns ?? new (string, string)[0]).Append((key, value)).ToArray() };

        public float MatchPercentage(InputDeviceDescription deviceDescription)
        {
            if (patterns == null) return 0f;
            foreach (var (key, value) in patterns)
            {
                var actual = key == "interface" ? deviceDescription.interfaceName : key == "manufacturer" ? deviceDescription.manufacturer : deviceDescription.product;
                if (!string.Equals(actual, value, StringComparison.OrdinalIgnoreCase)) return 0f;
            }
            return 1f;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class InputControlLayoutAttribute : Attribute
    {
        public Type stateType { get; set; }
    }

    // Maps a part of a state struct onto a control of the device.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class InputControlAttribute : Attribute
    {
        public string name { get; set; }
        public string layout { get; set; }
        public string format { get; set; }
        public uint offset { get; set; }
        public uint bit { get; set; }
        public uint sizeInBits { get; set; }
        public string parameters { get; set; }
        public object defaultState { get; set; }
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    public interface IInputStateTypeInfo
    {
        Utilities.FourCC format { get; }
    }

    public struct InputStateBlock
    {
        public Utilities.FourCC format;
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    // Four characters in one int, the first in the highest byte.
    public struct FourCC
    {
        readonly int code;

        public FourCC(char a, char b = ' ', char c = ' ', char d = ' ') => code = (a << 24) | (b << 16) | (c << 8) | d;

        public override string ToString() => new string(new[] { (char)(code >> 24), (char)((code >> 16) & 255), (char)((code >> 8) & 255), (char)(code & 255) });
    }
}
