/*
 * Names a pair of properties so that a destination property can be filled from a differently named
 * source property when the source has no property of the same name.
 */
namespace ObjectTransposeApi {
    /// <summary>
    /// Handles property mapping between serializable objects
    /// </summary>
    public class PropertyMapper {
        private string m_destinationName;
        private string m_sourceName;

        /// <summary>
        /// The destination name comes first, then the source name.
        /// </summary>
        public PropertyMapper(string destinationName, string sourceName) {
            m_destinationName = destinationName;
            m_sourceName = sourceName;
        }

        internal string DestinationName {
            get {
                return m_destinationName;
            }
        }

        internal string SourceName {
            get {
                return m_sourceName;
            }
        }
    }
}
