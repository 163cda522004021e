/*
 * Presents a COM collection as a read-only IList whose elements are one named property of each COM
 * item. Every access is late-bound through InvokeMember with a fixed culture: Count reads the
 * count property, and the indexer calls the item property with the shifted index and then reads
 * the Member property of the returned item. Enumeration walks the indexer from 0 up to Count, so
 * it yields the same values. Mutating members throw NotSupportedException.
 */
namespace XlDiffLib.Tools
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Globalization;

    public class COMEnumPropsWrapper : IList
    {
        object ComObject;

        object SyncRoot;

        /// <summary>
        /// Name of the property read from each item; CountPropName, ItemPropName and IndexShift
        /// default to "Count", "Item" and 1 unless the five-argument constructor sets them.
        /// </summary>
        string Member;
        string CountPropName = "Count";
        string ItemPropName = "Item";
        /// <summary>
        /// Added to each zero-based index before calling the item property; with the default 1,
        /// list[0] asks the COM collection for Item(1).
        /// </summary>
        int IndexShift = 1;

        public COMEnumPropsWrapper(object ComObject, string Member)
        {
            this.ComObject = ComObject;
            this.Member = Member;
        }

        public COMEnumPropsWrapper(object ComObject, string Member, string CountPropName, string ItemPropName, int IndexShift)
        {
            this.ComObject = ComObject;
            this.Member = Member;
            this.CountPropName = CountPropName;
            this.ItemPropName = ItemPropName;
            this.IndexShift = IndexShift;
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
        {
            throw new NotSupportedException();
        }

        bool IList.Contains(object value)
        {
            throw new NotSupportedException();
        }

        int IList.IndexOf(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        bool IList.IsFixedSize
        {
            get
            {
                return false;
            }
        }

        bool IList.IsReadOnly
        {
            get
            {
                return true;
            }
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        object IList.this[int index]
        {
            get
            {
                // Errors from the item call itself propagate; only the Member read below is
                // guarded.
                object ComItem = ComObject.GetType().InvokeMember(
                ItemPropName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                null,
                ComObject,
                new object[] { index + IndexShift },
                new CultureInfo(1033)
                );

                object implobj = null;

                // If reading Member fails, the element comes back as null instead of throwing, so
                // enumeration continues past items that lack it.
                try
                {
                    implobj = ComItem.GetType().InvokeMember(
                    Member,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                    null,
                    ComItem,
                    null,
                    new CultureInfo(1033)
                    );
                }
                catch (Exception)
                {
                }

                return implobj;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        int ICollection.Count
        {
            get
            {
                // The returned value is cast straight to int, so the count property must yield an
                // int.
                return (int)ComObject.GetType().InvokeMember(
                CountPropName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                null,
                ComObject,
                null,
                new CultureInfo(1033)
                );
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return SyncRoot;
            }
        }

        /// <summary>
        /// Enumeration yields the Member property of each element, as the indexer does.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            IList list = this;
            // Count is read again through COM on each loop test, so a collection that changes size
            // during enumeration changes how many items are yielded.
            for (int i = 0; i < list.Count; i++)
                yield return list[i];
        }
    }
}
