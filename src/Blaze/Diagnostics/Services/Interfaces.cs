/*
 * Declares the service contracts of the debug tooling: bug report sending with a completion
 * callback and an optional progress callback, the debug camera, panel visibility and tabs, the
 * trigger, the docked console, PIN entry, pinned options, option containers, profiler timings and
 * system information. Delegates declared alongside them carry console updates and bug report
 * progress and outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Blaze.Diagnostics.Internal;
using Blaze.Diagnostics.UI;
using Blaze.Diagnostics.UI.Controls;
using UnityEngine;
using Ionic.Zip;

namespace Blaze.Diagnostics.Services
{
    public delegate void ConsoleUpdatedEventHandler(IConsoleService console);

    public delegate void BugReportProgressCallback(float progress);
    public delegate void BugReportCompleteCallback(bool didSucceed, string errorMessage);

    public interface IBugReportService
    {
        /// <summary>
        /// progressCallback defaults to null, so callers may leave out progress reporting, while
        /// completeHandler has no default.
        /// </summary>
        void SendBugReport(BugReport report, BugReportCompleteCallback completeHandler, BugReportProgressCallback progressCallback = null);
    }

    public interface IDebugCameraService
    {
        Camera Camera { get; }
    }

    public interface IDebugPanelService
    {
        bool IsLoaded { get; }
        bool IsVisible { get; set; }
        /// <summary>
        /// Nullable, so the property can report that no default tab is active.
        /// </summary>
        DefaultTabs? ActiveTab { get; }

        /// <summary>
        /// Handlers receive the sending service and a bool, in that order.
        /// </summary>
        event Action<IDebugPanelService, bool> VisibilityChanged;

        void Unload();
        void OpenTab(DefaultTabs tab);
    }

    public interface IDebugTriggerService
    {
        bool IsEnabled { get; set; }
        PinAlignment Position { get; set; }
    }

    public interface IDockConsoleService
    {
        bool IsVisible { get; set; }
        bool IsExpanded { get; set; }
        ConsoleAlignment Alignment { get; set; }
    }

    /// <summary>
    /// delegate for events that require a code to be entered.
    /// </summary>
    /// <param name="validPinEntered">Was the correct PIN entered?</param>
    public delegate void PinEntryCompleteCallback(bool validPinEntered);

    public interface IPinEntryService
    {
        bool IsShowingKeypad { get; }
        /// <summary>
        /// allowCancel defaults to true, so the keypad can be cancelled unless callers pass false.
        /// </summary>
        void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback, bool allowCancel = true);

        /// <summary>
        /// Marked Obsolete, so calls to this overload raise a compiler warning.
        /// </summary>
        [Obsolete("blockInput param is deprecated (and ignored), please use overload without it.")]
        void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback, bool blockInput, bool allowCancel);
    }

    public interface IPinnedUIService
    {
        event Action<OptionDefinition, bool> OptionPinStateChanged;
        event Action<RectTransform> OptionsCanvasCreated;

        bool IsProfilerPinned { get; set; }

        bool HasPinned(OptionDefinition option);
        /// <summary>
        /// order defaults to -1 when the caller gives no position.
        /// </summary>
        void Pin(OptionDefinition option, int order = -1);
        void Unpin(OptionDefinition option);
        void UnpinAll();
    }

    public interface IOptionsService
    {
        event EventHandler OptionsUpdated;
        event EventHandler<PropertyChangedEventArgs> OptionsValueUpdated;

        ICollection<OptionDefinition> Options { get; }

        void AddContainer(object obj);
        void RemoveContainer(object obj);
    }

    public struct ProfilerFrame
    {
        /// <summary>
        /// A mutable struct, so changing a copy does not change the original.
        /// </summary>
        public double FrameTime;
        public double RenderTime;
        public double UpdateTime;
        public double OtherTime;
    }

    public interface IProfilerService
    {
        float AverageFrameTime { get; }
        float LastFrameTime { get; }

        CircularBuffer<ProfilerFrame> FrameBuffer { get; }
    }

    public interface ISystemInformationService
    {
        IEnumerable<string> GetCategories();
        IList<InfoEntry> GetInfo(string category);

        /// <summary>
        /// Without a category argument the entry goes under "Default".
        /// </summary>
        void Add(InfoEntry info, string category = "Default");

        /// <summary>
        /// Returns two levels of string-keyed dictionaries, and includePrivate defaults to false.
        /// </summary>
        Dictionary<string, Dictionary<string, object>> CreateReport(bool includePrivate = false);

    }
}
