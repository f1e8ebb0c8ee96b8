// Stand-in for the game's types; the hooked methods are kept from inlining, so their patches run.
using System.Runtime.CompilerServices;
using UnityEngine;

public class EnemyType
{
    public string enemyName;
    public GameObject enemyPrefab;
    public bool spawningDisabled;
}

public class SpawnableEnemyWithRarity
{
    public EnemyType enemyType;
}

public class SelectableLevel
{
    public string PlanetName;
    public List<SpawnableEnemyWithRarity> Enemies;
    public int moldSpreadIterations, moldStartPosition;
}

public class CadaverGrowthAI : MonoBehaviour
{
}

public class RoundManager
{
    /// <summary>
    /// The body is empty here, unlike the game's level loading, so only patches on it act.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LoadNewLevel(SelectableLevel newLevel) { }
}

public class StartOfRound
{
    public SelectableLevel[] levels;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetPlanetsMold() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LoadPlanetsMoldSpreadData() { }
}
