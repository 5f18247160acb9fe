/*
 * Handles a property whose destination type is a constructed List<>, filling that list from the
 * source property's expanded items and passing any other property to its successor handler. Each
 * non-null source item is either added as is, when its type is exactly the element type, or copied
 * into a new element. With an index mapper, an item whose index value equals an existing element's
 * is paired with that element instead of being added. The returned element/source pairs still need
 * their properties copied, which the caller does through its queue.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using ObjectTransposeApi.Structure;
using ObjectTransposeApi.Helper;

namespace ObjectTransposeApi.Handler.Property {
    /// <summary>
	/// Principle:
	///		(1) destinationPropertyType is a list
	///		(2) sourcePropertyType is a list or enumerable
	/// </summary>
	class ListPropertyHandler : AbstractPropertyHandler {

		internal override IEnumerable<QueueStructure> Process(PropertyStructure propertyStructure) {
			// Only a generic type whose definition is exactly List<> is handled here; arrays,
			// other collections and non-generic types go to the successor.
			if (!propertyStructure.DestinationPropertyInfo.PropertyType.IsGenericType) {
				return m_successor.Process(propertyStructure);
			}
			if (propertyStructure.DestinationPropertyInfo.PropertyType.GetGenericTypeDefinition() != typeof(List<>)) {
				return m_successor.Process(propertyStructure);
			}

			Type[] listGenericTypeArguments = propertyStructure.DestinationPropertyInfo.PropertyType.GetGenericArguments();
			Type listType = listGenericTypeArguments[0];
			// Instantiate dest list if necessary
			object destinationList = propertyStructure.DestinationPropertyInfo.GetValue(propertyStructure.Destination, null);
			// The destination list is created before the source is read, so it is set to an empty
			// list even when the source list turns out to be null.
			if (destinationList == null) {
				destinationList = Activator.CreateInstance(propertyStructure.DestinationPropertyInfo.PropertyType);
				propertyStructure.DestinationPropertyInfo.SetValue(propertyStructure.Destination, destinationList, null);
			}
			object sourceList = propertyStructure.SourcePropertyInfo.GetValue(propertyStructure.Source, null);
			if (sourceList == null) {
				return m_successor.Process(propertyStructure);
			}
			MethodInfo addMethod = propertyStructure.DestinationPropertyInfo.PropertyType.GetMethod(Constant.METHOD_ADD, new Type[] { listType });
            // Null when the element type has no public parameterless constructor; source items of
            // another type are then skipped below.
            ConstructorInfo constructor = ReflectionHelper.FetchConstructor(listType, new Type[] { });

			List<QueueStructure> queueStructures = new List<QueueStructure>();

			foreach (var value in propertyStructure.ExpandCallback(sourceList)) {
				// A null item has nothing to copy and is skipped.
				if (value == null) {
					continue;
				}
				// Exact type match only, so a derived type goes to the copying branch. Without an
				// index mapper, the source item itself is added, not a copy.
				if (listType == value.GetType()) {
					if (propertyStructure.IndexMapper != null) {
						var matchResult = FetchMatchingIndexValue(destinationList, listType, value, propertyStructure.IndexMapper.IndexName);
						if (!matchResult.Success) {
							continue;
						}
						if (matchResult.Value != null) {
							queueStructures.Add(new QueueStructure(matchResult.Value, ReflectionHelper.FetchGetSetProperties(matchResult.Value.GetType()), value, ReflectionHelper.FetchGetSetProperties(value.GetType())));
							continue;
						}
					}
					addMethod.Invoke(destinationList, new object[] {value});
				} else {
					if (constructor == null) {
						continue;
					}
					if(propertyStructure.IndexMapper != null) {
						var matchResult = FetchMatchingIndexValue(destinationList, listType, value, propertyStructure.IndexMapper.IndexName);
						if (!matchResult.Success) {
							continue;
						}
						if (matchResult.Value != null) {
							queueStructures.Add(new QueueStructure(matchResult.Value, ReflectionHelper.FetchGetSetProperties(matchResult.Value.GetType()), value, ReflectionHelper.FetchGetSetProperties(value.GetType())));
							continue;
						}
					}
					object result = Activator.CreateInstance(listType);
					if(propertyStructure.IndexMapper != null) {
						// Setting the index value before the element joins the list lets later
						// source items in this loop match it; left unset, a null index value on
						// this element would make their lookups fail and skip them.
						AssignIndexValue(value, result, propertyStructure.IndexMapper.IndexName);
					}
					addMethod.Invoke(destinationList, new object[] { result});
					queueStructures.Add(new QueueStructure(result, result.GetType().GetProperties(BindingFlags.GetProperty | BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public), value, value.GetType().GetProperties(BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public)));
				}
			}
			return queueStructures;

        }

        /// <summary>
        /// Success false tells the caller to skip the item; Success with a Value gives the element
        /// to copy onto; Success with a null Value means no match, so a new element is added.
        /// Example: source Id 5 against elements with Id 3 and 5 returns the Id 5 element.
        /// </summary>
        private static ResultHelper FetchMatchingIndexValue(object destinationList, Type destinationType, object sourceValue, string indexName) {
			PropertyInfo sourcePropertyInfo = ReflectionHelper.FetchGetProperty(sourceValue.GetType(), indexName);
			if (sourcePropertyInfo == null) {
				return new ResultHelper(false, null);
			}
            object sourcePropertyValue = ReflectionHelper.FetchPropertyValue(sourcePropertyInfo, sourceValue);
            if (sourcePropertyValue == null) {
                return new ResultHelper(false, null);
            }
			PropertyInfo destinationPropertyInfo = ReflectionHelper.FetchGetProperty(destinationType, indexName);
			if (destinationPropertyInfo == null) {
				return new ResultHelper(false, null);
			}
			if (destinationPropertyInfo.PropertyType != sourcePropertyInfo.PropertyType) {
				return new ResultHelper(false, null);
			}
			foreach (var destinationValue in (ICollection)destinationList) {
                var destinationPropertyValue = ReflectionHelper.FetchPropertyValue(destinationPropertyInfo, destinationValue);
                // A null index value on any element reached before a match fails the whole lookup.
                if (destinationPropertyValue == null) {
                    return new ResultHelper(false, null);
                }
                if (sourcePropertyValue.Equals(destinationPropertyValue)) {
					return new ResultHelper(true, destinationValue);
                }
            }
			return new ResultHelper(true, null);
		}

		private static void AssignIndexValue(object sourceValue, object destinationValue, string indexName) {
			PropertyInfo sourcePropertyInfo = ReflectionHelper.FetchGetProperty(sourceValue.GetType(), indexName);
			if (sourcePropertyInfo == null) {
				return;
			}
			object sourcePropertyValue = ReflectionHelper.FetchPropertyValue(sourcePropertyInfo, sourceValue);
			if(sourcePropertyValue == null) {
				return;
			}
			PropertyInfo destinationPropertyInfo = ReflectionHelper.FetchGetProperty(destinationValue.GetType(), indexName);
			if (destinationPropertyInfo == null) {
				return;
			}
			destinationPropertyInfo.SetValue(destinationValue, sourcePropertyValue, null);
		}

	}
}
