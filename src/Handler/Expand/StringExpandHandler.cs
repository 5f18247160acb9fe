/*
 * Keeps a string whole as a one-item list, since the IEnumerable handler later in the chain would
 * split it into characters; other values go on.
 */
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Expand {
    internal class StringExpandHandler : AbstractExpandHandler {
        internal override IEnumerable<object> Process (object value) {
            if (typeof (string).IsInstanceOfType (value) == false) {
                return m_successor.Process (value);
            }
            return new List<object> () {value};
        }
    }
}
