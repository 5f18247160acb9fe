/*
 * Base of a chain of handlers: each turns a value into a list of items or hands it to its
 * successor, which must be set before use.
 */
using System.Collections.Generic;
using System.Collections;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Expand {
    internal abstract class AbstractExpandHandler {
        protected AbstractExpandHandler m_successor;
        internal AbstractExpandHandler Successor {
            set { m_successor = value; }
        }
        internal abstract IEnumerable<object> Process (object value);
    }
}
