/*
 * Expands a generic Dictionary, or a generic type assignable to one with the same type arguments,
 * into a list, and passes every other value to its successor. The key and value types are known
 * only at run time. So it reads the collection property named by Constant.PROPERTY_VALUES and
 * walks that collection's enumerator wholly by reflection, adding each Current in order.
 */
using System;
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
using System.Collections;
using System.Reflection;
namespace ObjectTransposeApi.Handler.Expand {
    internal class DictionaryExpandHandler : AbstractExpandHandler {
        internal override IEnumerable<object> Process (object value) {
            Type type = value.GetType ();
            if (IsDictionary (type) == false) {
                return m_successor.Process (value);
            }
            PropertyInfo valueCollectionPropertyInfo = value.GetType ().GetProperty (Constant.PROPERTY_VALUES, BindingFlags.Instance |
                BindingFlags.Public | BindingFlags.GetProperty);
            object valueCollectionPropertyValue = valueCollectionPropertyInfo.GetValue (value, null);
            MethodInfo fetchDictionaryEnumeratorMethodInfo = valueCollectionPropertyValue.GetType ().GetMethod
                (Constant.METHOD_GET_ENUMERATOR, new Type[0]);
            object dictionaryEnumerator = fetchDictionaryEnumeratorMethodInfo.Invoke (valueCollectionPropertyValue,
                new object[0]);
            PropertyInfo currentPropertyInfo = dictionaryEnumerator.GetType ().GetProperty (Constant.PROPERTY_CURRENT,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
            MethodInfo moveNextMethodInfo = dictionaryEnumerator.GetType ().GetMethod (Constant.METHOD_MOVE_NEXT, new Type[0]);
            List<object> expandedValues = new List<object> ();
            // Each pass invokes MoveNext by reflection and unboxes its bool result; Current is
            // read only after MoveNext returned true.
            while ((bool)moveNextMethodInfo.Invoke (dictionaryEnumerator, new object[0])) {
                expandedValues.Add (currentPropertyInfo.GetValue (dictionaryEnumerator, null));
            }
            return expandedValues;
        }
        /// <summary>
        /// True only for a generic type whose argument count equals
        /// Constant.LENGTH_DICTIONARY_ARGUMENTS and that Dictionary&lt;,&gt;, closed over those
        /// same arguments, is assignable from. A SortedDictionary&lt;string,int&gt; fails the last
        /// test and a non-generic class derived from Dictionary&lt;string,int&gt; fails the first,
        /// so both fall through to the IEnumerable handler.
        /// </summary>
        private static bool IsDictionary (Type type) {
            if (type.IsGenericType == false) {
                return false;
            }
            Type[] genericArgumentTypes = type.GetGenericArguments ();
            if (genericArgumentTypes.Length != Constant.LENGTH_DICTIONARY_ARGUMENTS) {
                return false;
            }
            Type dictionaryType = typeof (Dictionary<,>);
            Type fetchedType = dictionaryType.MakeGenericType (genericArgumentTypes);
            if (fetchedType.IsAssignableFrom (type) == false) {
                return false;
            }
            return true;
        }
    }
}
