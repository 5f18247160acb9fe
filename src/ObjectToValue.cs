/*
 * Copies an input into a single T, pairing every non-null item that the expand chain yields with
 * the same T instance. The handler chains are built as in ObjectToList. All top-level pairs are
 * queued first and then processed in order, together with any nested pairs that handlers return,
 * so where several items write the same destination property, the last write stands. If the input
 * yields no non-null item, the new T is returned untouched.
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
    /// Copies serializable objects into T for transpose operation
    /// </summary>
    public static class ObjectToValue {
        public static T Copy<T>(object input) where T : new() {
            return CopyObject<T>(input, null, null);
        }

		/// <summary>
		/// Single-mapper overloads wrap the mapper in a one-element array so that all overloads
		/// share CopyObject.
		/// </summary>
		public static T Copy<T>(object input, PropertyMapper propertyMapper) where T : new() {
			return CopyObject<T>(input, new PropertyMapper[] { propertyMapper }, null);
        }

        public static T Copy<T>(object input, IndexMapper indexMapper) where T : new() {
			return CopyObject<T>(input, null, new IndexMapper[] { indexMapper });
		}

		public static T Copy<T>(object input, PropertyMapper[] propertyMappers) where T : new() {
            return CopyObject<T>(input, propertyMappers, null);
        }

		public static T Copy<T>(object input, IndexMapper[] indexMappers) where T : new() {
			return CopyObject<T>(input, null, indexMappers);
		}

		public static T Copy<T>(object input, PropertyMapper[] propertyMappers, IndexMapper[] indexMappers) where T : new() {
			return CopyObject<T>(input, propertyMappers, indexMappers);
		}

		private static T CopyObject<T>(object input, PropertyMapper[] propertyMappers, IndexMapper[] indexMappers) where T : new() {
			// Creating Expand Handler Chain
			NullExpandHandler nullExpandHandler = new NullExpandHandler();
            StringExpandHandler stringExpandHandler = new StringExpandHandler();
            HashTableExpandHandler hashTableExpandHandler = new HashTableExpandHandler();
            DictionaryExpandHandler dictionaryExpandHandler = new DictionaryExpandHandler();
            EnumerableExpandHandler enumerableExpandHandler = new EnumerableExpandHandler();
            EnumeratorExpandHandler enumeratorExpandHandler = new EnumeratorExpandHandler();
            DefaultExpandHandler defaultExpandHandler = new DefaultExpandHandler();
            // A handler hands input it does not take to its Successor, so these assignments set
            // the order in which handlers are tried, ending with the default handler.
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
			// Boxed once, so that for a value type the writes land on the value returned.
			object value = default(T) != null ? default(T) : new T();
            Queue<QueueStructure> queue = new Queue<QueueStructure>();
            // Each yielded item is queued against the same value, giving one pair per item in
            // yield order.
            foreach(var result in nullExpandHandler.Process(input)) {
                if(result == null) {
                    continue;
                }
                queue.Enqueue(new QueueStructure(value, ReflectionHelper.FetchGetSetProperties(value.GetType()), result, ReflectionHelper.FetchGetProperties(result.GetType())));
            }
            // The queue is first in, first out, so all item pairs run before any nested pair.
            // Example: if items A and B both supply Name and a handler writes it, A's value is
            // written first and then B's, so B's value remains.
            while(queue.Count > 0) {
                var pair = queue.Dequeue();
                foreach(PropertyInfo destPropertyInfo in pair.DestinationPropertyInfos) {
                    // A mapper is consulted only when no source property has the destination's
                    // exact name.
                    PropertyInfo sourcePropertyInfo = ReflectionHelper.FetchMatchingProperty(pair.SourcePropertyInfos, destPropertyInfo.Name, propertyMappers);
                    if(sourcePropertyInfo == null) {
                        continue;
                    }
					IndexMapper indexMapper = null;
					if(indexMappers != null) {
						// The first index mapper whose SourceName matches is used; with none,
						// ListPropertyHandler adds items without matching.
						indexMapper = Array.Find(indexMappers, mapper => mapper.SourceName == sourcePropertyInfo.Name);
					}
                    // The expand chain entry also serves as the callback that nested handlers use
                    // to enumerate source lists.
                    PropertyStructure propertyStructure = new PropertyStructure(nullExpandHandler.Process, pair.Destination, destPropertyInfo, pair.Source, sourcePropertyInfo, indexMapper);
                    queue.EnqueueRange(matchPropertyHandler.Process(propertyStructure));
                }
            }
            // Unboxes for value types; the returned copy carries every write made through the
            // boxed value.
            return (T)value;
        }
	}
}
