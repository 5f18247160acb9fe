/*
 * Expands a Hashtable into the values of its entries, leaving the keys out, and passes other
 * values to its successor.
 */
using System.Collections;
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Expand {
    internal class HashTableExpandHandler : AbstractExpandHandler {
        internal override IEnumerable<object> Process (object value) {
            // This runs before the IEnumerable handler, which would give DictionaryEntry pairs for
            // a Hashtable; items follow the table's enumeration order.
            if (typeof (Hashtable).IsInstanceOfType (value) == false) {
                return m_successor.Process (value);
            }
            IDictionaryEnumerator dictionaryEnumerator = ((Hashtable)value).GetEnumerator ();
            List<object> expandedValues = new List<object> ();
            while (dictionaryEnumerator.MoveNext ()) {
                expandedValues.Add (dictionaryEnumerator.Value);
            }
            return expandedValues;
        }
    }
}
