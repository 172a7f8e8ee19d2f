using System;

namespace Blaze.Diagnostics.Internal
{
    /// <summary>
    /// One entry of the debug console's options: a name and the action it runs.
    /// </summary>
    public class OptionDefinition
    {
        public OptionDefinition(string name, Action callback)
        {
            Name = name;
            Callback = callback;
        }

        public string Name { get; private set; }

        public Action Callback { get; private set; }
    }
}
