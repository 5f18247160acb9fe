/*
 * Copies an input into a List<T>, making one new T for each non-null item that the expand handler
 * chain yields. For each item, a queue of destination/source pairs starts with the new T and the
 * item. Every destination property that has a matching source property, found by name or through a
 * property mapper, goes down the property handler chain. Pairs that the handlers return, such as
 * list elements, join the same queue, so nested objects are filled before the T is added to the
 * result.
 */
using System;
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
using ObjectTransposeApi.Extension;
using ObjectTransposeApi.Handler.Expand;
using ObjectTransposeApi.Handler.Property;
using System.Reflection;
using ObjectTransposeApi.Helper;

namespace ObjectTransposeApi {
    /// <summary>
    /// Copies serializable objects into List<T> for transpose operation
    /// </summary>
    public static class ObjectToList {
        public static List<T> Copy<T>(object input) where T : new() {
            return CopyObject<T>(input, null, null);
        }

		/// <summary>
		/// Single-mapper overloads wrap the mapper in a one-element array so that all overloads
		/// share CopyObject.
		/// </summary>
		public static List<T> Copy<T>(object input, PropertyMapper propertyMapper) where T : new() {
			return CopyObject<T>(input, new PropertyMapper[] { propertyMapper }, null);
        }

		public static List<T> Copy<T>(object input, IndexMapper indexMapper) where T : new() {
			return CopyObject<T>(input, null, new IndexMapper[] { indexMapper });
		}

		public static List<T> Copy<T>(object input, PropertyMapper[] propertyMappers) where T : new() {
            return CopyObject<T>(input, propertyMappers, null);
        }

		public static List<T> Copy<T>(object input, IndexMapper[] indexMappers) where T : new() {
			return CopyObject<T>(input, null, indexMappers);
		}

		public static List<T> Copy<T>(object input, PropertyMapper[] propertyMappers, IndexMapper[] indexMappers) where T : new() {
			return CopyObject<T>(input, propertyMappers, indexMappers);
		}

		private static List<T> CopyObject<T>(object input, PropertyMapper[] propertyMappers, IndexMapper[] indexMappers) where T : new() {
			// Creating Expand Handler Chain
			NullExpandHandler nullExpandHandler = new NullExpandHandler();
            StringExpandHandler stringExpandHandler = new StringExpandHandler();
            HashTableExpandHandler hashTableExpandHandler = new HashTableExpandHandler();
            DictionaryExpandHandler dictionaryExpandHandler = new DictionaryExpandHandler();
            EnumerableExpandHandler enumerableExpandHandler = new EnumerableExpandHandler();
            EnumeratorExpandHandler enumeratorExpandHandler = new EnumeratorExpandHandler();
            DefaultExpandHandler defaultExpandHandler = new DefaultExpandHandler();
            // A handler hands input it does not take to its Successor, as ListPropertyHandler
            // does, so these assignments set the order in which handlers are tried, ending with
            // the default handler.
            nullExpandHandler.Successor = stringExpandHandler;
            stringExpandHandler.Successor = hashTableExpandHandler;
            hashTableExpandHandler.Successor = dictionaryExpandHandler;
            dictionaryExpandHandler.Successor = enumerableExpandHandler;
            enumerableExpandHandler.Successor = enumeratorExpandHandler;
            enumeratorExpandHandler.Successor = defaultExpandHandler;
            // Creating Property Handler Chain
            MatchPropertyHandler matchPropertyHandler = new MatchPropertyHandler();
            BooleanPropertyHandler booleanPropertyHandler = new BooleanPropertyHandler();
            EnumerationPropertyHandler enumerationPropertyHandler = new EnumerationPropertyHandler();
            ListPropertyHandler listPropertyHandler = new ListPropertyHandler();
            NumberPropertyHandler numberPropertyHandler = new NumberPropertyHandler();
            DefaultPropertyHandler defaultPropertyHandler = new DefaultPropertyHandler();
            matchPropertyHandler.Successor = booleanPropertyHandler;
            booleanPropertyHandler.Successor = enumerationPropertyHandler;
            enumerationPropertyHandler.Successor = listPropertyHandler;
            listPropertyHandler.Successor = numberPropertyHandler;
            numberPropertyHandler.Successor = defaultPropertyHandler;
            // Start Processing
			List<T> list = new List<T>();
			// Each item yielded by the entry of the expand chain becomes one T in the returned
			// list, in yield order.
			foreach(var result in nullExpandHandler.Process(input)) {
				// A null item has nothing to copy and gives no T.
				if(result == null) {
					continue;
				}
				// A fresh queue for each item keeps one item's nested pairs from mixing with the
				// next item's.
				var queue = new Queue<QueueStructure>();
				// For a value type, default(T) is non-null and is used directly; reference types
				// get new T(). It is boxed once, so the writes land on the value that is added.
				object value = default(T) != null ? default(T) : new T();
				queue.Enqueue(new QueueStructure(value, ReflectionHelper.FetchGetSetProperties(value.GetType()), result, ReflectionHelper.FetchGetProperties(result.GetType())));
				while(queue.Count > 0) {
					QueueStructure pair = queue.Dequeue();
					foreach (PropertyInfo destPropertyInfo in pair.DestinationPropertyInfos) {
						// An exact name beats a mapper: with PropertyMapper("FullName", "Name"),
						// destination FullName takes source Name only when the source has no
						// FullName property.
						PropertyInfo sourcePropertyInfo = ReflectionHelper.FetchMatchingProperty(pair.SourcePropertyInfos, destPropertyInfo.Name, propertyMappers);
						if(sourcePropertyInfo == null) {
							continue;
						}
						IndexMapper indexMapper = null;
						if (indexMappers != null) {
							// Array.Find returns the first mapper whose SourceName matches, so
							// later duplicates are ignored.
							indexMapper = Array.Find(indexMappers, mapper => mapper.SourceName == sourcePropertyInfo.Name);
						}
						// The expand chain entry is passed as the expand callback, so list
						// properties expand their source through this same chain.
						PropertyStructure propertyStructure = new PropertyStructure(nullExpandHandler.Process, pair.Destination, destPropertyInfo, pair.Source, sourcePropertyInfo, indexMapper);
						// Pairs that handlers return, such as new list elements, are processed in
						// later passes of the while loop.
						queue.EnqueueRange(matchPropertyHandler.Process(propertyStructure));
					}
				}
				// For a value type the cast unboxes the filled copy.
				list.Add((T)value);
			}
			return list;
        }
    }
}
