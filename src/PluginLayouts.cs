/*
 * Holds one shared PluginTestLayout instance, which the static constructor creates once, before
 * the class is first used.
 */
using Maps.Plugins.Interfaces.Services;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    /// <summary>
    /// container for plugin layouts
    /// </summary>
    public static class PluginLayouts
    {
        static PluginLayouts()
        {
            PluginTestLayout = new PluginTestLayout();
        }

        public static ILayout PluginTestLayout { get; private set; }
    }
}
