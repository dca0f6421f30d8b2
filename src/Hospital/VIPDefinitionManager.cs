/*
 * Hands out VIP bios from a VIPDatabase without repeats until the pool is used up. Awake flattens
 * the database into string keys of the form gender/race/bio, and freeVIPIDs holds indexes into
 * that key list that are still unused. GetVIPBIO draws a random free index, removes it and refills
 * the pool when it runs out. SaveToString and LoadFromString persist the free indexes between
 * sessions.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Hospital
{
    public class VIPDefinitionManager : MonoBehaviour
    {
        #region FIELDS

        [SerializeField]
        private VIPDatabase VIPdatabase;

        /// <summary>
        /// Indexes into VIPdefs not yet handed out; saved and loaded as a ';'-separated list.
        /// </summary>
        private List<int> freeVIPIDs = new List<int>();
        private List<string> VIPdefs = new List<string>();

        #endregion
        #region METHODS

        private void Awake()
        {
            CreateVIPdefs();
        }

        public string SaveToString()
        {
            StringBuilder bld = new StringBuilder();
            for (int i = 0; i < freeVIPIDs.Count; i++)
            {
                bld.Append(freeVIPIDs[i]);
                if (i < freeVIPIDs.Count - 1)
                    bld.Append(";");
            }
            return bld.ToString();
        }

        /// <summary>
        /// Non-empty input replaces the pool with its parsed numbers, so "0;3;7" gives [0, 3, 7]; a
        /// part that is not an integer makes int.Parse throw. Empty or null input refills the pool
        /// with every index, which needs VIPdefs to be built in Awake first.
        /// </summary>
        public void LoadFromString(string str)
        {
            if (string.IsNullOrEmpty(str) == false)
            {
                string[] strFreeIDs = str.Split(';');
                freeVIPIDs.Clear();
                for (int i = 0; i < strFreeIDs.Length; i++)
                {
                    freeVIPIDs.Add(int.Parse(strFreeIDs[i]));
                }
            }
            else
            {
                GenerateFreeVIPIDs();
            }
            Debug.LogError("LOADED DEFINITIONS");
        }

        private void GenerateDefault()
        {
            GenerateFreeVIPIDs();
        }

        private void GenerateFreeVIPIDs()
        {
            freeVIPIDs.Clear();
            for (int i = 0; i < VIPdefs.Count; i++)
            {
                freeVIPIDs.Add(i);
            }
        }

        /// <summary>
        /// The bio loop stops at Length - 1, so the last bio of each race gets no key. For example,
        /// 2 genders with one race of 3 bios each give 0/0/0, 0/0/1, 1/0/0 and 1/0/1.
        /// </summary>
        private void CreateVIPdefs()
        {
            VIPdefs.Clear();
            for (int i = 0; i < VIPdatabase.VIPgender.Length; i++)
            {
                for (int j = 0; j < VIPdatabase.VIPgender[i].VIPrace.Length; j++)
                {
                    for (int k = 0; k < VIPdatabase.VIPgender[i].VIPrace[j].VIPbio.Length - 1; k++)
                    {
                        VIPdefs.Add(i + "/" + j + "/" + k);
                    }
                }
            }
        }

        /// <summary>
        /// If the chosen index is the last free one, the pool is refilled before the removal, so
        /// the refilled pool lacks it. With free [4], the draw takes 4, the pool refills to every
        /// index and then drops 4, so the next draw cannot repeat it straight away.
        /// </summary>
        public VIPDatabase.VIP_BIO GetVIPBIO()
        {
            if (VIPdefs.Count == 0)
            {
                CreateVIPdefs();
            }

            if (freeVIPIDs.Count == 0 )
            {
                GenerateFreeVIPIDs();
            }

            string VIPdefinition = string.Empty;
            int randint = GameState.RandomNumber(0, freeVIPIDs.Count);
            int VIPintdef = freeVIPIDs[randint];

            VIPdefinition = VIPdefs[VIPintdef];

            if (freeVIPIDs.Count <= 1)
            {
                GenerateFreeVIPIDs();
            }

            freeVIPIDs.Remove(VIPintdef);

            string[] VIPsplit = VIPdefinition.Split('/');
            return VIPdatabase.VIPgender[int.Parse(VIPsplit[0])].VIPrace[int.Parse(VIPsplit[1])].VIPbio[int.Parse(VIPsplit[2])];
        }

        /// <summary>
        /// Parses a key such as "1/0/2" back into gender, race and bio indexes; there is no range
        /// check, so a malformed key throws.
        /// </summary>
        public VIPDatabase.VIP_BIO GetVIPBIO(string str)
        {

            string[] VIPsplit = str.Split('/');
            return VIPdatabase.VIPgender[int.Parse(VIPsplit[0])].VIPrace[int.Parse(VIPsplit[1])].VIPbio[int.Parse(VIPsplit[2])];
        }

        public VIPDatabase GetVipDatabase()
        {
            return VIPdatabase;
        }
        #endregion
    }


}
