/*
 * Constant plugin identifiers, with the same string for the GUID and the name.
 */
namespace boonsapi
{
    // https://docs.bepinex.dev/articles/dev_guide/plugin_tutorial/2_plugin_start.html
    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "adventurersbook";
        public const string PLUGIN_NAME = "adventurersbook";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
