/*
 * Final link of the expand chain: it never calls a successor and wraps any value it gets in a
 * one-item list.
 */
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Expand {
    internal class DefaultExpandHandler : AbstractExpandHandler {
        internal override IEnumerable<object> Process (object value) {
            return new List<object> () {value};
        }
    }
}
