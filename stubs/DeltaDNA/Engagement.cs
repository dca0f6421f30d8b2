// Stand-in for DeltaDNA.Engagement (DeltaDNA SDK): a decision point request and, once answered, its raw and parsed response.
using System;
using System.Collections.Generic;

namespace DeltaDNA
{
    public class Engagement
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public Engagement(string decisionPoint)
        {
            if (string.IsNullOrEmpty(decisionPoint))
            {
                throw new ArgumentException("An engagement needs a decision point", "decisionPoint");
            }
            DecisionPoint = decisionPoint;
        }

        public string DecisionPoint { get; private set; }

        /// <summary>The response as JSON text; null until the engagement is answered.</summary>
        public string Raw { get; private set; }

        /// <summary>The response parsed; null until the engagement is answered.</summary>
        public Dictionary<string, object> JSON { get; private set; }

        internal IReadOnlyDictionary<string, object> Parameters
        {
            get { return parameters; }
        }

        public Engagement AddParam(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            parameters[key] = value;
            return this;
        }

        internal void SetResponse(Dictionary<string, object> response)
        {
            JSON = response;
            Raw = EventParams.ToJson(response);
        }
    }
}
