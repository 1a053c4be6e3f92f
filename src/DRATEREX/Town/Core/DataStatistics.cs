using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A running window of the last values appended (at most its capacity).
    /// </summary>
    public class DataStatistics
    {
        private readonly int capacity;
        private readonly Queue<float> values = new Queue<float>();

        public DataStatistics(int capacity)
        {
            this.capacity = capacity;
        }

        public void Append(float value)
        {
            values.Enqueue(value);
            if (values.Count > capacity)
            {
                values.Dequeue();
            }
        }

        /// <summary>
        /// The mean of the window; 0 when it is empty.
        /// </summary>
        public float Average()
        {
            if (values.Count == 0)
            {
                return 0f;
            }
            float sum = 0f;
            foreach (float value in values)
            {
                sum += value;
            }
            return sum / values.Count;
        }

        public void Clear()
        {
            values.Clear();
        }
    }
}
