/*
 * Pairs a source property name with an index name; the copy loop uses the mapper whose SourceName
 * equals a matched source property's name.
 */
namespace ObjectTransposeApi {
    public class IndexMapper {
        private string m_sourceName;
        private string m_indexName;
        public IndexMapper (string sourceName, string indexName) {
            m_sourceName = sourceName;
            m_indexName = indexName;
        }
        internal string SourceName {
            get { return m_sourceName; }
        }
        internal string IndexName {
            get { return m_indexName; }
        }
    }
}
