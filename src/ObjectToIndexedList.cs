/*
 * Copies objects into a list of new T objects keyed by an index property, merging items whose
 * index values are equal into one T. The input is first expanded through the expand chain into
 * items. Each usable item gets the T for its index value, created on first sight, and a queue
 * entry pairing the two. The queue is then drained breadth-first: each destination property with a
 * matching source property goes through the property handler chain, which may queue nested objects
 * to copy in turn.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ObjectTransposeApi.Extension;
using ObjectTransposeApi.Handler.Property;
using ObjectTransposeApi.Handler.Expand;
using ObjectTransposeApi.Helper;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi {
    /// <summary>
    /// Each Copy overload forwards to CopyObject, wrapping a single mapper in a one-item array and
    /// passing null for any mapper kind not given.
    /// </summary>
    public static class ObjectToIndexedList {
        public static List<T> Copy<T> (object input, string indexName) where T : new() {
            return CopyObject<T> (input, indexName, null, null);
        }
        public static List<T> Copy<T> (object input, string indexName, PropertyMapper propertyMapper) where T : new() {
            return CopyObject<T> (input, indexName, new PropertyMapper[] {propertyMapper}, null);
        }
        public static List<T> Copy<T> (object input, string indexName, IndexMapper indexMapper) where T : new() {
            return CopyObject<T> (input, indexName, null, new IndexMapper[] {indexMapper});
        }
        public static List<T> Copy<T> (object input, string indexName, PropertyMapper[] propertyMappers) where T : new() {
            return CopyObject<T> (input, indexName, propertyMappers, null);
        }
        public static List<T> Copy<T> (object input, string indexName, IndexMapper[] indexMappers) where T : new() {
            return CopyObject<T> (input, indexName, null, indexMappers);
        }
        public static List<T> Copy<T> (object input, string indexName, PropertyMapper[] propertyMappers,
            IndexMapper[] indexMappers) where T : new() {
            return CopyObject<T> (input, indexName, propertyMappers, indexMappers);
        }
        private static List<T> CopyObject<T> (object input, string indexName, PropertyMapper[] propertyMappers,
            IndexMapper[] indexMappers) where T : new() {
            // Chain order matters: null comes first; string, Hashtable and generic Dictionary come
            // before IEnumerable so they get their own handling; default comes last to wrap any
            // single object.
            NullExpandHandler nullExpandHandler = new NullExpandHandler ();
            StringExpandHandler stringExpandHandler = new StringExpandHandler ();
            HashTableExpandHandler hashTableExpandHandler = new HashTableExpandHandler ();
            DictionaryExpandHandler dictionaryExpandHandler = new DictionaryExpandHandler ();
            EnumerableExpandHandler enumerableExpandHandler = new EnumerableExpandHandler ();
            EnumeratorExpandHandler enumeratorExpandHandler = new EnumeratorExpandHandler ();
            DefaultExpandHandler defaultExpandHandler = new DefaultExpandHandler ();
            nullExpandHandler.Successor = stringExpandHandler;
            stringExpandHandler.Successor = hashTableExpandHandler;
            hashTableExpandHandler.Successor = dictionaryExpandHandler;
            dictionaryExpandHandler.Successor = enumerableExpandHandler;
            enumerableExpandHandler.Successor = enumeratorExpandHandler;
            enumeratorExpandHandler.Successor = defaultExpandHandler;
            // Built objects are held boxed, so that for a value type the writes land on them.
            List<object> objectList = new List<object> ();
            // If ReflectionHelper finds no property named indexName on T, an empty list is
            // returned before input is read.
            PropertyInfo indexPropertyInfo = ReflectionHelper.FetchGetProperty (typeof (T), indexName);
            if (indexPropertyInfo == null) {
                return new List<T> ();
            }
            Queue<QueueStructure> queue = new Queue<QueueStructure> ();
            // A list of three objects gives three items, a single non-enumerable object gives one,
            // and null gives none.
            foreach (var item in nullExpandHandler.Process (input)) {
                if (item == null) {
                    continue;
                }
                PropertyInfo itemIndexPropertyInfo = ReflectionHelper.FetchGetProperty (item.GetType (), indexName);
                if (itemIndexPropertyInfo == null) {
                    continue;
                }
                // Types must match exactly: an item with an int index is skipped when T's index
                // property is a long.
                if (itemIndexPropertyInfo.PropertyType != indexPropertyInfo.PropertyType) {
                    continue;
                }
                object itemIndexValue = ReflectionHelper.FetchPropertyValue (itemIndexPropertyInfo, item);
                if (itemIndexValue == null) {
                    continue;
                }
                object matchedObject = null;
                // A linear search compares the boxed index values with Equals. Items with index 1,
                // 2, 1 build two T objects, and the third item is queued against the first.
                foreach (object builtObject in objectList) {
                    if (itemIndexValue.Equals (ReflectionHelper.FetchPropertyValue (indexPropertyInfo, builtObject))) {
                        matchedObject = builtObject;
                    }
                }
                // The new T gets its index value at once, so later items with the same value match
                // it.
                if (matchedObject == null) {
                    matchedObject = new T ();
                    indexPropertyInfo.SetValue (matchedObject, itemIndexValue, null);
                    objectList.Add (matchedObject);
                }
                // Items are only paired here; values are copied in the loop below in item order,
                // so for merged items later ones are applied to the same T after earlier ones.
                queue.Enqueue (new QueueStructure (matchedObject,
                    matchedObject.GetType ().GetProperties (BindingFlags.Public | BindingFlags.Instance |
                    BindingFlags.GetProperty | BindingFlags.SetProperty), item,
                    item.GetType ().GetProperties (BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty)));
            }
            // Same ordering rule for properties: exact type match first, then the bool, enum, list
            // and number handlers, and last the default handler, which has no successor.
            MatchPropertyHandler matchPropertyHandler = new MatchPropertyHandler ();
            BooleanPropertyHandler booleanPropertyHandler = new BooleanPropertyHandler ();
            EnumerationPropertyHandler enumerationPropertyHandler = new EnumerationPropertyHandler ();
            ListPropertyHandler listPropertyHandler = new ListPropertyHandler ();
            NumberPropertyHandler numberPropertyHandler = new NumberPropertyHandler ();
            DefaultPropertyHandler defaultPropertyHandler = new DefaultPropertyHandler ();
            matchPropertyHandler.Successor = booleanPropertyHandler;
            booleanPropertyHandler.Successor = enumerationPropertyHandler;
            enumerationPropertyHandler.Successor = listPropertyHandler;
            listPropertyHandler.Successor = numberPropertyHandler;
            numberPropertyHandler.Successor = defaultPropertyHandler;
            // Entries added by handlers go to the back, so nested objects one level down are
            // copied after all entries already waiting.
            while (queue.Count > 0) {
                QueueStructure queueStructure = queue.Dequeue ();
                foreach (PropertyInfo destinationPropertyInfo in queueStructure.DestinationPropertyInfos) {
                    // Lookup by destination name goes through ReflectionHelper with
                    // propertyMappers passed along; no match leaves the destination as it is.
                    PropertyInfo sourcePropertyInfo = ReflectionHelper.FetchMatchingProperty (queueStructure.
                        SourcePropertyInfos, destinationPropertyInfo.Name, propertyMappers);
                    if (sourcePropertyInfo == null) {
                        continue;
                    }
                    IndexMapper mapper = null;
                    if (indexMappers != null) {
                        // When several mappers share a source name, Array.Find returns the first.
                        mapper = Array.Find (indexMappers, value => value.SourceName == sourcePropertyInfo.Name);
                    }
                    // The head of the expand chain is handed over as the callback, so handlers can
                    // expand nested values the same way as the input.
                    PropertyStructure propertyStructure = new PropertyStructure (nullExpandHandler.Process,
                        queueStructure.Destination, destinationPropertyInfo, queueStructure.Source, sourcePropertyInfo,
                        mapper);
                    queue.EnqueueRange (matchPropertyHandler.Process (propertyStructure));
                }
            }
            // Results keep the order in which each index value was first met.
            return objectList.ConvertAll (value => (T)value);
        }
    }
}
