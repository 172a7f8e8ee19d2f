/*
 * Groups the resource paths of the debug console prefabs as constants. All five share the
 * DevConsole/Prefabs prefix, so moving that folder means editing each one.
 */
using Blaze.Logging;

namespace Blaze.Diagnostics
{
    public static class SRDebugPaths
    {
        public const string DataControlsResourcesPath = "DevConsole/Prefabs/Options";
        public const string TriggerPrefabPath = "DevConsole/Prefabs/Trigger";
        public const string DebugPanelPrefabPath = "DevConsole/Prefabs/DebugPanel";
        public const string PinnedUIPrefabPath = "DevConsole/Prefabs/PinnedUI";
        public const string PinEntryPrefabPath = "DevConsole/Prefabs/PinEntry";
    }
}
