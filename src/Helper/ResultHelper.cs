namespace ObjectTransposeApi.Helper {
    /// <summary>
    /// Helper class that stores the result of the helper methods
    /// </summary>
	internal class ResultHelper {
		/// <summary>
		/// Success together with Value covers three cases: failure, a match, or success with no
		/// match (null Value).
		/// </summary>
		private bool m_success;
		private object m_value;

		internal ResultHelper(bool success, object value) {
			m_success = success;
			m_value = value;
		}

		internal bool Success {
			get {
				return m_success;
			}
		}

		internal object Value {
			get {
				return m_value;
			}
		}
	}
}
