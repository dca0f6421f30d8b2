// Stand-in helper for the DeltaDNA SDK: one event as DDNA.RecordEvent took it, kept so a test can read it.
using System.Collections.Generic;

namespace DeltaDNA
{
    public sealed class RecordedEvent
    {
        internal RecordedEvent(string name, IReadOnlyDictionary<string, object> parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; private set; }

        public IReadOnlyDictionary<string, object> Parameters { get; private set; }
    }
}
