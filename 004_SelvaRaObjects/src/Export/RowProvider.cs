using System.Collections;
using System.Collections.Generic;

namespace SelvaRa.Objects.Export
{
    /// <summary>
    /// Provides an abstraction for supplying a CSV with multiple rows.
    /// </summary>
    public abstract class RowProvider : IEnumerable<Row>
    {
        /// <summary>
        /// Returns an enumerator that iterates through the collection of <see cref="Row"/>s.
        /// </summary>
        /// <returns>An enumerator that iterates through the collection of <see cref="Row"/>s.</returns>
        public abstract IEnumerator<Row> GetEnumerator();

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
