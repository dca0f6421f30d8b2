using System.Collections.Generic;
using UnityEngine;

namespace Transactions
{
    /// <summary>
    /// Keeps the transactions of one kind that are still to be carried out, by their key, and
    /// writes their string forms to the player's prefs under the controller's name, so they are
    /// not lost when the game closes before they are done. A transaction added again under the
    /// same key replaces the earlier one.
    /// </summary>
    public class TransactionController<T>
    {
        private const string PREFS_PREFIX = "Transactions.";
        private const char SEPARATOR = '\n';

        private readonly string name;
        private readonly Dictionary<string, ITransaction<T>> pending = new Dictionary<string, ITransaction<T>>();

        public TransactionController(string name)
        {
            this.name = name;
        }

        public void AddTransaction(ITransaction<T> transaction)
        {
            if (transaction == null)
            {
                return;
            }
            pending[transaction.GetKey()] = transaction;
            Store();
        }

        private void Store()
        {
            List<string> entries = new List<string>();
            foreach (KeyValuePair<string, ITransaction<T>> transaction in pending)
            {
                entries.Add(transaction.Value.Stringify());
            }
            PlayerPrefs.SetString(PREFS_PREFIX + name, string.Join(SEPARATOR.ToString(), entries));
            PlayerPrefs.Save();
        }
    }
}
