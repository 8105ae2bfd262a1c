using System;
using System.Collections.Generic;
using System.IO;

namespace RevitApiDLL
{
    /// <summary> List of records read from the AxisVM stream; Add gives the index of the new item. </summary>
    public class DataList<T> : List<T>
    {
        /// <summary>
        /// The new modifier hides List&lt;T&gt;.Add, so a caller that holds this object as a
        /// List&lt;T&gt; gets the base method, which returns nothing.
        /// </summary>
        public new int Add(T item)
        {
            base.Add(item);
            // Count - 1 is the position of the item just appended, so the first item gets 0.
            return Count - 1;
        }

        /// <summary> Reads an Int32 count, then appends loader(i) for each i. </summary>
        public void LoadFromStream(BinaryReader reader, string name, int version, Func<int, T> loader)
        {
            // A count of zero or less appends nothing.
            int count = reader.ReadInt32(name, "Count");
            for (int i = 0; i < count; i++)
            {
                Add(loader(i));
            }
        }
    }

    /// <summary> Records read from the AxisVM stream, stored under the id their key function gives. </summary>
    public class DataDictionary<T> : Dictionary<int, T>
    {
        private readonly Func<T, int> FKey;

        public DataDictionary(Func<T, int> key)
        {
            FKey = key;
        }

        /// <summary>
        /// Assigning through the indexer means a second item with the same key replaces the first
        /// instead of throwing.
        /// </summary>
        public void Add(T item) => this[FKey(item)] = item;

        /// <summary> Reads an Int32 count, then stores loader(i) for each i under its key. </summary>
        public void LoadFromStream(BinaryReader reader, string name, int version, Func<int, T> loader)
        {
            int count = reader.ReadInt32(name, "Count");
            for (int i = 0; i < count; i++)
            {
                Add(loader(i));
            }
        }
    }
}
