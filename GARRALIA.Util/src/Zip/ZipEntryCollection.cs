using System;
using System.Collections;

namespace GARRALIA.Util.Zip
{
    /// <summary>
    /// A strongly typed collection of <see cref="ZipEntry"/> objects.
    /// </summary>
    [Serializable()]
    public class ZipEntryCollection : CollectionBase
    {
        #region Constructors
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        public ZipEntryCollection()
        {
        }
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        public ZipEntryCollection(ZipEntryCollection value)
        {
            // Copies the entries of value one at a time; a null value throws
            // NullReferenceException inside AddRange.
            this.AddRange(value);
        }
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        public ZipEntryCollection(ZipEntry[] value)
        {
            this.AddRange(value);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Strongly typed indexer property.
        /// </summary>
        public ZipEntry this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if something other than a ZipEntry was put
                // in through the untyped IList.
                return (ZipEntry)this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Strongly typed Add method.
        /// </summary>
        public int Add(ZipEntry value)
        {
            // Returns the index the entry was placed at. CollectionBase rejects null with
            // ArgumentNullException; duplicates are accepted.
            return this.List.Add(value);
        }
        /// <summary>
        /// Adds the elements of an <see cref="ZipEntry"/> array to the end of the collection.
        /// </summary>
        public void AddRange(ZipEntry[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                this.Add(value[i]);
            }
        }
        /// <summary>
        /// Adds the elements of a <see cref="ZipEntry"/> collection to the end of the collection.
        /// </summary>
        public void AddRange(ZipEntryCollection value)
        {
            for (int i = 0; i < value.Count; i++)
            {
                this.Add(value[i]);
            }
        }
        /// <summary>
        /// Determines whether a specified <see cref="ZipEntry"/> is in the collection.
        /// </summary>
        public bool Contains(ZipEntry value)
        {
            // Matching goes through Equals on the stored entries, the same way ArrayList does it.
            return this.List.Contains(value);
        }
        /// <summary>
        /// Copies the collection to an Array, starting at a particular index.
        /// </summary>
        public void CopyTo(ZipEntry[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
        /// <summary>
        /// Returns the index in the collection of a specified <see cref="ZipEntry"/>.
        /// </summary>
        public int IndexOf(ZipEntry value)
        {
            return this.List.IndexOf(value);
        }
        /// <summary>
        /// Inserts a <see cref="ZipEntry"/> into the collection at the specified index.
        /// </summary>
        public void Insert(int index, ZipEntry value)
        {
            this.List.Insert(index, value);
        }
        /// <summary>
        /// Returns an enumerator that can iterate through the elements of the collection.
        /// </summary>
        new public ZipEntryEnumerator GetEnumerator()
        {
            // Hides the base GetEnumerator, so foreach over this type gets a typed Current with no
            // cast.
            return new ZipEntryEnumerator(this);
        }
        /// <summary>
        /// Removes a specific <see cref="ZipEntry"/> from the collection.
        /// </summary>
        public void Remove(ZipEntry value)
        {
            // Removes only the first match. CollectionBase throws ArgumentException when the entry
            // is not in the list.
            this.List.Remove(value);
        }
        #endregion
        /// <summary>
        /// Enumerator.
        /// </summary>
        public class ZipEntryEnumerator : IEnumerator
        {
            #region Implementation (data)
            /// <summary>
            /// Wraps the base list enumerator. Changing the collection during enumeration makes
            /// MoveNext throw InvalidOperationException.
            /// </summary>
            private IEnumerator baseEnumerator;
            private IEnumerable temp;
            #endregion
            #region Constructors
            /// <summary>
            /// Constructor.
            /// </summary>
            public ZipEntryEnumerator(ZipEntryCollection mappings)
            {
                this.temp = ((IEnumerable)(mappings));
                this.baseEnumerator = temp.GetEnumerator();
            }
            #endregion
            #region Properties
            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public ZipEntry Current
            {
                get
                {
                    return ((ZipEntry)(baseEnumerator.Current));
                }
            }
            object IEnumerator.Current { get { return baseEnumerator.Current; } }
            #endregion
            #region Methods
            /// <summary>
            /// Advances the enumerator to the next element in the collection.
            /// </summary>
            public bool MoveNext()
            {
                return baseEnumerator.MoveNext();
            }
            /// <summary>
            /// The explicit interface members forward to the same base enumerator as the public
            /// ones, so both stay in step.
            /// </summary>
            bool IEnumerator.MoveNext()
            {
                return baseEnumerator.MoveNext();
            }
            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            public void Reset()
            {
                baseEnumerator.Reset();
            }
            void IEnumerator.Reset()
            {
                baseEnumerator.Reset();
            }
            #endregion
        }
    }
}
