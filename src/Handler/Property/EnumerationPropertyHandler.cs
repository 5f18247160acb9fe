/*
 * Fills an enum destination property in one of three ways, chosen by the source property's type,
 * and passes non-enum destinations to its successor. A string source is parsed by exact name. A
 * source of the enum's underlying type is copied if it is a defined value. A reference-type source
 * is scanned for true bool properties named like members. Any other value-type source, such as a
 * long or an int? for an int-based enum, ends the chain with nothing written.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ObjectTransposeApi.Structure;
using ObjectTransposeApi.Helper;
namespace ObjectTransposeApi.Handler.Property {
    internal class EnumerationPropertyHandler : AbstractPropertyHandler {
        internal override IEnumerable<QueueStructure> Process (PropertyStructure propertyStructure) {
            if (propertyStructure.DestinationPropertyInfo.PropertyType.IsEnum == false) {
                return m_successor.Process (propertyStructure);
            }
            if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (string)) {
                return ProcessString (propertyStructure);
            }
            Type underlyingType = Enum.GetUnderlyingType (propertyStructure.DestinationPropertyInfo.PropertyType);
            if (underlyingType == propertyStructure.SourcePropertyInfo.PropertyType) {
                return ProcessNumber (propertyStructure);
            }
            if (propertyStructure.SourcePropertyInfo.PropertyType.IsValueType == false) {
                return ProcessReferenceType (propertyStructure);
            }
            return null;
        }
        private IEnumerable<QueueStructure> ProcessString (PropertyStructure propertyStructure) {
            string name = (string)ReflectionHelper.FetchPropertyValue (propertyStructure.SourcePropertyInfo,
                propertyStructure.Source);
            // A null or empty name goes on down the chain rather than leaving the destination as
            // it is.
            if (String.IsNullOrEmpty (name)) {
                return m_successor.Process (propertyStructure);
            }
            string[] names = Enum.GetNames (propertyStructure.DestinationPropertyInfo.PropertyType);
            // Names are compared with ==, so "red" does not match a member Red; Enum.Parse then
            // only runs on a name that exists.
            if (Array.Exists (names, value => value == name) == false) {
                return m_successor.Process (propertyStructure);
            }
            object parsedEnum = Enum.Parse (propertyStructure.DestinationPropertyInfo.PropertyType, name, false);
            propertyStructure.DestinationPropertyInfo.SetValue (propertyStructure.Destination, parsedEnum, null);
            return null;
        }
        private IEnumerable<QueueStructure> ProcessNumber (PropertyStructure propertyStructure) {
            object value = ReflectionHelper.FetchPropertyValue (propertyStructure.SourcePropertyInfo,
                propertyStructure.Source);
            if (value == null) {
                return m_successor.Process (propertyStructure);
            }
            // Enum.IsDefined checks exact member values: for enum {A = 1, B = 2}, a 2 is written
            // and a 3 is passed on, as is any combined flag value that no single member has.
            if (Enum.IsDefined (propertyStructure.DestinationPropertyInfo.PropertyType, value) == false) {
                return m_successor.Process (propertyStructure);
            }
            propertyStructure.DestinationPropertyInfo.SetValue (propertyStructure.Destination, value, null);
            return null;
        }
        private IEnumerable<QueueStructure> ProcessReferenceType (PropertyStructure propertyStructure) {
            object value = ReflectionHelper.FetchPropertyValue (propertyStructure.SourcePropertyInfo,
                propertyStructure.Source);
            // A null source object leaves the destination unset and ends the chain here.
            if (value == null) {
                return null;
            }
            PropertyInfo[] propertyInfos = ReflectionHelper.FetchGetProperties (value.GetType ());
            string[] enumNames = Enum.GetNames (propertyStructure.DestinationPropertyInfo.PropertyType);
            // Each true bool property whose name equals a member's name sets the destination to
            // that member. With enum Size {Small, Large} and a source whose Small is false and
            // Large true, Large is written; if both were true, the one met last in property order
            // wins.
            foreach (var propertyInfo in propertyInfos) {
                if (propertyInfo.PropertyType != typeof (bool)) {
                    continue;
                }
                bool fetchedValue = (bool)ReflectionHelper.FetchPropertyValue (propertyInfo, value);
                if (fetchedValue == false) {
                    continue;
                }
                string enumName = Array.Find (enumNames, name => name == propertyInfo.Name);
                if (enumName == null) {
                    continue;
                }
                object parsedEnum = Enum.Parse (propertyStructure.DestinationPropertyInfo.PropertyType, enumName,
                    false);
                propertyStructure.DestinationPropertyInfo.SetValue (propertyStructure.Destination, parsedEnum, null);
            }
            return null;
        }
    }
}
