/*
 * Bundles what a property handler needs for one destination property: the destination object and
 * property, the source object and its matched property, an index mapper that may be null, and a
 * callback that expands a value through the expand chain. Its fields are set only in the
 * constructor. The copy loop builds one per matched property pair and hands it to the head of the
 * property chain.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
namespace ObjectTransposeApi.Structure {
    internal class PropertyStructure {
        /// <summary>
        /// The copy loop sets this to the null expand handler's Process, the head of the expand
        /// chain.
        /// </summary>
        private Func<object, IEnumerable<object>> m_expandCallback;
        private PropertyInfo m_destinationPropertyInfo;
        private PropertyInfo m_sourcePropertyInfo;
        private IndexMapper m_indexMapper;
        private object m_destination;
        private object m_source;
        internal PropertyStructure (Func<object, IEnumerable<object>> expandCallback, object destination,
            PropertyInfo destinationPropertyInfo, object source, PropertyInfo sourcePropertyInfo,
            IndexMapper indexMapper) {
            m_expandCallback = expandCallback;
            m_destination = destination;
            m_destinationPropertyInfo = destinationPropertyInfo;
            m_source = source;
            m_sourcePropertyInfo = sourcePropertyInfo;
            m_indexMapper = indexMapper;
        }
        internal Func<object, IEnumerable<object>> ExpandCallback {
            get { return m_expandCallback; }
        }
        internal object Destination {
            get { return m_destination; }
        }
        internal PropertyInfo DestinationPropertyInfo {
            get { return m_destinationPropertyInfo; }
        }
        internal object Source {
            get { return m_source; }
        }
        internal PropertyInfo SourcePropertyInfo {
            get { return m_sourcePropertyInfo; }
        }
        internal IndexMapper IndexMapper {
            get { return m_indexMapper; }
        }
    }
}
