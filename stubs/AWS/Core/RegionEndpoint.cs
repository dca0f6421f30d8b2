// Stand-in for Amazon.RegionEndpoint (AWS SDK for Unity): regions known by their system names.
using System.Collections.Generic;

namespace Amazon
{
    public class RegionEndpoint
    {
        static readonly Dictionary<string, RegionEndpoint> bySystemName = new Dictionary<string, RegionEndpoint>();

        public static readonly RegionEndpoint EUWest1 = GetBySystemName("eu-west-1");

        RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }

        public string SystemName { get; private set; }

        /// <summary>The region of that name; a name not met before makes a new region, as the SDK does.</summary>
        public static RegionEndpoint GetBySystemName(string systemName)
        {
            lock (bySystemName)
            {
                RegionEndpoint region;
                if (!bySystemName.TryGetValue(systemName, out region))
                {
                    region = new RegionEndpoint(systemName);
                    bySystemName.Add(systemName, region);
                }
                return region;
            }
        }

        public override string ToString()
        {
            return SystemName;
        }
    }
}
