// Stand-in for DeltaDNA.GameEvent<T> and GameEvent (DeltaDNA SDK): an event name with its parameters.
using System;
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent<T> where T : GameEvent<T>
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public GameEvent(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("An event needs a name", "name");
            }
            Name = name;
        }

        public string Name { get; private set; }

        public IReadOnlyDictionary<string, object> Parameters
        {
            get { return parameters; }
        }

        public T AddParam(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            parameters[key] = value;
            return (T)this;
        }
    }

    public class GameEvent : GameEvent<GameEvent>
    {
        public GameEvent(string name) : base(name)
        {
        }
    }
}
