using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// A list of IDRS objects, enums or structures, kept in step with the engine's array.
    /// </summary>
    /// <typeparam name="T">The element type</typeparam>
    public class CIDRSObjArray<T> : IList<T>
    {
        #region Private members

        /// <summary>
        /// Set to null once the object is disposed, so no member that reaches the native array can
        /// be used after Dispose or finalisation.
        /// </summary>
        private WGIDRSObjArray m_wgInstance;

        // Managed copy of the elements of the native array.
        private List<T> m_list = new List<T>();

        // Hash of the native array when the managed copy was last in step with it.
        private ulong m_ulHash;

        /// <summary>
        /// Set by Dispose or by the finalizer, whichever runs first, so the native array is
        /// destroyed at most once.
        /// </summary>
        private bool m_disposedValue;

        #endregion

        /// <summary>
        /// Wraps a native array and loads its elements.
        /// </summary>
        /// <param name="ptr">The native array handle</param>
        /// <param name="returnLocal">true when this object owns the handle and destroys it</param>
        internal CIDRSObjArray(IntPtr ptr, bool returnLocal = false)
        {
            m_wgInstance = new WGIDRSObjArray(ptr, returnLocal);
            // The hash is read only after the elements are loaded, so IsArrayPtrDifferent compares
            // against the state the managed copy holds.
            m_wgInstance.UpdateArray<T>(m_list);
            m_ulHash = m_wgInstance.GetHash();
        }

        /// <summary>
        /// Constructor: an empty array.
        /// </summary>
        public CIDRSObjArray()
        {
            try
            {
                m_wgInstance = new WGIDRSObjArray();
                m_wgInstance.Create(typeof(T));
                m_ulHash = m_wgInstance.GetHash();
            }
            finally
            {
                // Keeps this object reachable until the native calls return, so the finalizer
                // cannot destroy the native array while they run.
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CIDRSObjArray()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Releases the native array when this object owns it.
        /// </summary>
        public void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            // Runs even on a second Dispose call; the finalizer then never repeats the Destroy.
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Tells whether a native array handle returned by a getter differs from the array this object holds:
        /// another native array, or the same one whose content changed since it was loaded.
        /// When it does not differ, the caller destroys the duplicate handle and keeps this object.
        /// </summary>
        /// <param name="ptr">The native array handle returned by the getter</param>
        /// <returns>true when a new CIDRSObjArray must be built from the handle</returns>
        internal bool IsArrayPtrDifferent(IntPtr ptr)
        {
            IntPtr ptrOwn = GetPointer();
            if (ptr == ptrOwn)
            {
                // The same handle can still hold changed content, so the hash and the element
                // count are both checked.
                return m_wgInstance.GetHash() != m_ulHash || m_wgInstance.GetCount() != (uint)m_list.Count;
            }
            if (ptr == IntPtr.Zero || ptrOwn == IntPtr.Zero)
            {
                return true;
            }
            // A handle points at a ClassPointer whose first field is the address of the native array.
            if (Marshal.ReadIntPtr(ptr) != Marshal.ReadIntPtr(ptrOwn))
            {
                return true;
            }
            // false: this wrapper does not own the other handle, so the caller keeps the choice of
            // destroying it.
            WGIDRSObjArray wgOther = new WGIDRSObjArray(ptr, false);
            return wgOther.GetHash() != m_ulHash || wgOther.GetCount() != (uint)m_list.Count;
        }

        #region IList<T>

        /// <inheritdoc />
        public T this[int index]
        {
            get
            {
                return m_list[index];
            }
            set
            {
                // The index is checked before the native call, so a bad index leaves both arrays
                // untouched.
                if (index < 0 || index >= m_list.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }
                try
                {
                    // Native array first, then the managed copy: if the native call throws, the
                    // copy still matches the array.
                    m_wgInstance.SetAt<T>((uint)index, value);
                    m_list[index] = value;
                    // The hash is refreshed after every change made through this object, so such
                    // changes never count as differences in IsArrayPtrDifferent.
                    m_ulHash = m_wgInstance.GetHash();
                }
                finally
                {
                    // The value stays reachable until the native call that stores it has returned.
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <inheritdoc />
        public int Count
        {
            get
            {
                // Read from the managed copy, not from the native array.
                return m_list.Count;
            }
        }

        /// <inheritdoc />
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc />
        public void Add(T item)
        {
            try
            {
                m_wgInstance.AddTail<T>(item);
                m_list.Add(item);
                m_ulHash = m_wgInstance.GetHash();
            }
            finally
            {
                GC.KeepAlive(item);
                GC.KeepAlive(this);
            }
        }

        /// <inheritdoc />
        public void Insert(int index, T item)
        {
            // index == Count is allowed and appends at the tail.
            if (index < 0 || index > m_list.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            try
            {
                m_wgInstance.InsertAt<T>((uint)index, item);
                m_list.Insert(index, item);
                m_ulHash = m_wgInstance.GetHash();
            }
            finally
            {
                GC.KeepAlive(item);
                GC.KeepAlive(this);
            }
        }

        /// <inheritdoc />
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= m_list.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            try
            {
                m_wgInstance.RemoveAt((uint)index, 1);
                m_list.RemoveAt(index);
                m_ulHash = m_wgInstance.GetHash();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <inheritdoc />
        public bool Remove(T item)
        {
            // Goes through IndexOf, so a different wrapper of the same native object is also found
            // and removed.
            int index = IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        /// <inheritdoc />
        public void Clear()
        {
            try
            {
                m_wgInstance.RemoveAll();
                m_list.Clear();
                m_ulHash = m_wgInstance.GetHash();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <inheritdoc />
        public int IndexOf(T item)
        {
            // The list's own equality is tried first; the element-by-element comparison runs only
            // when it finds nothing.
            int index = m_list.IndexOf(item);
            if (index < 0 && item is CIDRSObj objItem)
            {
                // Two wrappers of the same native object are the same element.
                CIDRSObjeCompare comparer = new CIDRSObjeCompare();
                for (int i = 0; i < m_list.Count; i++)
                {
                    if (m_list[i] is CIDRSObj objElement && comparer.Equals(objElement, objItem))
                    {
                        // The first matching element wins when several wrap the same native
                        // object.
                        return i;
                    }
                }
            }
            return index;
        }

        /// <inheritdoc />
        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        /// <inheritdoc />
        public void CopyTo(T[] array, int arrayIndex)
        {
            m_list.CopyTo(array, arrayIndex);
        }

        /// <inheritdoc />
        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates the managed copy; changing the list during enumeration throws, as List<T>
            // does.
            return m_list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion
    }
}
