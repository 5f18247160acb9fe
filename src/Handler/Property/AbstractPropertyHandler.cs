/*
 * Base of a chain of property handlers: each fills one destination property or passes it on,
 * returning any nested objects left to copy.
 */
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Property {
    internal abstract class AbstractPropertyHandler {
        protected AbstractPropertyHandler m_successor;
        internal AbstractPropertyHandler Successor {
            set { m_successor = value; }
        }
        internal abstract IEnumerable<QueueStructure> Process (PropertyStructure propertyStructure);
    }
}
