// Stand-in for the native GeoDB engine (which is not served): its memory allocator.
// The wrapper narrows native pointers to 32 bits (DbTable(int), the string slots of XformSpec),
// as the 32-bit engine allowed. On a 64-bit Linux process this
// allocator therefore takes its blocks from memory mapped below 2 GB (mmap MAP_32BIT).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRALIA.GeoDb
{
    internal static unsafe class NativeHeap
    {
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        private const int ChunkSize = 1 << 20;
        private static readonly object _lock = new object();
        private static readonly Dictionary<int, Stack<IntPtr>> _freeLists = new Dictionary<int, Stack<IntPtr>>();
        private static byte* _chunk;
        private static int _used = ChunkSize;

        /// <summary>Blocks are rounded to 16 bytes and carry their size in the 16 bytes before them.</summary>
        public static void* Alloc(uint size)
        {
            int rounded = (int)((size + 15) & ~15u);
            if (rounded == 0) rounded = 16;
            if (IntPtr.Size == 4 || Environment.OSVersion.Platform != PlatformID.Unix)
            {
                byte* block = (byte*)Marshal.AllocHGlobal(rounded + 16);
                *(int*)block = rounded;
                Clear(block + 16, rounded);
                return block + 16;
            }
            lock (_lock)
            {
                Stack<IntPtr> free;
                if (_freeLists.TryGetValue(rounded, out free) && free.Count > 0)
                {
                    byte* reused = (byte*)free.Pop();
                    Clear(reused, rounded);
                    return reused;
                }
                if (_used + rounded + 16 > ChunkSize)
                {
                    int chunk = Math.Max(ChunkSize, rounded + 16);
                    // PROT_READ|PROT_WRITE, MAP_PRIVATE|MAP_ANONYMOUS|MAP_32BIT
                    IntPtr mem = mmap(IntPtr.Zero, (UIntPtr)(uint)chunk, 3, 0x02 | 0x20 | 0x40, -1, IntPtr.Zero);
                    if (mem == new IntPtr(-1)) throw new OutOfMemoryException("GeoDb engine: no low memory.");
                    _chunk = (byte*)mem;
                    _used = 0;
                }
                byte* p = _chunk + _used + 16;
                *(int*)(p - 16) = rounded;
                _used += rounded + 16;
                return p;
            }
        }

        public static void Free(void* p)
        {
            if (p == null) return;
            byte* block = (byte*)p;
            int rounded = *(int*)(block - 16);
            if (IntPtr.Size == 4 || Environment.OSVersion.Platform != PlatformID.Unix)
            {
                Marshal.FreeHGlobal((IntPtr)(block - 16));
                return;
            }
            lock (_lock)
            {
                Stack<IntPtr> free;
                if (!_freeLists.TryGetValue(rounded, out free)) _freeLists[rounded] = free = new Stack<IntPtr>();
                free.Push((IntPtr)block);
            }
        }

        private static void Clear(byte* p, int length)
        {
            for (int i = 0; i < length; i++) p[i] = 0;
        }

        private static readonly Dictionary<string, IntPtr> _strings = new Dictionary<string, IntPtr>();

        /// <summary>A lasting, null-terminated UTF-16 copy of s, as the engine's string accessors return.</summary>
        public static char* Str(string s)
        {
            if (s == null) s = "";
            lock (_strings)
            {
                IntPtr p;
                if (!_strings.TryGetValue(s, out p))
                {
                    p = Marshal.StringToHGlobalUni(s);
                    _strings[s] = p;
                }
                return (char*)p;
            }
        }

        /// <summary>A low-memory copy of s that NativeEngine.free releases (XformSpec string slots).</summary>
        public static char* LowStr(string s)
        {
            char* p = (char*)Alloc((uint)((s.Length + 1) * 2));
            for (int i = 0; i < s.Length; i++) p[i] = s[i];
            p[s.Length] = '\0';
            return p;
        }
    }
}
