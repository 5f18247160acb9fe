using System;
using System.Reflection;

namespace ObjectTransposeApi.Helper {
    /// <summary>
    /// Helper class that provides property inforamtion related to reflection
    /// </summary>
	static class ReflectionHelper {
		/// <summary>
		/// Fetch matching source propertyinfo based on the given destination name
		/// </summary>
		/// <param name="propertyInfos">Source property informatino</param>
		/// <param name="name">name of the destination property</param>
		/// <param name="propertyMappers">mapping between src and dest properties</param>
		/// <returns></returns>
		internal static PropertyInfo FetchMatchingProperty(PropertyInfo[] propertyInfos, string name, PropertyMapper[] propertyMappers) {
            // An exact name match always takes precedence over a mapper; mappers apply only when
            // no source property carries the destination name.
            PropertyInfo result = Array.Find(propertyInfos, value => value.Name == name);
            if (result != null) {
                return result;
            }
            if (propertyMappers == null) {
                return null;
            }
            // The first mapper for this name whose source property exists wins; later mappers for
            // the same name are ignored.
            foreach (var propertyMapper in propertyMappers) {
                if (propertyMapper.DestinationName != name) {
                    continue;
                }
                var propertyInfo = Array.Find(propertyInfos, value => value.Name == propertyMapper.SourceName);
                if (propertyInfo != null) {
                    return propertyInfo;
                }
            }
            return null;
        }
        /// <summary>
        /// Fetch the property value of the instance based on the given propertyinfo
        /// </summary>
        /// <param name="propertyInfo">Property information of the property</param>
        /// <param name="value">The instance</param>
        /// <returns></returns>
        internal static object FetchPropertyValue(PropertyInfo propertyInfo, object value) {
            // A null instance yields null instead of letting GetValue throw.
            if(value == null) {
                return null;
            }
            return propertyInfo.GetValue(value, null);
        }

		internal static PropertyInfo FetchGetProperty(Type type, string name) {
			// Only public instance properties are found; a static or non-public property with this
			// name returns null.
			return type.GetProperty(name, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);
		}
		
		internal static PropertyInfo[] FetchGetSetProperties(Type type) {
			return type.GetProperties(BindingFlags.GetProperty | BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public);
		}

		internal static PropertyInfo[] FetchGetProperties(Type type) {
			return type.GetProperties(BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);
		}
		internal static ConstructorInfo FetchConstructor(Type type, Type[] parameterTypes) {
			return type.GetConstructor(parameterTypes);
		}

    }
}
