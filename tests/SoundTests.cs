/*
 * Checks the sound scripts against the sound engine's record of what is playing, which switches
 * and RTPCs are set, and on which object. Animation-event methods are called by name with
 * SendMessage. Heard lists the playing event names in ascending id order, and the player test
 * shows each new play gets the next id.
 */
using System.Linq;
using AK.Wwise;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Animation events are fired with SendMessage, as the engine fires them.
public class SoundTests : EngineTest
{
    static string[] Heard() => AkUnitySoundEngine.playing.OrderBy(p => p.Key).Select(p => p.Value.eventName).ToArray();

    static Event Sound(string name) => new Event { Name = name };

    [Fact]
    public void EnemySoundsScript_OneChaseAtATime_UntilItEndsOrAnotherSoundCutsIt()
    {
        var enemy = Make("Enemy");
        var sounds = enemy.AddComponent<EnemySoundsScript>();
        (sounds.IdleEvent, sounds.ChaseEvent, sounds.KeupEvent, sounds.HitEvent, sounds.DeathEvent) = (Sound("Idle"), Sound("Chase"), Sound("Keup"), Sound("Hit"), Sound("Death"));

        enemy.SendMessage("PlayChaseSound");
        var chase = AkUnitySoundEngine.playing.Keys.Single();
        enemy.SendMessage("PlayChaseSound");
        // A second chase request while one is playing keeps the same instance.
        Assert.Equal(chase, AkUnitySoundEngine.playing.Keys.Single());
        // Stopping the chase logs its finish callback, and a later request starts a fresh chase.
        Assert.Contains("Chase sound finished playing.", Log(() => AkUnitySoundEngine.StopAll(enemy)));
        enemy.SendMessage("PlayChaseSound");
        Assert.Equal(new[] { "Chase" }, Heard());

        foreach (var cut in new[] { "Idle", "Keup", "Hit", "Death" })
        {
            enemy.SendMessage("PlayChaseSound");
            enemy.SendMessage("Play" + cut + "Sound");
            // Starting any other sound over a chase stops the chase and leaves only the new sound.
            Assert.Equal(new[] { cut }, Heard());
            AkUnitySoundEngine.StopAll();
        }
    }

    [Fact]
    public void PlayerSounds_EachRestartCutsOnlyItsOwnInstance()
    {
        var player = Make("Player");
        var sounds = player.AddComponent<PlayerSounds>();
        (sounds.KeupEvent, sounds.HitEvent, sounds.DeathEvent, sounds.HitByCarEvent, sounds.DancePlayerEvent) = (Sound("Keup"), Sound("Hit"), Sound("Death"), Sound("HitByCar"), Sound("Dance"));

        var names = new[] { "Keup", "Hit", "Death", "HitByCar", "Dance" };
        foreach (var name in names) player.SendMessage("Play" + name + "Sound");

        foreach (var name in names)
        {
            var before = AkUnitySoundEngine.playing.Keys.Order().ToArray();
            player.SendMessage("Play" + name + "Sound");
            // Each replay removes the oldest id and adds the next one, so a restart stops only its
            // own instance. The names replay in the order they first played, so the oldest id here
            // is each time the sound being restarted.
            Assert.Equal(before.Skip(1).Append(before.Max() + 1), AkUnitySoundEngine.playing.Keys.Order());
        }
        // After the replays, the playing names are back in their first order.
        Assert.Equal(names, Heard());
    }

    [Fact]
    public void MusicController_TogglesTheGlobalMusicVolume()
    {
        var music = Make("Music Button").AddComponent<MusicController>();

        music.ToggleMusic();
        Assert.Equal(0f, AkUnitySoundEngine.globalRTPCs["MusicVolume"]);
        music.ToggleMusic();
        // Toggling sets the global MusicVolume to 0 and then back to 10.
        Assert.Equal(10f, AkUnitySoundEngine.globalRTPCs["MusicVolume"]);
    }

    [Fact]
    public void MusicManager_SetsItsVolume_ThenPlaysTheMusic()
    {
        var manager = Make("Music").AddComponent<MusicManager>();
        manager.playMusicEvent = Sound("Play_Music");

        // One frame starts the manager, which logs, sets its own MusicVolume to 19 and posts
        // Play_Music on its object.
        Assert.Contains("Music started playing.", Log(() => Engine.Step(0.02f)));

        Assert.Equal(19f, MusicVolumeOn(manager.gameObject));
        Assert.Equal((manager.gameObject, "Play_Music"), Assert.Single(AkUnitySoundEngine.playing.Values));
    }

