/*
 * Copies between the integer types byte, short, int and long, with both sides taken from that set;
 * any other pair goes to its successor. Widening always writes the converted value, while
 * narrowing writes only when the value fits the destination's range. In every other case,
 * including two equal types, nothing is written and the chain still ends here.
 */
using System;
using System.Collections.Generic;
using ObjectTransposeApi.Structure;
namespace ObjectTransposeApi.Handler.Property {
    internal class NumberPropertyHandler : AbstractPropertyHandler {
        internal override IEnumerable<QueueStructure> Process (PropertyStructure propertyStructure) {
            List<Type> types = new List<Type> ();
            types.Add (typeof (byte));
            types.Add (typeof (int));
            types.Add (typeof (short));
            types.Add (typeof (long));
            // Pairs such as int to int are copied first by the match handler, since a value-type
            // source is never null; sbyte, ushort, uint and ulong are outside the set.
            if (types.Contains (propertyStructure.DestinationPropertyInfo.PropertyType) == false ||
                types.Contains (propertyStructure.SourcePropertyInfo.PropertyType) == false) {
                return m_successor.Process (propertyStructure);
            }
            // The value comes back boxed; each cast below unboxes it as exactly the source type
            // its branch checked, which unboxing requires.
            object value = propertyStructure.SourcePropertyInfo.GetValue (propertyStructure.Source, null);
            object parsedValue = null;
            if (propertyStructure.DestinationPropertyInfo.PropertyType == typeof (long)) {
                if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (int)) {
                    parsedValue = Convert.ToInt64 ((int)value);
                } else if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (short)) {
                    parsedValue = Convert.ToInt64 ((short)value);
                } else if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (byte)) {
                    parsedValue = Convert.ToInt64 ((byte)value);
                }
            } else if (propertyStructure.DestinationPropertyInfo.PropertyType == typeof (int)) {
                if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (long)) {
                    // Bounds are checked before Convert, so no OverflowException arises. A long
                    // 300 becomes int 300, but a long 300 into byte (above 255) or a short -1 into
                    // byte (below 0) leaves parsedValue null.
                    if ((long)value <= int.MaxValue && (long)value >= int.MinValue) {
                        parsedValue = Convert.ToInt32 ((long)value);
                    }
                } else if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (short)) {
                    parsedValue = Convert.ToInt32 ((short)value);
                } else if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (byte)) {
                    parsedValue = Convert.ToInt32 ((byte)value);
                }
            } else if (propertyStructure.DestinationPropertyInfo.PropertyType == typeof (short)) {
                if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (long)) {
                    if ((long)value <= short.MaxValue && (long)value >= short.MinValue) {
                        parsedValue = Convert.ToInt16 ((long)value);
                    }
                } else if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (int)) {
                    if ((int)value <= short.MaxValue && (int)value >= short.MinValue) {
                        parsedValue = Convert.ToInt16 ((int)value);
                    }
                } else if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (byte)) {
                    parsedValue = Convert.ToInt16 ((byte)value);
                }
            } else if (propertyStructure.DestinationPropertyInfo.PropertyType == typeof (byte)) {
                if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (long)) {
                    if ((long)value <= byte.MaxValue && (long)value >= byte.MinValue) {
                        parsedValue = Convert.ToByte ((long)value);
                    }
                } else if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (short)) {
                    if ((short)value <= byte.MaxValue && (short)value >= byte.MinValue) {
                        parsedValue = Convert.ToByte ((short)value);
                    }
                } else if (propertyStructure.SourcePropertyInfo.PropertyType == typeof (int)) {
                    if ((int)value <= byte.MaxValue && (int)value >= byte.MinValue) {
                        parsedValue = Convert.ToByte ((int)value);
                    }
                }
            }
            // A null parsedValue means out of range or equal types, and the destination keeps its
            // current value.
            if (parsedValue != null) {
                propertyStructure.DestinationPropertyInfo.SetValue (propertyStructure.Destination, parsedValue, null);
            }
            return null;
        }
    }
}
