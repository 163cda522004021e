/*
 * Presents a COM collection as a read-only IList of its items through late binding, as
 * COMEnumPropsWrapper does, but returning each item itself. The indexer calls the item property
 * with the shifted index, Count reads the count property, and mutating members throw
 * NotSupportedException. Enumeration does not go through the indexer; it uses the COM object's own
 * enumerator.
 */
namespace XlDiffLib.Tools
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Globalization;

    public class COMEnumWrapper : IList
    {
        object ComObject;

        object SyncRoot;

        string CountPropName = "Count";
        string ItemPropName = "Item";
        /// <summary>
        /// Offset added to zero-based indexes; with the default 1, list[2] requests Item(3) from
        /// the collection.
        /// </summary>
        int IndexShift = 1;

        public COMEnumWrapper(object ComObject)
        {
            this.ComObject = ComObject;
        }

        public COMEnumWrapper(object ComObject, string CountPropName, string ItemPropName, int IndexShift)
        {
            this.ComObject = ComObject;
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
                // Any failure of the late-bound call propagates to the caller;
                // COMEnumPropsWrapper, by contrast, returns null when reading its member fails.
                return ComObject.GetType().InvokeMember(
                ItemPropName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                null,
                ComObject,
                new object[] { index + IndexShift },
                new CultureInfo(1033)
                );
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
                // Cast straight to int, so the count property must return an int.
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

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Needs the wrapped object itself to be IEnumerable, otherwise the cast throws
            // InvalidCastException; item order comes from the COM enumerator, and IndexShift and
            // ItemPropName play no part.
            return ((IEnumerable)ComObject).GetEnumerator();
        }
    }
}
