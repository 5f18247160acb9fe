/*
 * A pending copy step: a destination object with the properties to fill, and a source object with
 * the properties to read. The copy loop dequeues each entry and looks up a source property for
 * every destination property name. Entries come from each expanded input item and from handlers
 * such as DefaultPropertyHandler for nested objects.
 */
using System.Reflection;
namespace ObjectTransposeApi.Structure {
    internal class QueueStructure {
        private PropertyInfo[] m_destinationPropertyInfos;
        private PropertyInfo[] m_sourcePropertyInfos;
        private object m_destination;
        private object m_source;
        internal QueueStructure (object destination, PropertyInfo[] destinationPropertyInfos, object source,
            PropertyInfo[] sourcePropertyInfos) {
            m_destination = destination;
            m_destinationPropertyInfos = destinationPropertyInfos;
            m_source = source;
            m_sourcePropertyInfos = sourcePropertyInfos;
        }
        internal object Destination {
            get { return m_destination; }
        }
        internal PropertyInfo[] DestinationPropertyInfos {
            get { return m_destinationPropertyInfos; }
        }
        internal object Source {
            get { return m_source; }
        }
        internal PropertyInfo[] SourcePropertyInfos {
            get { return m_sourcePropertyInfos; }
        }
    }
}
