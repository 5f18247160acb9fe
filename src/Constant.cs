namespace ObjectTransposeApi {
    /// <summary>
    /// Constant list
    /// Reason to store method names and property names
    /// (1) Reflection (method names)
    /// (2) ExpandoObject (property names)
    /// </summary>
    static class Constant {
        /// <summary>
        /// Number of type arguments expected on a generic dictionary.
        /// </summary>
        internal const int LENGTH_DICTIONARY_ARGUMENTS = 2;
        internal const string PROPERTY_VALUES = "Values";
        internal const string METHOD_GET_ENUMERATOR = "GetEnumerator";
        internal const string PROPERTY_CURRENT = "Current";
        internal const string METHOD_MOVE_NEXT = "MoveNext";
        internal const string METHOD_ADD = "Add";
    }
}
