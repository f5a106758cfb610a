// Stand-in for the Wwise sound engine's Unity integration (AkUnitySoundEngine, AkCallbackType,
// AkCallbackManager, AK.Wwise.Event and AK.Wwise.Switch). No sound is made: what would be heard is
// kept in plain public tables. Own code, written from the scripts' calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AkCallbackType : uint { AK_EndOfEvent = 1 }

public static class AkCallbackManager
{
    public delegate void EventCallback(object in_cookie, AkCallbackType in_type, object in_info);
}

public static class AkUnitySoundEngine
{
    // Each playing instance by its playing id: the game object it plays on and the event's name.
    public static readonly Dictionary<uint, (GameObject gameObject, string eventName)> playing = new Dictionary<uint, (GameObject, string)>();
    public static readonly Dictionary<string, float> globalRTPCs = new Dictionary<string, float>();
    public static readonly Dictionary<(GameObject, string), float> rtpcs = new Dictionary<(GameObject, string), float>();
    public static readonly Dictionary<(GameObject, string), string> switches = new Dictionary<(GameObject, string), string>();
    public static readonly Dictionary<string, string> states = new Dictionary<string, string>();
    static readonly Dictionary<uint, (AkCallbackManager.EventCallback callback, object cookie)> endCallbacks = new Dictionary<uint, (AkCallbackManager.EventCallback, object)>();
    static uint lastPlayingID;

    /// <summary>
    /// Every call succeeds with a fresh nonzero id, even for an event name nothing defines, where
    /// the real engine returns 0 on failure.
    /// </summary>
    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID, uint in_uFlags = 0, AkCallbackManager.EventCallback in_pfnCallback = null, object in_pCookie = null)
    {
        playing[++lastPlayingID] = (in_gameObjectID, in_pszEventName);
        if ((in_uFlags & (uint)AkCallbackType.AK_EndOfEvent) != 0 && in_pfnCallback != null) endCallbacks[lastPlayingID] = (in_pfnCallback, in_pCookie);
        return lastPlayingID;
    }

    // Ends the instance and calls the end-of-event callback it asked for.
    public static void StopPlayingID(uint in_playingID)
    {
        // Nothing plays, so an instance never ends on its own as a real one does when its sound
        // finishes. The end-of-event callback therefore comes only from here, at once and with
        // null info.
        if (!playing.Remove(in_playingID)) return;
        if (endCallbacks.Remove(in_playingID, out var end)) end.callback(end.cookie, AkCallbackType.AK_EndOfEvent, null);
    }

    public static void StopAll(GameObject in_gameObjectID)
    {
        foreach (var id in playing.Where(p => p.Value.gameObject == in_gameObjectID).Select(p => p.Key).ToList()) StopPlayingID(id);
    }

    public static void StopAll()
    {
        foreach (var id in playing.Keys.ToList()) StopPlayingID(id);
    }

    public static void SetRTPCValue(string in_pszRtpcName, float in_value) => globalRTPCs[in_pszRtpcName] = in_value;
    public static void SetRTPCValue(string in_pszRtpcName, float in_value, GameObject in_gameObjectID) => rtpcs[(in_gameObjectID, in_pszRtpcName)] = in_value;
    public static void SetSwitch(string in_pszSwitchGroup, string in_pszSwitchState, GameObject in_gameObjectID) => switches[(in_gameObjectID, in_pszSwitchGroup)] = in_pszSwitchState;
    public static void SetState(string in_pszStateGroup, string in_pszState) => states[in_pszStateGroup] = in_pszState;

    internal static void Reset()
    {
        playing.Clear();
        endCallbacks.Clear();
        globalRTPCs.Clear();
        rtpcs.Clear();
        switches.Clear();
        states.Clear();
    }
}

namespace AK.Wwise
{
    public class Event
    {
        public string Name;

        public uint Post(GameObject gameObject) => AkUnitySoundEngine.PostEvent(Name, gameObject);

        public uint Post(GameObject gameObject, uint flags, AkCallbackManager.EventCallback callback, object cookie = null) =>
            AkUnitySoundEngine.PostEvent(Name, gameObject, flags, callback, cookie);
    }

    public class Switch
    {
        public string GroupName;
        public string Name;

        public void SetValue(GameObject gameObject) => AkUnitySoundEngine.SetSwitch(GroupName, Name, gameObject);
    }
}
