/*
 * Drains an IEnumerator into a list and passes other values to its successor; the enumerator
 * itself is left at its end.
 */
using System;
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
using System.Collections;
namespace ObjectTransposeApi.Handler.Expand {
    internal class EnumeratorExpandHandler : AbstractExpandHandler {
        internal override IEnumerable<object> Process (object value) {
            if (typeof (IEnumerator).IsInstanceOfType (value) == false) {
                return m_successor.Process (value);
            }
            IEnumerator enumerator = (IEnumerator)value;
            List<object> expandedValues = new List<object> ();
            // Reset is tried so that items already passed are read again. An enumerator whose
            // Reset throws NotImplementedException or NotSupportedException is read from where it
            // stands instead.
            try {
                enumerator.Reset ();
            } catch (NotImplementedException) {
            } catch (NotSupportedException) {
            }
            while (enumerator.MoveNext ()) {
                expandedValues.Add (enumerator.Current);
            }
            return expandedValues;
        }
    }
}
