/*
 * Contract for a keyed value that serializes itself to a string and parses such a string back into
 * T.
 */
using UnityEngine;


namespace Transactions
{
    public interface ITransaction<T>
    {
        string GetKey();
        string Stringify();
        T Parse(string unparsedData);
    }
}
