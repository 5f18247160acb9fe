/*
 * Expands any IEnumerable into a new list of its elements, read once in order, and passes every
 * other value to its successor.
 */
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
using System.Collections;
namespace ObjectTransposeApi.Handler.Expand {
    internal class EnumerableExpandHandler : AbstractExpandHandler {
        internal override IEnumerable<object> Process (object value) {
            // Strings, Hashtables and generic Dictionaries are taken earlier in the chain; other
            // dictionaries reaching here give their key-value entries as items.
            if (typeof (IEnumerable).IsInstanceOfType (value) == false) {
                return m_successor.Process (value);
            }
            IEnumerable enumerable = (IEnumerable)value;
            List<object> expandedValues = new List<object> ();
            foreach (var expandedValue in enumerable) {
                expandedValues.Add (expandedValue);
            }
            return expandedValues;
        }
    }
}
