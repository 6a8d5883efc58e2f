using System;

namespace TalraFen
{
    /// <summary>
    /// Wraps an IntPtr so one value can be handed to APIs expecting int, uint or IntPtr without an
    /// explicit cast at each call site.
    /// </summary>
    class IntPtrTypeMatcher
    {
        private IntPtr _value;

        public IntPtrTypeMatcher(IntPtr value)
        {
            _value = value;
        }

        // By having a static implicit conversion operator, C# will perform all of the
        // hard work to make sure it selects the correct overload based on the type of
        // the parameter you pass in ...
        public static implicit operator int(IntPtrTypeMatcher h)
        {
            return (int)h._value;
        }

        public static implicit operator uint(IntPtrTypeMatcher h)
        {
            // Casts through int first, so a 64-bit pointer is truncated to its low 32 bits and a
            // negative int keeps its bit pattern, e.g. -1 becomes 4294967295.
            return (uint)(int)h._value;
        }

        // But you may also want to convert back to an IntPtr object...
        public static implicit operator IntPtr(IntPtrTypeMatcher h)
        {
            return h._value;
        }

        public static implicit operator IntPtrTypeMatcher(IntPtr h)
        {
            return new IntPtrTypeMatcher(h);
        }
    }
}
