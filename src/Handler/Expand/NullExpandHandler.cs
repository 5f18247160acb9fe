/*
 * First link of the expand chain: null expands to an empty list, so no later handler gets null;
 * every other value goes on.
 */
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Expand {
    internal class NullExpandHandler : AbstractExpandHandler {
        internal override IEnumerable<object> Process (object value) {
            if (value != null) {
                return m_successor.Process (value);
            }
            return new List<object> ();
        }
    }
}
