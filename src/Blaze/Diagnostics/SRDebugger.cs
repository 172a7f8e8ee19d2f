/*
 * Declares the shared callback delegates and two enums for the debug tooling. The enum values are
 * explicit, so reordering members keeps their numbers.
 */
using System;
using UnityEngine;

namespace Blaze.Diagnostics
{
    public delegate void ActionCompleteCallback(bool success);

    public delegate void PinnedUiCanvasCreated(RectTransform canvasTransform);

    public delegate void VisibilityChangedDelegate(bool isVisible);

    public enum ConsoleAlignment
    {
        Top = 0,
        Bottom = 1,
    }

    public enum DefaultTabs
    {
        SystemInformation = 0,
        Options = 1,
        Console = 2,
        Profiler = 3,
    }
}
