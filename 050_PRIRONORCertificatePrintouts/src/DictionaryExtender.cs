/*
 * Adds every entry of one dictionary to another and does nothing when either dictionary is null.
 */
using System.Collections.Generic;

namespace PRIRONOR.CertificatePrintouts
{
    public static class DictionaryExtender
    {
        public static void CopyTo<TKey, TValue>(
            this IDictionary<TKey, TValue> source, IDictionary<TKey, TValue> target)
        {
            if (source == null || target == null)
                return;

            foreach (var p in source)
            {
                // Add throws ArgumentException when the target already holds the key.
                target.Add(p.Key, p.Value);
            }
        }
    }
}
