// The start: loads NoWeeds as the loader does, joins as host (or client), plays the game's part.
using Unity.Netcode;
using UnityEngine;

// Adding the plugin runs its Awake through the stub's AddComponent, so whatever Awake sets up is
// done before any game method below is called.
new GameObject().AddComponent<NoWeeds.Plugin>();
// With no arguments, or with a first argument other than "client", this run acts as server;
// passing client makes IsServer false.
NetworkManager.Singleton = new() { IsServer = args.Length == 0 || args[0] != "client" };

GameObject ai = new() { activeSelf = false };
ai.AddComponent<CadaverGrowthAI>();
// The Creeper carries CadaverGrowthAI only on an inactive child of its prefab, the second enemy
// has just the matching name and no prefab, and the Rock Crab has neither.
EnemyType[] enemies = { new() { enemyName = "Creeper", enemyPrefab = new() { children = { ai } } }, new() { enemyName = "Cadaver Growths" }, new() { enemyName = "Rock Crab" } };
// Level i gets 3i+2 spread iterations and start position i, so Ashfall has 2/0, Brine 5/1, Cinder
// 8/2 and Dunmore 11/3; Dunmore gets no enemy list because there are only three enemies.
SelectableLevel[] levels = new[] { "Ashfall", "Brine", "Cinder", "Dunmore" }.Select((name, i) => new SelectableLevel
{
    PlanetName = name,
    moldSpreadIterations = 3 * i + 2,
    moldStartPosition = i,
    Enemies = i < enemies.Length ? new() { new() { enemyType = enemies[i] } } : null,
}).ToArray();

StartOfRound round = new() { levels = levels };
round.SetPlanetsMold();
round.LoadPlanetsMoldSpreadData();
foreach (SelectableLevel level in levels) new RoundManager().LoadNewLevel(level);
foreach (SelectableLevel level in levels)
    Console.WriteLine($"{level.PlanetName}: mold spread iterations {level.moldSpreadIterations}, start position {level.moldStartPosition}");
foreach (EnemyType enemy in enemies) Console.WriteLine($"{enemy.enemyName}: spawning disabled {enemy.spawningDisabled}");
