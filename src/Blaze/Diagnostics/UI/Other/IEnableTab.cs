/*
 * Contract exposing only a read-only enabled flag for a tab.
 */
namespace Blaze.Diagnostics.UI.Other
{
    public interface IEnableTab
    {
        bool IsEnabled { get; }
    }
}
