/*
 * Lets collections of CIDRSObj wrappers treat two wrappers as equal when they lead to the same
 * native address, found by following each wrapper's pointer through two marshalled structures.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class CIDRSObjeCompare : IEqualityComparer<CIDRSObj>
    {
        #region ImplementationOfIEqualityComparer

        /// <exclude />
        /// <hide />
        public bool Equals(CIDRSObj obj1, CIDRSObj obj2)
        {
            IntPtr ptr1 = obj1.GetPointer();
            IntPtr ptr2 = obj2.GetPointer();

            ClassPointer clsPtr1 = (ClassPointer)Marshal.PtrToStructure(ptr1, typeof(ClassPointer));
            ClassPointer clsPtr2 = (ClassPointer)Marshal.PtrToStructure(ptr2, typeof(ClassPointer));

            Pointer p1 = (Pointer)Marshal.PtrToStructure(clsPtr1.ptr, typeof(Pointer));
            Pointer p2 = (Pointer)Marshal.PtrToStructure(clsPtr2.ptr, typeof(Pointer));

            // Equality rests only on the innermost pointer value, so two distinct wrapper objects
            // that lead to the same value compare equal.
            return (p1.ptr == p2.ptr);
        }

        /// <exclude />
        /// <hide />
        public int GetHashCode(CIDRSObj obj)
        {
            IntPtr ptr = obj.GetPointer();
            ClassPointer clsPtr = (ClassPointer)Marshal.PtrToStructure(ptr, typeof(ClassPointer));
            Pointer p = (Pointer)Marshal.PtrToStructure(clsPtr.ptr, typeof(Pointer));

            // Hashes that same innermost pointer value, which keeps the hash consistent with
            // Equals.
            return p.ptr.GetHashCode();
        }
        #endregion
    }
}
