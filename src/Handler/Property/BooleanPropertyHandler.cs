using System.Collections.Generic;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Property {
    /// <summary>
    /// A matched bool destination takes a bool source value as it is, and is set to true for any
    /// other source value.
    /// </summary>
    internal class BooleanPropertyHandler : AbstractPropertyHandler {
        internal override IEnumerable<QueueStructure> Process (PropertyStructure propertyStructure) {
            if (propertyStructure.DestinationPropertyInfo.PropertyType != typeof (bool)) {
                return m_successor.Process (propertyStructure);
            }
            object sourcePropertyValue = propertyStructure.SourcePropertyInfo.GetValue (propertyStructure.Source, null);
            propertyStructure.DestinationPropertyInfo.SetValue (propertyStructure.Destination,
                sourcePropertyValue as bool? ?? true, null);
            return null;
        }
    }
}
