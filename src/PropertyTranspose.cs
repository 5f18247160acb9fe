using ObjectTransposeApi.Extension;
using ObjectTransposeApi.Handler.Expand;
using ObjectTransposeApi.Handler.Property;
using ObjectTransposeApi.Helper;
using ObjectTransposeApi.Structure;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ObjectTransposeApi
{
    /// <summary>
    /// Copies values from plain objects, dictionaries, hash tables or sequences into new instances
    /// of a target type, matching properties by name or by PropertyMapper aliases.
    /// </summary>
    public static class PropertyTranspose
    {
        /// <summary>
        /// 將物件內的值複製到目標物件
        /// </summary>
        /// <typeparam name="T">目標物件資料類型</typeparam>
        /// <param name="input">來源物件</param>
        /// <param name="propertyMappers">屬性異名對應</param>
        /// <returns>目標物件資料</returns>
        public static T ToValue<T>(object input, params PropertyMapper[] propertyMappers) where T : new()
        {
            var nullExpandHandler = new NullExpandHandler();
            var stringExpandHandler = new StringExpandHandler();
            var hashTableExpandHandler = new HashTableExpandHandler();
            var dictionaryExpandHandler = new DictionaryExpandHandler();
            var enumerableExpandHandler = new EnumerableExpandHandler();
            var enumeratorExpandHandler = new EnumeratorExpandHandler();
            var defaultExpandHandler = new DefaultExpandHandler();
            // Order matters: null and string are tested before the enumerable handlers, since a
            // string is itself enumerable and would otherwise be split apart.
            nullExpandHandler.Successor = stringExpandHandler;
            stringExpandHandler.Successor = hashTableExpandHandler;
            hashTableExpandHandler.Successor = dictionaryExpandHandler;
            dictionaryExpandHandler.Successor = enumerableExpandHandler;
            enumerableExpandHandler.Successor = enumeratorExpandHandler;
            enumeratorExpandHandler.Successor = defaultExpandHandler;

            // For a reference type default(T) is null, so a new instance is made; for a value type
            // the zeroed default is used instead, boxed once so that property writes land on the
            // returned value.
            object destination = default(T) == null ? new T() : default(T);
            var queue = new Queue<QueueStructure>();
            // Each item the expand chain yields is queued against the same destination, so when
            // the input expands to several items, later ones overwrite properties set by earlier
            // ones. A null item has nothing to copy and is skipped.
            foreach (var expand in nullExpandHandler.Process(input))
                if (expand != null) queue.Enqueue(
                    new QueueStructure(
                        destination,
                        destination.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty),
                        expand,
                        expand.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty)
                    )
                );

            var listPropertyHandler = new ListPropertyHandler();
            var booleanPropertyHandler = new BooleanPropertyHandler();
            var matchPropertyHandler = new MatchPropertyHandler();
            var defaultPropertyHandler = new DefaultPropertyHandler();
            // The list handler runs first so that collection properties are handled before the
            // boolean, match and default handlers get a chance at them.
            listPropertyHandler.Successor = booleanPropertyHandler;
            booleanPropertyHandler.Successor = matchPropertyHandler;
            matchPropertyHandler.Successor = defaultPropertyHandler;

            // The loop ends once no handler returns more nested work.
            while (queue.Count > 0)
            {
                var structure = queue.Dequeue();
                foreach (var destinationPropertyInfo in structure.DestinationPropertyInfos)
                {
                    var sourcePropertyInfo = ReflectionHelper.FetchMatchingProperty(structure.SourcePropertyInfos, destinationPropertyInfo.Name, propertyMappers);
                    if (sourcePropertyInfo == null) continue;
                    var property = new PropertyStructure(
                        nullExpandHandler.Process,
                        structure.Destination,
                        destinationPropertyInfo,
                        structure.Source,
                        sourcePropertyInfo,
                        null
                    );
                    // Property handlers may return further work for nested values; these are
                    // queued so nesting is walked breadth-first instead of by recursion.
                    queue.EnqueueRange(listPropertyHandler.Process(property));
                }
            }

            return (T)destination;
        }

        /// <summary>
        /// 將物件內的值複製到目標物件陣列
        /// </summary>
        /// <typeparam name="T">目標物件資料類型</typeparam>
        /// <param name="input">來源物件</param>
        /// <param name="propertyMappers">屬性異名對應</param>
        /// <returns>目標物件資料陣列</returns>
        public static T[] ToCollection<T>(object input, params PropertyMapper[] propertyMappers) where T : new()
        {
            var nullExpandHandler = new NullExpandHandler();
            var stringExpandHandler = new StringExpandHandler();
            var hashTableExpandHandler = new HashTableExpandHandler();
            var dictionaryExpandHandler = new DictionaryExpandHandler();
            var enumerableExpandHandler = new EnumerableExpandHandler();
            var enumeratorExpandHandler = new EnumeratorExpandHandler();
            var defaultExpandHandler = new DefaultExpandHandler();
            nullExpandHandler.Successor = stringExpandHandler;
            stringExpandHandler.Successor = hashTableExpandHandler;
            hashTableExpandHandler.Successor = dictionaryExpandHandler;
            dictionaryExpandHandler.Successor = enumerableExpandHandler;
            enumerableExpandHandler.Successor = enumeratorExpandHandler;
            enumeratorExpandHandler.Successor = defaultExpandHandler;

            var listPropertyHandler = new ListPropertyHandler();
            var booleanPropertyHandler = new BooleanPropertyHandler();
            var matchPropertyHandler = new MatchPropertyHandler();
            var defaultPropertyHandler = new DefaultPropertyHandler();
            listPropertyHandler.Successor = booleanPropertyHandler;
            booleanPropertyHandler.Successor = matchPropertyHandler;
            matchPropertyHandler.Successor = defaultPropertyHandler;

            var result = new List<T>();
            // Each expanded item other than null gets its own destination and its own queue, so one
            // source item maps to exactly one array element; an input that expands to nothing gives
            // an empty array.
            foreach (var expand in nullExpandHandler.Process(input))
            {
                if (expand == null) continue;
                var queue = new Queue<QueueStructure>();
                object destination = default(T) == null ? new T() : default(T);
                queue.Enqueue(
                    new QueueStructure(
                        destination,
                        destination.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty),
                        expand,
                        expand.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty)
                    )
                );

                while (queue.Count > 0)
                {
                    var structure = queue.Dequeue();
                    foreach (var destinationPropertyInfo in structure.DestinationPropertyInfos)
                    {
                        var sourcePropertyInfo = ReflectionHelper.FetchMatchingProperty(structure.SourcePropertyInfos, destinationPropertyInfo.Name, propertyMappers);
                        if (sourcePropertyInfo == null) continue;
                        var property = new PropertyStructure(
                            nullExpandHandler.Process,
                            structure.Destination,
                            destinationPropertyInfo,
                            structure.Source,
                            sourcePropertyInfo,
                            null
                        );
                        queue.EnqueueRange(listPropertyHandler.Process(property));
                    }
                }
                result.Add((T)destination);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns the source property that feeds the destination property called name, directly or
        /// through an alias.
        /// </summary>
        private static PropertyInfo FindSourceProperty(PropertyInfo[] sourcePropertyInfos, string name, PropertyMapper[] propertyMappers)
        {
            // An exact name match on the source always wins; aliases are consulted only when no
            // source property has the destination's own name.
            var result = Array.Find(sourcePropertyInfos, (value) => value.Name == name);
            if (result != null) return result;
            foreach (var propertyMapper in propertyMappers)
            {
                // Mappers are checked in the order given, and the first one whose DestinationName
                // equals the destination name and whose SourceName names an existing source property
                // is used, so a later duplicate mapping for the same name never applies.
                if (propertyMapper.DestinationName != name) continue;
                result = Array.Find(sourcePropertyInfos, (value) => value.Name == propertyMapper.SourceName);
                if (result != null) return result;
            }
            // Null tells the caller to skip this destination property, which is then left at
            // whatever value the new instance already holds.
            return null;
        }
    }
}
