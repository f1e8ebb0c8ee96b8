/*
 * Reads two settings at startup and, through Harmony patches that act only on the server, changes
 * level data before the game uses it. Before a level loads, the Cadaver Growth enemy type's spawn
 * flag is set to match the setting and that level's mold spread count is capped. After the game
 * sets or loads mold data for all planets, the cap is applied to every level again, so the game's
 * own values are replaced. The static config entries are shared by all of these paths.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using Unity.Netcode;
using UnityEngine;

namespace NoWeeds
{
    [BepInPlugin(PluginInfo.PLUGIN_GUID, PluginInfo.PLUGIN_NAME, PluginInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Assigned in Awake before patching, so patch code never reads these as null.
        /// </summary>
        internal static ManualLogSource Log;
        internal static ConfigEntry<bool> DisableCadaver;
        internal static ConfigEntry<int> VainMax;

        void Awake()
        {
            Log = Logger;

            DisableCadaver = Config.Bind("Cadaver Growths", "Disable", true,
                "true = Cadaver Growths (the plants that overrun indoor hallways) no longer spawn." +
                " Cadaver Blooms cannot appear either, since they hatch from those plants.");

            VainMax = Config.Bind("Vain Shrouds", "MaxSpreadIterations", -1,
                "Outdoor weeds that attract the Kidnapper Fox." +
                " -1 = vanilla behaviour, 0 = no Vain Shrouds (and therefore no fox), a value > 0 = caps how far they spread on each moon.");

            // Patching comes after the Bind calls because the patches read the config values.
            new Harmony(PluginInfo.PLUGIN_GUID).PatchAll(typeof(Patches));
            Log.LogInfo("NoWeeds loaded: Cadaver Growths disabled = " + DisableCadaver.Value +
                        ", Vain Shrouds max spread = " + VainMax.Value);
        }

        // False on clients; only the server applies the overrides.
        internal static bool IsServer()
        {
            return NetworkManager.Singleton != null && NetworkManager.Singleton.IsServer;
        }

        // Match by prefab component (locale / rename proof), fall back to the English name.
        internal static bool IsCadaverGrowth(EnemyType t)
        {
            if (t == null) return false;
            // Passing true also finds the component on inactive child objects of the prefab.
            if (t.enemyPrefab != null && t.enemyPrefab.GetComponentInChildren<CadaverGrowthAI>(true) != null)
                return true;
            return t.enemyName == "Cadaver Growths";
        }

        internal static void ApplyCadaver(SelectableLevel level)
        {
            if (level == null || level.Enemies == null) return;
            foreach (SpawnableEnemyWithRarity s in level.Enemies)
            {
                if (s == null || !IsCadaverGrowth(s.enemyType)) continue;
                // Writes and logs only on a change, so repeated level loads stay quiet. It writes
                // in both directions, so a false setting also clears the disabled flag.
                if (s.enemyType.spawningDisabled != DisableCadaver.Value)
                {
                    s.enemyType.spawningDisabled = DisableCadaver.Value;
                    Log.LogInfo((DisableCadaver.Value ? "Cadaver Growths blocked" : "Cadaver Growths allowed") + " on " + level.PlanetName);
                }
            }
        }

        internal static void ApplyVain(SelectableLevel level)
        {
            if (level == null) return;
            int cap = VainMax.Value;
            // Any negative value leaves the level untouched, not only -1.
            if (cap < 0) return; // vanilla
            if (cap == 0)
            {
                level.moldSpreadIterations = 0;
                // Zero spread alone would still leave a start position, so that is cleared too.
                level.moldStartPosition = -1;
            }
            else if (level.moldSpreadIterations > cap)
            {
                level.moldSpreadIterations = cap;
            }
        }

        internal static void ApplyVainAll(StartOfRound sor)
        {
            if (sor == null || sor.levels == null) return;
            foreach (SelectableLevel level in sor.levels) ApplyVain(level);
        }
    }

    internal static class Patches
    {
        // Runs before LoadNewLevel.
        [HarmonyPatch(typeof(RoundManager), "LoadNewLevel")]
        [HarmonyPrefix]
        static void BeforeLoadNewLevel(SelectableLevel newLevel)
        {
            // A prefix runs before the game reads the level's enemies and mold settings.
            if (!Plugin.IsServer()) return;
            Plugin.ApplyCadaver(newLevel);
            Plugin.ApplyVain(newLevel);
        }

        [HarmonyPatch(typeof(StartOfRound), "SetPlanetsMold")]
        [HarmonyPostfix]
        static void AfterSetPlanetsMold(StartOfRound __instance)
        {
            // Runs after the game assigns mold to the planets, so the cap replaces its values.
            if (Plugin.IsServer()) Plugin.ApplyVainAll(__instance);
        }

        [HarmonyPatch(typeof(StartOfRound), "LoadPlanetsMoldSpreadData")]
        [HarmonyPostfix]
        static void AfterLoadMold(StartOfRound __instance)
        {
            if (Plugin.IsServer()) Plugin.ApplyVainAll(__instance);
        }
    }
}
