/*
 * Callback type carrying an int list result and a cancel flag.
 */
using System.Collections.Generic;

namespace Blaze.Diagnostics.UI.Controls
{
    public delegate void PinEntryControlCallback(IList<int> result, bool didCancel);
}
