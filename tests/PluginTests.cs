/*
 * Checks the NoWeeds plugin end to end. Each case writes a config file, loads the plugin the way
 * the loader does, and sets the server flag. It then calls one hooked game method on a level that
 * starts with 9 spread iterations and start position 7. The assertions read back what the patches
 * left on the level and on the enemy types. Every case rewrites the same config file and replaces
 * the shared NetworkManager.Singleton, so parallel test runs are turned off for the assembly.
 */
using Unity.Netcode;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    // Loads NoWeeds as the loader does, then the game calls the method on a level.
    static SelectableLevel Play(string config, bool server, string method, params EnemyType[] enemies)
    {
        Directory.CreateDirectory("BepInEx/config");
        // The file is written before the plugin is created because the BaseUnityPlugin constructor
        // reads it into Config at that moment.
        File.WriteAllText("BepInEx/config/community.NoWeeds.cfg", config);
        new GameObject().AddComponent<NoWeeds.Plugin>();
        NetworkManager.Singleton = new() { IsServer = server };
        SelectableLevel level = new() { moldSpreadIterations = 9, moldStartPosition = 7 };
        // The trailing null entry makes every call also pass over an empty slot in the enemy list.
        level.Enemies = enemies.Select(e => new SpawnableEnemyWithRarity { enemyType = e }).Append(null).ToList();
        if (method == "LoadNewLevel") new RoundManager().LoadNewLevel(level);
        else typeof(StartOfRound).GetMethod(method).Invoke(new StartOfRound { levels = new[] { new SelectableLevel(), level } }, null);
        return level;
    }

    [Fact]
    public void LoadingReadsBothSettingsFromTheConfigFile()
    {
        EnemyType cadaver = new() { enemyName = "Cadaver Growths", spawningDisabled = true };
        // The file sets Disable = false, so the enemy that starts disabled is expected to end
        // enabled, and the cap of 4 replaces the level's 9 iterations.
        SelectableLevel level = Play("[Cadaver Growths]\nDisable = false\n[Vain Shrouds]\nMaxSpreadIterations = 4", true, "LoadNewLevel", cadaver);
        Assert.Equal((4, false), (level.moldSpreadIterations, cadaver.spawningDisabled));
    }

    [Fact]
    public void ServerBlocksOnlyCadaverGrowthsWhenALevelLoads()
    {
        GameObject ai = new() { activeSelf = false };
        ai.AddComponent<CadaverGrowthAI>();
        EnemyType byComponent = new() { enemyName = "Creeper", enemyPrefab = new() { children = { ai } } };
        EnemyType byName = new() { enemyName = "Cadaver Growths" };
        // This enemy has only a near-miss name and an empty prefab, so it matches neither by name
        // nor by component.
        EnemyType other = new() { enemyName = "Cadaver", enemyPrefab = new() };
        Play("", true, "LoadNewLevel", byComponent, byName, other);
        // A second load on a fresh level, whose Enemies list is null, must finish without
        // throwing.
        new RoundManager().LoadNewLevel(new SelectableLevel());
        Assert.Equal((true, true, false), (byComponent.spawningDisabled, byName.spawningDisabled, other.spawningDisabled));
    }

    [Theory]
    [InlineData("-1", "LoadNewLevel", 9, 7)]
    [InlineData("0", "LoadNewLevel", 0, -1)]
    [InlineData("12", "LoadNewLevel", 9, 7)]
    [InlineData("4", "SetPlanetsMold", 4, 7)]
    [InlineData("4", "LoadPlanetsMoldSpreadData", 4, 7)]
    public void ServerCapsVainShroudsWhenALevelLoadsOrTheGameSetsOrLoadsMold(string cap, string method, int iterations, int start)
    {
        SelectableLevel level = Play("[Vain Shrouds]\nMaxSpreadIterations = " + cap, true, method);
        Assert.Equal((iterations, start), (level.moldSpreadIterations, level.moldStartPosition));
    }

    [Theory]
    [InlineData("LoadNewLevel")]
    [InlineData("SetPlanetsMold")]
    [InlineData("LoadPlanetsMoldSpreadData")]
    public void ClientChangesNothing(string method)
    {
        EnemyType cadaver = new() { enemyName = "Cadaver Growths" };
        // With IsServer false, even a cap of 0 must leave the 9 iterations in place, and the
        // Cadaver Growths enemy must stay enabled.
        Assert.Equal(9, Play("[Vain Shrouds]\nMaxSpreadIterations = 0", false, method, cadaver).moldSpreadIterations);
        Assert.False(cadaver.spawningDisabled);
    }
}
