/*
 * Adds every item of a sequence to a queue in order; a null sequence adds nothing, so callers can
 * pass handler results without a null check.
 */
using System.Collections.Generic;

namespace ObjectTransposeApi.Extension {
    /// <summary>
    /// Queue extension methods
    /// </summary>
    public static class QueueExtension {
        public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> range) {
            if (range == null) {
                return;
            }
            foreach (var instance in range) {
                queue.Enqueue(instance);
            }
        }
    }
}
