/*
 * First link of the property chain. It copies the value as is when the source and destination
 * properties have the same type and the value isn't null, so a reference-type destination then
 * shares the source's object. Other pairs go on.
 */
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Property {
    internal class MatchPropertyHandler : AbstractPropertyHandler {
        internal override IEnumerable<QueueStructure> Process (PropertyStructure propertyStructure) {
            if (propertyStructure.DestinationPropertyInfo.PropertyType != propertyStructure.SourcePropertyInfo.
                PropertyType) {
                return m_successor.Process (propertyStructure);
            }
            object sourcePropertyValue = propertyStructure.SourcePropertyInfo.GetValue (propertyStructure.Source, null);
            // A null source value is passed on rather than written, so later handlers, with the
            // default one last, decide what the destination gets.
            if (sourcePropertyValue == null) {
                return m_successor.Process (propertyStructure);
            }
            propertyStructure.DestinationPropertyInfo.SetValue (propertyStructure.Destination, sourcePropertyValue,
                null);
            return null;
        }
    }
}