    // As in Wwise, a value set on the object comes before the global one.
    static float MusicVolumeOn(GameObject gameObject) =>
        AkUnitySoundEngine.rtpcs.TryGetValue((gameObject, "MusicVolume"), out var own) ? own : AkUnitySoundEngine.globalRTPCs["MusicVolume"];

    [Fact]
    public void MusicVolumeSlider_TheMusicFollowsTheSlider()
    {
        var music = Make("Music").AddComponent<MusicManager>();
        Engine.Step(0.02f);
        var volume = Make("Volume").AddComponent<MusicVolumeSlider>();
        volume.musicSlider = volume.gameObject.AddComponent<Slider>();
        volume.musicSlider.value = 7f;

        volume.SetMusicVolume();

        // The slider's 7 reaches the manager's object as its own MusicVolume, replacing the 19 set
        // at start.
        Assert.Equal(7f, MusicVolumeOn(music.gameObject));
    }

    [Fact]
    public void FootstepSound_SwitchesOnTheSurfaceBelow_AndIgnoresWeakClips()
    {
        var terrain = Make("Terrain").AddComponent<Terrain>();
        // A 30-unit-wide terrain over a 3-column alphamap gives one column per 10 units. At x=5,
        // column 0's strongest weight, 0.6, is layer 0; at x=15 it is 0.7 on layer 1; at x=25 it
        // is 0.6 on layer 2. The checks below expect Grass, Tile and Concrete in that order.
        terrain.terrainData = new TerrainData { size = new Vector3(30, 0, 10), alphamaps = new float[1, 3, 3] { { { 0.6f, 0.3f, 0.1f }, { 0.2f, 0.7f, 0.1f }, { 0.1f, 0.3f, 0.6f } } } };
        Box(Make("Plate", new Vector3(-5, -0.5f, 0), "Metal"), new Vector3(2, 1, 2));
        Box(Make("Slab", new Vector3(-10, -0.5f, 0), "Concrete"), new Vector3(2, 1, 2));
        var player = Make("Player", new Vector3(-5, 0, 0));
        var steps = player.AddComponent<FootstepSound>();
        (steps.footstepEvent, steps.landingFootEvent, steps.superLandingEvent) = (Sound("Footstep"), Sound("Land"), Sound("SuperLand"));
        foreach (var surface in new[] { "Concrete", "Grass", "Tile", "Metal" })
        {
            // Fills each public switch field by its lowercased name, such as metalSwitch, with a
            // Surface switch named after that surface.
            typeof(FootstepSound).GetField(surface.ToLower() + "Switch").SetValue(steps, new Switch { GroupName = "Surface", Name = surface });
        }
        Engine.Step(0.02f);
        var strong = new AnimationEvent { animatorClipInfo = new AnimatorClipInfo { weight = 1f } };
        // Clip weights of 1 and 0.5 separate the events that should sound from those that should
        // not.
        var weak = new AnimationEvent { animatorClipInfo = new AnimatorClipInfo { weight = 0.5f } };
        string Surface(float x, string animationEvent)
        {
            player.transform.position = new Vector3(x, 0, 0);
            player.SendMessage(animationEvent, strong);
            return AkUnitySoundEngine.switches[(player, "Surface")];
        }

        // The metal plate and the concrete slab under the player decide the surface there, so only
        // x=5, 15 and 25 read the terrain.
        Assert.Equal("Metal", Surface(-5, "OnFootstep"));
        Assert.Equal("Concrete", Surface(-10, "OnLand"));
        Assert.Equal("Grass", Surface(5, "OnFootstep"));
        Assert.Equal("Tile", Surface(15, "OnFootstep"));
        Assert.Equal("Concrete", Surface(25, "OnFootstep"));
        player.SendMessage("OnSuperLand", strong);
        Assert.Equal(new[] { "Footstep", "Land", "Footstep", "Footstep", "Footstep", "SuperLand" }, Heard());
        // The footsteps leave FootVolume at 10 on the player.
        Assert.Equal(10f, AkUnitySoundEngine.rtpcs[(player, "FootVolume")]);

        AkUnitySoundEngine.StopAll();
        player.transform.position = new Vector3(-5, 0, 0);
        foreach (var animationEvent in new[] { "OnFootstep", "OnLand", "OnSuperLand" }) player.SendMessage(animationEvent, weak);
        Assert.Empty(Heard());
        // Weak events on the metal plate play nothing and leave the switch at Concrete from the
        // last strong step, so the switch is not updated either.
        Assert.Equal("Concrete", AkUnitySoundEngine.switches[(player, "Surface")]);
    }
}
