/*
 * Last link of the property chain; it never calls a successor. If ReflectionHelper finds a
 * parameterless constructor for the destination property's type, a new instance is stored in that
 * property. When the source value is not null, it returns one queue entry pairing that instance
 * with the source value, so their properties are copied on a later pass of the copy loop.
 */
using System;
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
using System.Collections;
using ObjectTransposeApi.Handler.Expand;
using ObjectTransposeApi.Helper;
using System.Reflection;
namespace ObjectTransposeApi.Handler.Property {
    internal class DefaultPropertyHandler : AbstractPropertyHandler {
        internal override IEnumerable<QueueStructure> Process (PropertyStructure propertyStructure) {
            ConstructorInfo constructorInfo = ReflectionHelper.FetchConstructor (propertyStructure.
                DestinationPropertyInfo.PropertyType, new Type[0]);
            // Without such a constructor the destination property keeps whatever it held.
            if (constructorInfo == null) {
                return null;
            }
            object destinationPropertyObject = Activator.CreateInstance (propertyStructure.
                DestinationPropertyInfo.PropertyType);
            propertyStructure.DestinationPropertyInfo.SetValue (propertyStructure.Destination,
                destinationPropertyObject, null);
            object sourcePropertyObject = propertyStructure.SourcePropertyInfo.GetValue (propertyStructure.Source, null);
            // The empty instance set above stays even when there is nothing to copy into it.
            if (sourcePropertyObject == null) {
                return null;
            }
            return new List<QueueStructure> () {new QueueStructure (destinationPropertyObject,
                    ReflectionHelper.FetchGetSetProperties (destinationPropertyObject.GetType ()), sourcePropertyObject,
                    ReflectionHelper.FetchGetProperties (sourcePropertyObject.GetType ()))};
        }
    }
}
