using System.Collections.Generic;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Property {
    /// <summary>
    /// Any matched bool destination is set to true regardless of the source value, even when the
    /// source is false.
    /// </summary>
    internal class BooleanPropertyHandler : AbstractPropertyHandler {
        internal override IEnumerable<QueueStructure> Process (PropertyStructure propertyStructure) {
            if (propertyStructure.DestinationPropertyInfo.PropertyType != typeof (bool)) {
                return m_successor.Process (propertyStructure);
            }
            propertyStructure.DestinationPropertyInfo.SetValue (propertyStructure.Destination, true, null);
            return null;
        }
    }
}
