/*
 * Constants for the plugin's identifier, name and version, used by the attribute and Harmony.
 */
namespace NoWeeds
{
    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "community.NoWeeds";
        public const string PLUGIN_NAME = "NoWeeds";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
