using System;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The biographies of the VIP clients, by sex (VIPgender) and then by race (VIPrace).
    /// VIPDefinitionManager hands them out.
    /// </summary>
    public class VIPDatabase : ScriptableObject
    {
        [Serializable]
        public class VIP_BIO
        {
            public string name;
            public string surname;
            public string occupation;
            public int age;
        }

        [Serializable]
        public class VIPRace
        {
            public VIP_BIO[] VIPbio = new VIP_BIO[0];
        }

        [Serializable]
        public class VIPGender
        {
            public VIPRace[] VIPrace = new VIPRace[0];
        }

        public VIPGender[] VIPgender = new VIPGender[0];
    }
}
