internal partial class Module1 {
	/// <summary>
	/// Static fields marked FixedAddressValueType keep one fixed address for the life of the
	/// process, so native code that holds a pointer to one of them stays valid. sv is the once-flag
	/// for the unload handler. a(object, EventArgs) swaps it from 0 to 1 with Interlocked.Exchange
	/// and runs its teardown only for the caller that saw 0. dl() writes 0 back into it, which arms
	/// the handler again.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int sv;
	/// <summary>
	/// sy holds an rg.a value, as td, ti and tl do. dg() writes (rg.a)0 back into it.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static rg.a sy;
	/// <summary>
	/// ta is a flag that dk() sets to false.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static bool ta;
	/// <summary>
	/// td is the rg.a field that di() resets to (rg.a)0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static rg.a td;
	/// <summary>
	/// tf gates the unload handler. a(object, EventArgs) does nothing at all while tf is 0, so
	/// dm(), which writes 0 here, switches teardown off even if the unload event fires.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int tf;
	/// <summary>
	/// ti is the rg.a field that dj() resets to (rg.a)0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static rg.a ti;
	/// <summary>
	/// tl is the rg.a field that dh() resets to (rg.a)0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static rg.a tl;
	/// <summary>
	/// c2() sets d7 to 32 when it fills d8 and ea. The value is the slot count of the 128-byte
	/// block that c2 allocates, at 4 bytes per function pointer: 128 / 4 = 32.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static uint d7;
	/// <summary>
	/// c2() sets d8 and ea to the same pointer, the one that e(void*) returns for the new 128-byte
	/// block. Code that changes one of them has to keep the pair consistent with d7.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* d8;
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* ea;
	/// <summary>
	/// ed holds a raw GCHandle value. When ed is non-null, dd() turns it back into a GCHandle with
	/// GCHandle.FromIntPtr. c9() sets ed to null before it creates a new lock object, so a handle
	/// from earlier is not read again.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe void* ed;
	/// <summary>
	/// ee counts nested users of the lock object. c9() sets it to 0 when it has to create the
	/// object, then increments it on every call. c5() decrements it and calls db() once it gets
	/// back to 0, so every c9() or c6() needs exactly one matching c5().
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int ee;
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static q el;
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static q9 je;
	/// <summary>
	/// Every DllImport declaration below sets SetLastError, so the runtime saves the native
	/// last-error value after each call. Each ThisCall entry passes p0 as the object pointer the
	/// native method works on, and its remaining parameters as ordinary arguments.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* d(st* p0, st* p1);

	/// <summary>
	/// aah(st*) is the per-string cleanup this class runs before it frees memory. The mv release
	/// runs it on every 28-byte element, and the gc.a tree erase runs it on the string at offset 12
	/// of each node.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void aah(st* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* aaj(st* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint r();

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int q();

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int i(void* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, uint p2, sbyte* p3, uint p4, sbyte* p5, uint p6, sbyte* p7, uint p8);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint a(b2* p0, sbyte* p1, uint p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(void* p0, int p1);

	/// <summary>
	/// h(void*) is the release call for every block this class gives back. Tree nodes, the ry and
	/// mv element buffers, and the allocator forwards that ignore their count argument all go
	/// through it.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void h(void* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void* p0, void* p1, int p2, void* p3);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void g(void* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void* p0, void* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ik* a(ik* p0, ik* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void b(ik* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint i(sbyte* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public unsafe static extern bool a(int* p0, int* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public unsafe static extern bool c(t9* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(t9* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(t9* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(t9* p0, int p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern long p();

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern c1* a(c1* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* a(m8.b* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(tw* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* aak(st* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* d(st* p0, sbyte* p1);

	/// <summary>
	/// The c1 copy routine a(c1*, c1*) uses this overload for every string member of the 352-byte
	/// record, instead of copying those bytes directly.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* c(st* p0, st* p1);

	/// <summary>
	/// This overload receives the temporary ANSI buffers built by b(string, st*) and a(string,
	/// st*). Those buffers are freed as soon as the call returns, so the st must not keep the raw
	/// pointer.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* c(st* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* b(st* p0, st* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern s6* a(st* p0, s6* p1, on p2);

	/// <summary>
	/// The request helpers apply aal(st*) to their output strings (reason, and url where present)
	/// before any argument check. It therefore runs even when the helper returns E_INVALIDARG
	/// straight afterwards.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void aal(st* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern s6* b(st* p0, s6* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern s6* a(st* p0, s6* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern om* a(st* p0, om* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public unsafe static extern bool aam(st* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(kk* p0, int p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern pm* c(kk* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ph* b(ph* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern tw* a(tw* p0, int p1, int p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* a(tw* p0, st* p1);

	/// <summary>
	/// aad(on*) compares an iterator position against the pointer that aan returns for the owner. A
	/// position at or below it fails the check and leads to o().
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* aan(st* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(pm* p0, sbyte p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void b(pm* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(pm* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ph* b(kk* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(ph* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(pm* p0, sbyte* p1, int p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte a(kk* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* c(uint p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(void* p0, n2* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(an* p0, sbyte* p1, sbyte* p2, void* p3, uint p4);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(an* p0, sbyte* p1, void* p2, uint p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(an* p0, sbyte* p1, sbyte* p2, ry* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(an* p0, sbyte* p1, ry* p2);

	/// <summary>
	/// Every iterator check in this class calls o() when the owner is zero, when two owners differ,
	/// or when a position is outside its range.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void o();

	/// <summary>
	/// The request helpers call this overload with 500 (0x1F4) right after the service reports a
	/// non-zero status, and before they return their failure code.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void a(uint p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* a(sbyte* p0, int p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* a(m8* p0, st* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern m8.b* a(m8.b* p0, m8* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void aau(m8.b* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public unsafe static extern bool a(st* p0, st* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public static extern bool n();

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ik* a(ik* p0, sbyte** p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ik* a(ik* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ph* a(ph* p0, st* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void* p0, uint p1, void* p2, uint p3);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int c(sbyte* p0, uint p1, sbyte* p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(sbyte* p0, uint p1, sbyte* p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* c(sbyte* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint aao(st* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(sbyte* p0, st* p1, st* p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(sbyte** p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* b(st* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* zz(st* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(st* p0, uint p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(hf* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern b2* h(sbyte* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(bq* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(ke p0, sbyte* p1, uint* p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* aag(uint p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void f(void* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(int p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* aav(uint p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern m8* a(m8* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(ll* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* m();

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void a(int p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void l();

	/// <summary>
	/// c(no*) calls this with the stage message it reads back from the state handle, together with
	/// the exception it caught. For a thrown value that is not an Exception, it passes null.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void a(string p0, System.Exception p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void a(string p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void k();

	/// <summary>
	/// a(no*, Exception) calls this when its own cleanup throws. It passes the exception that
	/// started the cleanup together with the new one, or null for a thrown value that is not an
	/// Exception.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void a(System.Exception p0, System.Exception p1);

	/// <summary>
	/// e(no*) registers the static handler a(object, EventArgs) through this entry.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void a(System.EventHandler p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void j();

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void i();

	/// <summary>
	/// c2() and c3() pass their new 128-byte block through this entry and store the pointer it
	/// returns, not the address that AllocHGlobal gave them.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* e(void* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* d(void* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* h();

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern void g();

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(c9* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern m8.a* a(m8.a* p0, uint p1, sbyte* p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void c(tm* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void b(tm* p0);

	/// <summary>
	/// a(m8*, string) calls this with a temporary ANSI copy of the key, which it frees right after
	/// the call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public unsafe static extern bool aaz(m8* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern st* aaw(st* p0, st* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ph* a(ph* p0, int p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ph* a(ph* p0, long p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ma* b(ma* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(ma* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern sp* abc(ma* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(bt* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void aax(st* p0, st* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void* p0, void* p1, int p2, sbyte* p3, int p4, void** p5, void** p6);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, s0* p4, uint p5, int p6, m9** p7, uint* p8);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int e(sbyte** p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(sbyte* p0, sbyte* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int f();

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(q2** p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int g(sbyte* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, void** p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(px* p0, sbyte* p1, sbyte*** p2, int* p3, int* p4, sbyte** p5);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, di** p2, uint* p3, m9** p4, uint* p5);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, uint p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(int p0, q2** p1, uint* p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void* p0, m7* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int d(sbyte* p0, sbyte* p1, sbyte** p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int d(sbyte** p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int c(sbyte* p0, sbyte* p1, di** p2, uint* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(q4* p0, int p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int f(sbyte* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void* p0, sbyte* p1, sbyte** p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(q4* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(di** p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int abe(void* p0, m7* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern b2* e(sbyte* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, lz p2, sbyte** p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* b(px* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int a(ff p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, di** p1, uint* p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(ke p0, char* p1, uint* p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(sbyte* p0, lz p1, sbyte* p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int e();

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(sbyte* p0, sbyte* p1, di** p2, uint* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int c(void* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(sbyte* p0, sbyte** p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void** p0, uint p1, sbyte* p2, long* p3, sbyte** p4);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(void* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int c(void** p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, di** p2, uint* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int abf(q4* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(void** p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void c(sbyte** p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void** p0, int p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(m9** p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int d(sbyte* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void** p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(pw* p0, void** p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, px** p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(char* p0, char* p1, uint p2, l2* p3, l2* p4, void** p5);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, sbyte* p2, lz p3);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int c(sbyte* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int d();

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(px* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int c();

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(di** p0, uint* p1, m9** p2, uint* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int b();

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(sbyte* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(long* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int aaf(sbyte* p0, sbyte* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, lz p1, sbyte* p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void* p0, int* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int c(sbyte* p0, sbyte* p1, sbyte** p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(di** p0, uint* p1, m9** p2, uint* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(sbyte* p0, sbyte* p1, sbyte** p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte** p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b(sbyte** p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(b2* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, sbyte** p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(void* p0, int p1, q2** p2, uint* p3);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern long a(sbyte* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(tm* p0, m8* p1, st* p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(tm* p0, sbyte* p1, st* p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public unsafe static extern bool d(tm* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public unsafe static extern bool aba(tm* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(tm* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(tm* p0, int p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(tm* p0, st* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(tm* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public unsafe static extern bool abb(tm* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public unsafe static extern bool abg(tm* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern m8* a(m8* p0, m8.a* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void aai(m8* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int abd(ma* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern ft* a(ft* p0, int p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int a();

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* aay(ik* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, sbyte* p1, sbyte* p2, long* p3, sbyte** p4);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void a(void* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte* p0, av* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern int a(sbyte** p0);

	/// <summary>
	/// Writes a native message to the event log through b8.a at Information level. A null pointer
	/// or an empty string (first byte 0) writes nothing. new string(sbyte*) reads bytes up to the
	/// first zero byte, so the text must be zero-terminated.
	/// </summary>
	internal unsafe static void n(sbyte* message)
	{
		if (message != null && *message != 0)
		{
			global::b8.a(new string(message), System.Diagnostics.EventLogEntryType.Information);
		}
	}

	/// <summary>
	/// Warning-level version of n(sbyte*). A null or empty message is skipped in the same way, and
	/// the text is read up to the first zero byte.
	/// </summary>
	internal unsafe static void m(sbyte* message)
	{
		if (message != null && *message != 0)
		{
			global::b8.a(new string(message), System.Diagnostics.EventLogEntryType.Warning);
		}
	}

	/// <summary>
	/// Error-level version of n(sbyte*). It keeps the same rule: a null pointer or a leading zero
	/// byte means nothing is logged.
	/// </summary>
	internal unsafe static void l(sbyte* message)
	{
		if (message != null && *message != 0)
		{
			global::b8.a(new string(message), System.Diagnostics.EventLogEntryType.Error);
		}
	}

	internal unsafe static void b(void* first, void* second)
	{
	}

	internal unsafe static void a(ax* container)
	{
	}

	/// <summary>
	/// Copies a managed string into the native st at target. The string is marshalled to a
	/// temporary ANSI block on the unmanaged heap, passed to c(st*, sbyte*), and freed right after
	/// that call. Returns 0 on success. Returns 0x80004003 (E_POINTER) when text is null, and
	/// target is then not touched. a(string, st*) further down has the same body and the same
	/// results.
	/// </summary>
	internal unsafe static int b(string text, st* target)
	{
		if (text != null)
		{
			System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(text);
			c(target, (sbyte*)(void*)intPtr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr);
			return 0;
		}
		return -2147467261;
	}

	/// <summary>
	/// Converts a native string to a managed string, mapping a null pointer to a null string
	/// instead of failing. Any other pointer is read up to its first zero byte.
	/// </summary>
	internal unsafe static string k(sbyte* text)
	{
		return (text != null) ? new string(text) : ((string)null);
	}

	/// <summary>
	/// Turns an exception into a failing HRESULT. Exception.HResult is read through reflection with
	/// non-public binding flags. A negative value is returned unchanged, for example 0x80070005
	/// comes back as it is. A value of zero or above, a property that is not found, or any
	/// exception during the lookup gives 0x8000FFFF (E_UNEXPECTED). The result is therefore always
	/// negative. a(Exception) below works the same way.
	/// </summary>
	internal static int b(System.Exception exception)
	{
		try
		{
			System.Reflection.PropertyInfo property = typeof(System.Exception).GetProperty("HResult", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty);
			if (property != null)
			{
				int num = (int)property.GetValue(exception, null);
				if (num < 0)
				{
					return num;
				}
			}
		}
		catch (System.Exception)
		{
		}
		return -2147418113;
	}

	/// <summary>
	/// Switches on useUnsafeHeaderParsing in the runtime's internal network settings through
	/// reflection, so HTTP responses whose headers break the strict rules are still accepted.
	/// Success is cached in nz: once it is set, later calls return true at once. If the assembly,
	/// the type, the Section value or the field cannot be found, nz stays false and the next call
	/// tries the whole lookup again. Exceptions thrown by reflection are not caught here.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool dy()
	{
		System.Type type = null;
		object obj = null;
		System.Reflection.FieldInfo field = null;
		if (!nz)
		{
			// The public SettingsSection type is used only to find the assembly that also holds
			// the internal SettingsSectionInternal type.
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
			if (assembly != null)
			{
				type = assembly.GetType("System.Net.Configuration.SettingsSectionInternal");
				if (type != null)
				{
					// Section is read as a static non-public property with no arguments. The
					// object it returns is the instance whose private field is changed below.
					obj = type.InvokeMember("Section", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty, null, null, new object[0]);
					if (obj != null)
					{
						field = type.GetField("useUnsafeHeaderParsing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
						if (field != null)
						{
							field.SetValue(obj, true);
							nz = true;
						}
					}
				}
			}
		}
		return nz;
	}

	internal unsafe static System.Net.WebProxy j(sbyte* proxySettings)
	{
		string text = null;
		string[] array = null;
		System.Uri uri = null;
		System.Net.WebProxy webProxy = null;
		if (proxySettings != null && *proxySettings != 0)
		{
			text = new string(proxySettings);
			text = text.Trim(new char[1]
			{
				';'
			});
			array = text.Split(new char[1]
			{
				';'
			});
			// Host and port are the minimum. With a single field, the method falls through to the
			// final return of null.
			if (array.Length >= 2)
			{
				uri = new System.Uri($"http://{array[0]}:{array[1]}");
				// The second argument, true, sets BypassProxyOnLocal, so requests to local
				// addresses skip the proxy.
				webProxy = new System.Net.WebProxy(uri, true);
				if (array.Length >= 3)
				{
					System.Net.CredentialCache credentialCache = new System.Net.CredentialCache();
					// A user given without a password gets an empty password. For example,
					// "host;8080;user" signs in as user with "".
					string password = (array.Length < 4) ? "" : array[3];
					System.Net.NetworkCredential networkCredential = new System.Net.NetworkCredential(array[2], password);
					// The same credential is registered for both Basic and Digest against the
					// proxy URI. CredentialCache then hands it out for whichever of the two
					// schemes the proxy asks for.
					credentialCache.Add(uri, "Basic", networkCredential);
					credentialCache.Add(uri, "Digest", networkCredential);
					webProxy.UseDefaultCredentials = false;
					webProxy.Credentials = credentialCache;
				}
				else
				{
					// With only host and port given, the proxy authenticates with the default
					// credentials of the process.
					webProxy.UseDefaultCredentials = false;
					webProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
				}
				// dy() runs each time a proxy is built. Its result is ignored, so the proxy is
				// returned even if header relaxation could not be applied.
				dy();
				return webProxy;
			}
		}
		return null;
	}

	/// <summary>
	/// Fills a native c1 entry from one activatable item. The entitlement id goes to the string at
	/// offset 32, and the state to the int at offset 88, the same offsets the c1 copy routine uses.
	/// The state is written only when entitlementStateSpecified is set, so an unset state leaves
	/// the old value in place. The return value is what a(item.activatableItemData, entry) returns,
	/// because that result overwrites the status from copying the id. A null item returns
	/// 0x80004003 and leaves entry unchanged.
	/// </summary>
	internal unsafe static int a(clm_win32.services.flexnet.EntitlementOrderService.activatableItemDetailType item, c1* entry)
	{
		int num = -2147467261;
		if (item != null)
		{
			if (!string.IsNullOrEmpty(item.entitlementId))
			{
				num = b(item.entitlementId, (st*)((sbyte*)entry + 32));
			}
			if (item.entitlementStateSpecified)
			{
				*(int*)((sbyte*)entry + 88) = (int)item.entitlementState;
			}
			num = a(item.activatableItemData, entry);
		}
		return num;
	}

	/// <summary>
	/// Passes a non-empty responseData array on to the four-argument conversion, with the same flag
	/// and tree pointers. A null or empty array gives -1878983661, a code that differs from every
	/// other failure in this class. response itself is read without a null check, so callers must
	/// pass a real object.
	/// </summary>
	internal unsafe static int a(clm_win32.services.flexnet.LicenseService.getFulfillmentsQueryResponseType response, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool flag, pz* first, pz* second)
	{
		int result = 0;
		if (response.responseData != null && response.responseData.Length > 0)
		{
			result = a(response.responseData, flag, first, second);
		}
		else
		{
			result = -1878983661;
		}
		return result;
	}

	/// <summary>
	/// Runs an activatable-item search. Steps: clear reason, check that the query is not empty
	/// (otherwise 0x80070057, E_INVALIDARG), call a(q8*) on items, send the query with kl, then
	/// convert. A negative request result is returned unchanged. A missing response or statusInfo
	/// gives 0x80004003. Status 0 returns the result of converting into items. Any other status
	/// copies the service's reason text, calls a(500) and returns -1878983667.
	/// </summary>
	internal unsafe static int b(an* client, sbyte* query, q8* items, st* reason)
	{
		aal(reason);
		if (query == null || *query == 0)
		{
			return -2147024809;
		}
		clm_win32.services.flexnet.EntitlementOrderService.searchActivatableItemResponseType response = null;
		int num = 0;
		// items is passed to a(q8*) before the request is sent, so that call takes effect even
		// when the request or the conversion fails afterwards.
		a(items);
		num = -2147467259;
		response = null;
		num = a(client, query, kl, ref response);
		int num2 = num;
		if (num2 >= 0)
		{
			if (response != null && response.statusInfo != null)
			{
				// Status 0 is the only value treated as success. Every other status counts as a
				// failure reported by the service, even though the call itself succeeded.
				if ((int)response.statusInfo.status == 0)
				{
					num2 = a(response, query, items);
				}
				else
				{
					if (!string.IsNullOrEmpty(response.statusInfo.reason))
					{
						// reason was already cleared on entry, so it stays empty when the service
						// gives no reason text.
						b(response.statusInfo.reason, reason);
					}
					num2 = -1878983667;
					a(0x1F4u);
				}
			}
			else
			{
				num2 = -2147467261;
			}
		}
		return num2;
	}

	/// <summary>
	/// Copies one 352-byte c1 record field by field and returns target. Ints and longs are copied
	/// directly. String members, each 28 bytes, go through c(st*, st*). The last field is a long at
	/// 344, so 344 + 8 = 352, the element size that a(rd*, rd*) divides by. Any member added to c1
	/// needs its own line here.
	/// </summary>
	internal unsafe static c1* a(c1* target, c1* source)
	{
		*(int*)target = *(int*)source;
		// The strings at 4, 32 and 60 are one 28-byte st apart. The next one ends at 88, where the
		// state int sits.
		c((st*)((sbyte*)target + 4), (st*)((sbyte*)source + 4));
		c((st*)((sbyte*)target + 32), (st*)((sbyte*)source + 32));
		c((st*)((sbyte*)target + 60), (st*)((sbyte*)source + 60));
		*(int*)((sbyte*)target + 88) = *(int*)((sbyte*)source + 88);
		c((st*)((sbyte*)target + 92), (st*)((sbyte*)source + 92));
		c((st*)((sbyte*)target + 120), (st*)((sbyte*)source + 120));
		c((st*)((sbyte*)target + 148), (st*)((sbyte*)source + 148));
		c((st*)((sbyte*)target + 176), (st*)((sbyte*)source + 176));
		// The string run from 92 ends at 204 + 28 = 232. The three ints at 232, 236 and 240
		// follow, then padding up to the 8-byte-aligned long at 248.
		c((st*)((sbyte*)target + 204), (st*)((sbyte*)source + 204));
		*(int*)((sbyte*)target + 232) = *(int*)((sbyte*)source + 232);
		*(int*)((sbyte*)target + 236) = *(int*)((sbyte*)source + 236);
		*(int*)((sbyte*)target + 240) = *(int*)((sbyte*)source + 240);
		*(long*)((sbyte*)target + 248) = *(long*)((sbyte*)source + 248);
		// 256 + 28 = 284 is where the next int sits. The strings at 288 and 316 end at 344, where
		// the final long begins.
		c((st*)((sbyte*)target + 256), (st*)((sbyte*)source + 256));
		*(int*)((sbyte*)target + 284) = *(int*)((sbyte*)source + 284);
		c((st*)((sbyte*)target + 288), (st*)((sbyte*)source + 288));
		c((st*)((sbyte*)target + 316), (st*)((sbyte*)source + 316));
		*(long*)((sbyte*)target + 344) = *(long*)((sbyte*)source + 344);
		return target;
	}

	/// <summary>
	/// Runs an entitlement search with km. The flow and the result codes match b(an*, sbyte*, q8*,
	/// st*): E_INVALIDARG for an empty query, the request's own negative code passed through,
	/// 0x80004003 for a missing status, the conversion's result on status 0, and -1878983667 plus
	/// a(500) for any other status.
	/// </summary>
	internal unsafe static int a(an* client, sbyte* query, q8* items, st* reason)
	{
		aal(reason);
		if (query == null || *query == 0)
		{
			return -2147024809;
		}
		clm_win32.services.flexnet.EntitlementOrderService.searchEntitlementResponseType response = null;
		int num = 0;
		a(items);
		num = -2147467259;
		response = null;
		num = a(client, query, km, ref response);
		int num2 = num;
		if (num2 >= 0)
		{
			if (response != null && response.statusInfo != null)
			{
				if ((int)response.statusInfo.status == 0)
				{
					num2 = a(response, query, items);
				}
				else
				{
					if (!string.IsNullOrEmpty(response.statusInfo.reason))
					{
						b(response.statusInfo.reason, reason);
					}
					num2 = -1878983667;
					a(0x1F4u);
				}
			}
			else
			{
				num2 = -2147467261;
			}
		}
		return num2;
	}

	/// <summary>
	/// Forwards to the nine-argument a with cg.a mode 0 and no q8 list, filling fulfillments from a
	/// fresh connection built from url, credentials, timeout and proxy.
	/// </summary>
	internal unsafe static int b(sbyte* url, sbyte* credentials, int timeout, sbyte* proxy, sbyte* query, pz* fulfillments, st* reason)
	{
		return a(url, credentials, timeout, proxy, query, (cg.a)0, (q8*)null, fulfillments, reason);
	}

	/// <summary>
	/// Fetches fulfillments of the kind named by kn through an existing client, with flag set to
	/// true.
	/// </summary>
	internal unsafe static int b(an* client, sbyte* query, pz* fulfillments, st* reason)
	{
		return a(client, kn, query, true, fulfillments, reason);
	}

	/// <summary>
	/// Forwards to the nine-argument a with mode 0, and passes the existing client plus kn in place
	/// of the q8 list and the fulfillment tree.
	/// </summary>
	internal unsafe static int c(sbyte* url, sbyte* credentials, int timeout, sbyte* proxy, sbyte* query, an* client, st* reason)
	{
		return a(url, credentials, timeout, proxy, query, (cg.a)0, client, kn, reason);
	}

	/// <summary>
	/// Forwards to the nine-argument a with cg.a mode 1 and no q8 list.
	/// </summary>
	internal unsafe static int a(sbyte* url, sbyte* credentials, int timeout, sbyte* proxy, sbyte* query, pz* fulfillments, st* reason)
	{
		return a(url, credentials, timeout, proxy, query, (cg.a)1, (q8*)null, fulfillments, reason);
	}

	/// <summary>
	/// Forwards to the nine-argument a with cg.a mode 2. This is the only wrapper that passes both
	/// a q8 item list and a fulfillment tree.
	/// </summary>
	internal unsafe static int a(sbyte* url, sbyte* credentials, int timeout, sbyte* proxy, sbyte* query, q8* items, pz* fulfillments, st* reason)
	{
		return a(url, credentials, timeout, proxy, query, (cg.a)2, items, fulfillments, reason);
	}

	/// <summary>
	/// Fetches fulfillments of the kind named by ko through an existing client, with flag set to
	/// true.
	/// </summary>
	internal unsafe static int a(an* client, sbyte* query, pz* fulfillments, st* reason)
	{
		return a(client, ko, query, true, fulfillments, reason);
	}

	/// <summary>
	/// Forwards to the nine-argument a with mode 1, and passes the existing client plus ko.
	/// </summary>
	internal unsafe static int b(sbyte* url, sbyte* credentials, int timeout, sbyte* proxy, sbyte* query, an* client, st* reason)
	{
		return a(url, credentials, timeout, proxy, query, (cg.a)1, client, ko, reason);
	}

	/// <summary>
	/// Fetches fulfillments of one kind. Both kind and value must be non-empty, otherwise the
	/// result is 0x80070057. d(so*) is called on fulfillments before the request, so the pz is
	/// treated as an so tree there. The request receives value before kind. Status 0 returns the
	/// conversion's result, with a null first tree and fulfillments as the second. Any other status
	/// gives -1878983668, which is one step away from the search failure code so callers can tell
	/// the two apart.
	/// </summary>
	internal unsafe static int a(an* client, sbyte* kind, sbyte* value, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool flag, pz* fulfillments, st* reason)
	{
		aal(reason);
		if (value == null || *value == 0 || kind == null || *kind == 0)
		{
			return -2147024809;
		}
		clm_win32.services.flexnet.LicenseService.getFulfillmentsQueryResponseType response = null;
		int num = 0;
		d((so*)fulfillments);
		num = -2147467259;
		response = null;
		num = a(client, value, kind, ref response);
		int num2 = num;
		if (num2 >= 0)
		{
			if (response != null && response.statusInfo != null)
			{
				if ((int)response.statusInfo.status == 0)
				{
					return a(response, flag, (pz*)null, fulfillments);
				}
				if (!string.IsNullOrEmpty(response.statusInfo.reason))
				{
					b(response.statusInfo.reason, reason);
				}
				num2 = -1878983668;
				a(0x1F4u);
				return num2;
			}
			num2 = -2147467261;
		}
		return num2;
	}

	/// <summary>
	/// Erases a gc.a subtree. A nonzero byte at offset 41 marks the node where the loop stops. For
	/// each node, the method recurses into the link at offset 8, moves along the link at offset 0,
	/// runs aah on the string at offset 12, and frees the node with h. Only the offset-8 side is
	/// handled by recursion, so stack depth follows those links, while the other side is walked in
	/// the loop.
	/// </summary>
	internal unsafe static void c(so* tree, gc.a* root)
	{
		gc.a* node = root;
		while (*((sbyte*)node + 41) == 0)
		{
			c(tree, (gc.a*)*(int*)((sbyte*)node + 8));
			node = (gc.a*)*(int*)node;
			aah((st*)((sbyte*)root + 12));
			h((void*)root);
			root = node;
		}
	}

	/// <summary>
	/// Builds an so.b iterator, with the owner taken from the tree's first field at offset 0 and
	/// the node stored at offset 4. Both fields are zeroed first, and o() is called when tree is
	/// null.
	/// </summary>
	internal unsafe static so.b* a(so.b* iterator, gc.a* node, so* tree)
	{
		*(int*)iterator = 0;
		*(int*)((sbyte*)iterator + 4) = (int)node;
		if (tree == null)
		{
			o();
		}
		*(int*)iterator = *(int*)tree;
		return iterator;
	}

	/// <summary>
	/// Two so.b iterators can only be compared when both have the same nonzero owner; otherwise o()
	/// is called. They are then equal when their node pointers at offset 4 match.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool a(so.b* first, so.b* second)
	{
		if (*(int*)first == 0 || *(int*)first != *(int*)second)
		{
			o();
		}
		return *(int*)((sbyte*)first + 4) == *(int*)((sbyte*)second + 4);
	}

	/// <summary>
	/// Builds an rd iterator over the c1 array of an ax container. item must lie between begin
	/// (container + 12) and end (container + 16), compared as unsigned, and the end itself is
	/// allowed. For example, with begin 0x1000 and two 352-byte entries, end is 0x12C0, and 0x1000,
	/// 0x1160 and 0x12C0 all pass.
	/// </summary>
	internal unsafe static rd* a(rd* iterator, c1* item, ax* container)
	{
		*(int*)iterator = 0;
		if (container == null || (uint)(*(int*)((sbyte*)container + 12)) > (uint)item || (uint)item > (uint)(*(int*)((sbyte*)container + 16)))
		{
			o();
		}
		*(int*)iterator = *(int*)container;
		*(int*)((sbyte*)iterator + 4) = (int)item;
		return iterator;
	}

	/// <summary>
	/// rd iterators follow the same equality rule: the same nonzero owner, or o(), and then the
	/// positions are compared.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool b(rd* first, rd* second)
	{
		if (*(int*)first == 0 || *(int*)first != *(int*)second)
		{
			o();
		}
		return *(int*)((sbyte*)first + 4) == *(int*)((sbyte*)second + 4);
	}

	/// <summary>
	/// Moves an on iterator back one byte. Unless the first field is -4, the owner must be nonzero
	/// and the position must be above the start that aan returns, so stepping back from the first
	/// byte ends in o(). For example, position equal to start fails, and start + 1 moves to start.
	/// </summary>
	internal unsafe static on* aad(on* iterator)
	{
		if (*(int*)iterator != -4)
		{
			if (*(int*)iterator == 0)
			{
				o();
			}
			if ((uint)(*(int*)((sbyte*)iterator + 4)) <= (uint)aan((st*)*(int*)iterator))
			{
				o();
			}
		}
		*(int*)((sbyte*)iterator + 4) = *(int*)((sbyte*)iterator + 4) - 1;
		return iterator;
	}

	/// <summary>
	/// Frees a gc.a node through h. The count is not used.
	/// </summary>
	internal unsafe static void a(jr* allocator, gc.a* node, uint count)
	{
		h((void*)node);
	}

	/// <summary>
	/// Gives the distance between two rd iterators in c1 entries: the byte difference divided by
	/// 352. For example, positions 704 bytes apart give 2, and a negative difference gives a
	/// negative count. Both iterators must share one nonzero owner.
	/// </summary>
	internal unsafe static int a(rd* first, rd* second)
	{
		if (*(int*)first == 0 || *(int*)first != *(int*)second)
		{
			o();
		}
		return (*(int*)((sbyte*)first + 4) - *(int*)((sbyte*)second + 4)) / 352;
	}

	/// <summary>
	/// Frees a block of c1 entries through h, whatever count is passed.
	/// </summary>
	internal unsafe static void a(ha* allocator, c1* items, uint count)
	{
		h((void*)items);
	}

	/// <summary>
	/// Returns an iterator at the first element of an ry vector. The owner is taken from the
	/// vector's first field and the position from begin at offset 12. Only the end bound at offset
	/// 16 can fail the range check.
	/// </summary>
	internal unsafe static sr* a(ry* vector, sr* iterator)
	{
		int num = *(int*)((sbyte*)vector + 12);
		*(int*)iterator = 0;
		if (vector == null || (uint)(*(int*)((sbyte*)vector + 12)) > (uint)num || (uint)num > (uint)(*(int*)((sbyte*)vector + 16)))
		{
			o();
		}
		*(int*)iterator = *(int*)vector;
		*(int*)((sbyte*)iterator + 4) = num;
		return iterator;
	}

	/// <summary>
	/// Sets up an ry buffer. Begin, last and end (offsets 12, 16, 20) are zeroed first, so a count
	/// of 0 leaves a valid empty vector and returns false. Otherwise the method allocates through
	/// a(count, 0), sets last equal to begin (nothing used yet) and end to begin + count bytes, and
	/// returns true. For example, count 64 gives end = begin + 64.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool a(ry* vector, uint count)
	{
		*(int*)((sbyte*)vector + 12) = 0;
		*(int*)((sbyte*)vector + 16) = 0;
		*(int*)((sbyte*)vector + 20) = 0;
		if (count == 0)
		{
			return false;
		}
		*(int*)((sbyte*)vector + 12) = (int)a(count, 0);
		*(int*)((sbyte*)vector + 16) = *(int*)((sbyte*)vector + 12);
		*(int*)((sbyte*)vector + 20) = *(int*)((sbyte*)vector + 12) + (int)count;
		return true;
	}

	/// <summary>
	/// Frees the ry buffer if one was allocated and zeroes all three pointers. A second call then
	/// finds begin at 0 and frees nothing.
	/// </summary>
	internal unsafe static void a(ry* vector)
	{
		if (*(int*)((sbyte*)vector + 12) != 0)
		{
			h((void*)*(int*)((sbyte*)vector + 12));
		}
		*(int*)((sbyte*)vector + 12) = 0;
		*(int*)((sbyte*)vector + 16) = 0;
		*(int*)((sbyte*)vector + 20) = 0;
	}

	/// <summary>
	/// bd iterators follow the same rule: the same nonzero owner, or o(), and then their positions
	/// at offset 4 are compared.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool a(bd* first, bd* second)
	{
		if (*(int*)first == 0 || *(int*)first != *(int*)second)
		{
			o();
		}
		return *(int*)((sbyte*)first + 4) == *(int*)((sbyte*)second + 4);
	}

	/// <summary>
	/// Passes target and source unchanged to c(sbyte*, sbyte*) and returns its result.
	/// </summary>
	internal unsafe static sbyte* a(sbyte* target, sbyte* source)
	{
		return c(target, source);
	}

	/// <summary>
	/// Maps a Win32 error code to an HRESULT. A positive code keeps its low 16 bits and gets
	/// 0x80070000 added. Zero, and values with the top bit already set, pass through unchanged. For
	/// example, 5 becomes 0x80070005, and 0 stays 0, so success stays success.
	/// </summary>
	internal static int b(uint error)
	{
		return (int)((int)error > 0 ? ((error & 0xFFFFu) | 0x80070000u) : error);
	}

	internal unsafe static f1* b(f1* value)
	{
		return value;
	}

	internal unsafe static void a(f1* value)
	{
	}

	/// <summary>
	/// Passes the buffer to b(sbyte*, uint, sbyte*) with a fixed capacity of 260 bytes. The a0
	/// buffer must therefore hold at least 260 bytes. b(a0*, sbyte*) below uses c(sbyte*, uint,
	/// sbyte*) with the same capacity.
	/// </summary>
	internal unsafe static int c(a0* buffer, sbyte* source)
	{
		return b((sbyte*)buffer, 260u, source);
	}

	internal unsafe static int b(a0* buffer, sbyte* source)
	{
		return c((sbyte*)buffer, 260u, source);
	}

	/// <summary>
	/// Creates the SAP service client for url and timeout. An empty url gives 0x80070057 before
	/// anything is created. The service object is assigned before the credentials are checked, so a
	/// credential error returns 0x80070057 while service is already set. credentials must split on
	/// ':' into exactly two non-empty parts, so "user:pa:ss" gives three parts and is rejected.
	/// </summary>
	internal unsafe static int a(sbyte* url, sbyte* credentials, int timeout, sbyte* proxy, ref clm_win32.services.sap.ZFNOCLMService service)
	{
		if (url == null || *url == 0)
		{
			return -2147024809;
		}
		string[] array = null;
		service = new clm_win32.services.sap.ZFNOCLMService((url == null) ? null : new string(url), timeout);
		string s = (credentials == null) ? null : new string(credentials);
		array = (s == null) ? null : s.Split(new char[1]
		{
			':'
		});
		if (array == null || array.Length != 2 || string.IsNullOrEmpty(array[0]) || string.IsNullOrEmpty(array[1]))
		{
			return -2147024809;
		}
		((System.Web.Services.Protocols.WebClientProtocol)service).Credentials = new System.Net.NetworkCredential(array[0], array[1]);
		// Clearing the array slots drops this method's references to the secret strings. The
		// NetworkCredential still holds its own references to them.
		array[1] = null;
		array[0] = null;
		((System.Web.Services.Protocols.WebClientProtocol)service).PreAuthenticate = true;
		// A proxy is set only for a non-empty setting. j returns null for fewer than two fields,
		// and Proxy is then assigned null.
		if (proxy != null && *proxy != 0)
		{
			((System.Web.Services.Protocols.HttpWebClientProtocol)service).Proxy = j(proxy);
		}
		return 0;
	}

	/// <summary>
	/// Asks the service for a URL through kx. reason and url are cleared first. A reply of exactly
	/// "1" gives 0 with url left empty. Any other non-empty reply has everything from the first '?'
	/// onward cut off, is stored in url, and gives 1 whatever the copy returned. For example,
	/// "host/path?id=7" stores "host/path" and returns 1. A failed request, or an empty reply,
	/// returns the request's own code.
	/// </summary>
	internal unsafe static int a(an* client, sbyte* query, st* url, st* reason)
	{
		aal(reason);
		aal(url);
		if (query == null || *query == 0)
		{
			return -2147024809;
		}
		int num = -2147467259;
		string text = null;
		num = a(client, query, kx, ref text);
		if (num >= 0 && !string.IsNullOrEmpty(text))
		{
			if (text == "1")
			{
				num = 0;
			}
			else
			{
				char[] separator = new char[1]
				{
					'?'
				};
				num = b(text.Split(separator)[0], url);
				num = 1;
			}
		}
		return num;
	}

	/// <summary>
	/// Same behaviour as b(string, st*): an ANSI copy freed right after c(st*, sbyte*). Returns 0,
	/// or 0x80004003 when text is null.
	/// </summary>
	internal unsafe static int a(string text, st* target)
	{
		if (text != null)
		{
			System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(text);
			c(target, (sbyte*)(void*)intPtr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr);
			return 0;
		}
		return -2147467261;
	}

	/// <summary>
	/// Same behaviour as b(Exception): a negative HResult is returned unchanged, and anything else
	/// gives 0x8000FFFF.
	/// </summary>
	internal static int a(System.Exception exception)
	{
		try
		{
			System.Reflection.PropertyInfo property = typeof(System.Exception).GetProperty("HResult", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty);
			if (property != null)
			{
				int num = (int)property.GetValue(exception, null);
				if (num < 0)
				{
					return num;
				}
			}
		}
		catch (System.Exception)
		{
		}
		return -2147418113;
	}

	/// <summary>
	/// An empty or null name gives 0x80070057. Otherwise a bl reader is built for the name, and its
	/// a(flags, output) result is returned as it is.
	/// </summary>
	internal unsafe static int a(sbyte* name, uint flags, st* output)
	{
		if (name == null || *name == 0)
		{
			return -2147024809;
		}
		bl reader = new bl(new string(name));
		return reader.a(flags, output);
	}

	/// <summary>
	/// Returns true when le is uint.MaxValue or k8 is anything other than uint.MaxValue. Otherwise
	/// the result is true only when le is neither 0 nor 1. For example, le 2 with k8 at MaxValue
	/// gives true, and le 1 with k8 at MaxValue gives false.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool dr()
	{
		if (le == uint.MaxValue || k8 != uint.MaxValue)
		{
			return true;
		}
		return le != 1u && le != 0u;
	}

	/// <summary>
	/// Returns 0 and does not read context.
	/// </summary>
	internal unsafe static int m(void* context)
	{
		System.GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when dq() holds and tp is clear, or when dp() holds with dz clear and lb equal to 0.
	/// l(void*) clears tp and dz, and clears lb as well when d3 was set, which widens the
	/// conditions under which this returns true.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool @do()
	{
		return (dq() && !tp) || (dp() && !dz && lb == (kj)0);
	}

	/// <summary>
	/// Writing 0 to tf makes the unload handler a(object, EventArgs) return without doing anything.
	/// </summary>
	internal static void dm()
	{
		tf = 0;
	}

	/// <summary>
	/// Writing 0 to sv lets the unload handler's Interlocked.Exchange succeed once more.
	/// </summary>
	internal static void dl()
	{
		sv = 0;
	}

	internal static void dk()
	{
		ta = false;
	}

	internal static void dj()
	{
		ti = (rg.a)0;
	}

	internal static void di()
	{
		td = (rg.a)0;
	}

	internal static void dh()
	{
		tl = (rg.a)0;
	}

	internal static void dg()
	{
		sy = (rg.a)0;
	}

	/// <summary>
	/// Stores the stage message in the state's GCHandle before calling dn(). If an exception from
	/// dn reaches c(no*), the text read back there through aap is this message.
	/// </summary>
	internal unsafe static void i(no* state)
	{
		a((ue*)state, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		dn();
	}

	/// <summary>
	/// Stores its stage message the same way, then registers a(object, EventArgs) as the unload
	/// handler through a(EventHandler).
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void e(no* state)
	{
		a((ue*)state, "The C++ module failed to load during registration for the unload events.\n");
		a(new System.EventHandler(a));
	}

	internal static void df()
	{
		c1();
	}

	/// <summary>
	/// Clears tp and dz and returns 0. When d3 is set, it also calls j(), sets lb to 0 and clears
	/// d3, so that part runs only once until d3 is set again.
	/// </summary>
	internal unsafe static int l(void* context)
	{
		c4();
		tp = false;
		if (d3)
		{
			j();
			lb = (kj)0;
			d3 = false;
		}
		dz = false;
		return 0;
	}

	/// <summary>
	/// Unload handler. It does nothing while tf is 0, and Interlocked.Exchange on sv lets only the
	/// first caller through. That caller decrements d0 and always calls c1(). de() follows only
	/// when d0 reached 0, so only the last of the counted users runs the final step.
	/// </summary>
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Runtime.ConstrainedExecution.PrePrepareMethod]
	internal static void a(object sender, System.EventArgs e)
	{
		if (tf != 0 && System.Threading.Interlocked.Exchange(ref sv, 1) == 0)
		{
			bool isLast = System.Threading.Interlocked.Decrement(ref d0) == 0;
			c1();
			if (isLast)
			{
				de();
			}
		}
	}

	/// <summary>
	/// Cleanup after a failed load, with the same counting as the unload handler: d0 is
	/// decremented, c1() always runs, and de() runs only when the count hits 0. An exception thrown
	/// during cleanup is reported together with the original one through a(Exception, Exception). A
	/// thrown value that is not an Exception is reported with null.
	/// </summary>
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void a(no* state, System.Exception innerException)
	{
		try
		{
			if (System.Threading.Interlocked.Decrement(ref d0) == 0)
			{
				c1();
				de();
			}
			else
			{
				c1();
			}
		}
		catch (System.Exception e)
		{
			a(innerException, e);
		}
		catch
		{
			a(innerException, null);
		}
	}

	/// <summary>
	/// Load sequence. The state handle first gets the generic failure text, then d0 is incremented
	/// inside the finally of an empty try in a constrained region. The increment and the setting of
	/// flag therefore happen together or not at all, even if the thread is aborted. On failure,
	/// flag makes sure cleanup undoes only an increment that really happened. Then the message
	/// currently in the handle is reported along with the exception.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	internal unsafe static void c(no* state)
	{
		bool flag = false;
		System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			a((ue*)state, "The C++ module failed to load.\n");
			System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				System.Threading.Interlocked.Increment(ref d0);
				flag = true;
			}
			d(state);
		}
		catch (System.Exception e)
		{
			if (flag)
			{
				a(state, e);
			}
			a(aap((ue*)state), e);
		}
		catch
		{
			if (flag)
			{
				a(state, null);
			}
			a(aap((ue*)state), null);
		}
	}

	/// <summary>
	/// Allocates the GCHandle slot of state through b(ue*) and returns state. Each call needs one
	/// matching a(no*), which frees it.
	/// </summary>
	internal unsafe static no* b(no* state)
	{
		b((ue*)state);
		return state;
	}

	internal unsafe static void a(no* state)
	{
		a((ue*)state);
	}

	/// <summary>
	/// Allocates a GCHandle whose target is null and stores its value in the first 4 bytes of
	/// handle. a(ue*, string) later fills the target, and a(ue*) frees it.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static ue* b(ue* handle)
	{
		System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(int*)handle = (int)(void*)intPtr;
		return handle;
	}

	/// <summary>
	/// Frees the GCHandle stored in handle and writes 0 back. It must run exactly once for each
	/// b(ue*).
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void a(ue* handle)
	{
		System.IntPtr value = new System.IntPtr(*(int*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)value;
		gCHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// Replaces the handle's target with message. Each load stage calls this before it runs, so the
	/// handle always holds the text of the latest stage.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static ue* a(ue* handle, string message)
	{
		System.IntPtr value = new System.IntPtr(*(int*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)value;
		gCHandle.Target = message;
		return handle;
	}

	/// <summary>
	/// Reads the handle's target back as a string. This is null if no message was ever set, and an
	/// invalid cast if something other than a string was stored.
	/// </summary>
	internal unsafe static string aap(ue* handle)
	{
		System.IntPtr value = new System.IntPtr(*(int*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)value;
		return (string)gCHandle.Target;
	}

	/// <summary>
	/// Rebuilds a GCHandle from ed and returns it boxed. Returns null when ed is null.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static System.ValueType dd()
	{
		if (ed != null)
		{
			System.IntPtr value = new System.IntPtr(ed);
			return (System.ValueType)(object)System.Runtime.InteropServices.GCHandle.FromIntPtr(value);
		}
		return null;
	}

	/// <summary>
	/// True when dc() returns an object, which c8, c7, c6 and c9 all check before using the lock.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool da()
	{
		return dc() != null;
	}

	/// <summary>
	/// Makes sure the lock object exists and counts one more user. When dc() has nothing, a new
	/// object is handed to a(object), ed is cleared and ee restarts at 0. ee is then incremented on
	/// every call, including that first one, so it starts at 1.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void c9()
	{
		if (!da())
		{
			object obj = new object();
			ed = null;
			a(obj);
			ee = 0;
		}
		ee++;
	}

	/// <summary>
	/// Enters the monitor of the lock object only when it exists, and returns whether it entered. A
	/// caller that got true must call c7() once to leave.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool c8()
	{
		bool result = false;
		if (da())
		{
			System.Threading.Monitor.Enter(dc());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Leaves the monitor of the lock object when it exists, and returns whether it did. It is
	/// meant to pair with a c8() that returned true.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool c7()
	{
		bool result = false;
		if (da())
		{
			System.Threading.Monitor.Exit(dc());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Registers one more user through c9() and reports whether the lock object now exists. Each
	/// call needs one matching c5().
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool c6()
	{
		c9();
		return da();
	}

	/// <summary>
	/// Drops one user. When ee reaches 0, db() runs. A c5() without a matching c9() drives ee below
	/// zero, and db() is then not called again.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal static void c5()
	{
		ee--;
		if (ee == 0)
		{
			db();
		}
	}

	/// <summary>
	/// When c6() succeeds, allocates a 128-byte table: 32 function pointers of 4 bytes each. eb and
	/// ec both point at the result of e(), and d9 holds the slot count, 32. Returns 1 only in that
	/// case, otherwise 0. c6() raises the user count even when it fails.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static int c3()
	{
		int result = 0;
		if (c6() == true)
		{
			System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
			eb = (delegate*<void>*)e(intPtr.ToPointer());
			ec = eb;
			d9 = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same table setup as c3(), but it fills d8, ea and d7. It returns 1 whether or not c6()
	/// succeeds, unlike c3(), which returns 0 on failure.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static int c2()
	{
		int result = 1;
		if (c6() == true)
		{
			System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
			d8 = (delegate*<void>*)e(intPtr.ToPointer());
			ea = d8;
			d7 = 32u;
		}
		return result;
	}

	/// <summary>
	/// Returns the handle of the module that defines fv. a(delegate*&lt;void*&gt;) resolves tokens
	/// against this module.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal static System.ModuleHandle c0()
	{
		return typeof(fv).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer value as a metadata method token of the fv module, resolves it to a
	/// RuntimeMethodHandle and returns that method's function pointer. A value that is not a valid
	/// method token makes ResolveMethodHandle throw.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static delegate*<void*> a(delegate*<void*> token)
	{
		System.ModuleHandle moduleHandle = c0();
		System.RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)token);
		System.IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	/// <summary>
	/// Passes the executing assembly to fr.a, then writes kd into the first 4 bytes of result. It
	/// always returns 0.
	/// </summary>
	internal unsafe static int k(void* result)
	{
		global::fr.a(System.Reflection.Assembly.GetExecutingAssembly());
		*(int*)result = kd;
		return 0;
	}

	/// <summary>
	/// Stores an ANSI copy of text, on the unmanaged heap, in the first 4 bytes of buffer, or 0
	/// when text is null. a(qi*) must free it.
	/// </summary>
	internal unsafe static qi* a(qi* buffer, string text)
	{
		if (text != null)
		{
			System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(text);
			*(int*)buffer = (int)(void*)intPtr;
		}
		else
		{
			*(int*)buffer = 0;
		}
		return buffer;
	}

	/// <summary>
	/// Frees the ANSI block held by buffer and zeroes the slot, so a second call finds 0 and does
	/// nothing.
	/// </summary>
	internal unsafe static void a(qi* buffer)
	{
		if (*(int*)buffer != 0)
		{
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(*(int*)buffer));
			*(int*)buffer = 0;
		}
	}

	/// <summary>
	/// UTF-16 counterpart of a(qi*, string): the copy comes from StringToHGlobalUni, and null
	/// stores 0. a(r3*) frees it.
	/// </summary>
	internal unsafe static r3* a(r3* buffer, string text)
	{
		if (text != null)
		{
			System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(text);
			*(int*)buffer = (int)(void*)intPtr;
		}
		else
		{
			*(int*)buffer = 0;
		}
		return buffer;
	}

	/// <summary>
	/// Frees the UTF-16 block and zeroes the slot. A second call does nothing.
	/// </summary>
	internal unsafe static void a(r3* buffer)
	{
		if (*(int*)buffer != 0)
		{
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(*(int*)buffer));
			*(int*)buffer = 0;
		}
	}

	/// <summary>
	/// Forwards the signal to the callback stored at offset 4 of s9, through b(aa*, os).
	/// </summary>
	internal unsafe static void a(s9* signal, os kind)
	{
		b((aa*)((sbyte*)signal + 4), kind);
	}

	/// <summary>
	/// Invokes the managed handler with kind converted to ClmSignalKind by its number, so os and
	/// ClmSignalKind must keep the same numbering.
	/// </summary>
	internal unsafe static void a(s9* signal, System.Action<Bririvo.Licensing.Clm.ClmSignalKind> handler, os kind)
	{
		handler((Bririvo.Licensing.Clm.ClmSignalKind)kind);
	}

	/// <summary>
	/// Frees the GCHandle stored 8 bytes into the callback part at offset 4, that is at offset 12
	/// of the signal, and zeroes that slot.
	/// </summary>
	internal unsafe static void a(s9* signal)
	{
		ci* handle = (ci*)((sbyte*)signal + 4 + 8);
		System.IntPtr value = new System.IntPtr(*(int*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)value;
		gCHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// Turns a wildcard pattern into a quoted SQL LIKE literal, or returns null for null. Single
	/// quotes are doubled. Literal _ and % are escaped with a backslash before * becomes % and ?
	/// becomes _, so the new wildcards are not escaped themselves. The text is trimmed and then
	/// wrapped in quotes. For example, "ab*_c?" becomes 'ab%\_c_'.
	/// </summary>
	internal static string b(string pattern)
	{
		return (pattern != null) ? string.Format("'{0}'", pattern.Replace("'", "''").Replace("_", "\\_").Replace("%", "\\%").Replace("*", "%").Replace("?", "_")
			.Trim()) : ((string)null);
	}

	/// <summary>
	/// Looks the key up with aaz through a temporary ANSI copy, which is freed right after the
	/// call. A null key gives false without calling aaz.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool a(m8* map, string key)
	{
		bool flag = false;
		if (key != null)
		{
			System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(key);
			flag = aaz(map, (sbyte*)(void*)intPtr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr);
		}
		return flag;
	}

	/// <summary>
	/// Frees the GCHandle stored in the ci slot and zeroes it. It must be called only once per
	/// allocated handle.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void a(ci* handle)
	{
		System.IntPtr value = new System.IntPtr(*(int*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)value;
		gCHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// Passes callback and kind unchanged to aat.
	/// </summary>
	internal unsafe static void a(aa* callback, os kind)
	{
		aat(callback, kind);
	}

	/// <summary>
	/// Sets up an mv buffer of 28-byte st elements. Pointers at offsets 12, 16 and 20 are zeroed
	/// first, and a count of 0 returns false. Counts above 153391689 go to u() instead of
	/// allocating, because 153391689 × 28 = 4294967292 still fits in 32 bits, while one more,
	/// 153391690 × 28 = 4294967320, does not. Otherwise last = begin and end = begin + count × 28
	/// bytes.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool a(mv* vector, uint count)
	{
		*(int*)((sbyte*)vector + 12) = 0;
		*(int*)((sbyte*)vector + 16) = 0;
		*(int*)((sbyte*)vector + 20) = 0;
		if (count == 0)
		{
			return false;
		}
		if (count > 153391689u)
		{
			u();
		}
		else
		{
			*(int*)((sbyte*)vector + 12) = (int)a(count, 0);
			*(int*)((sbyte*)vector + 16) = *(int*)((sbyte*)vector + 12);
			*(int*)((sbyte*)vector + 20) = *(int*)((sbyte*)vector + 12) + (int)count * 28;
		}
		return true;
	}

	/// <summary>
	/// Runs aah on every 28-byte element from begin up to last, but not up to end, then frees the
	/// block and zeroes all three pointers. Only the slots in use are cleaned up, and a second call
	/// does nothing.
	/// </summary>
	internal unsafe static void a(mv* vector)
	{
		if (*(int*)((sbyte*)vector + 12) != 0)
		{
			st* end = (st*)*(int*)((sbyte*)vector + 16);
			st* item = (st*)*(int*)((sbyte*)vector + 12);
			while (item != end)
			{
				aah(item);
				item = (st*)((sbyte*)item + 28);
			}
			h((void*)*(int*)((sbyte*)vector + 12));
		}
		*(int*)((sbyte*)vector + 12) = 0;
		*(int*)((sbyte*)vector + 16) = 0;
		*(int*)((sbyte*)vector + 20) = 0;
	}

	/// <summary>
	/// df.b iterators follow the same equality rule: the same nonzero owner, or o(), and then their
	/// node pointers are compared.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool a(df.b* first, df.b* second)
	{
		if (*(int*)first == 0 || *(int*)first != *(int*)second)
		{
			o();
		}
		return *(int*)((sbyte*)first + 4) == *(int*)((sbyte*)second + 4);
	}

	/// <summary>
	/// Frees a block of st elements through h. The count is not used.
	/// </summary>
	internal unsafe static void a(g3* allocator, st* items, uint count)
	{
		h((void*)items);
	}

	/// <summary>
	/// Frees an o7.a node through h. The count is not used.
	/// </summary>
	internal unsafe static void a(kq* allocator, o7.a* node, uint count)
	{
		h((void*)node);
	}

	/// <summary>
	/// Builds a df.b iterator, with the owner from the tree's first field and the node at offset 4.
	/// o() is called when tree is null.
	/// </summary>
	internal unsafe static df.b* a(df.b* iterator, o7.a* node, df* tree)
	{
		*(int*)iterator = 0;
		*(int*)((sbyte*)iterator + 4) = (int)node;
		if (tree == null)
		{
			o();
		}
		*(int*)iterator = *(int*)tree;
		return iterator;
	}

	/// <summary>
	/// Gives the distance between two mr iterators in 28-byte elements. For example, positions 84
	/// bytes apart give 3. Both must share one nonzero owner.
	/// </summary>
	internal unsafe static int a(mr* first, mr* second)
	{
		if (*(int*)first == 0 || *(int*)first != *(int*)second)
		{
			o();
		}
		return (*(int*)((sbyte*)first + 4) - *(int*)((sbyte*)second + 4)) / 28;
	}

	/// <summary>
	/// Erases an o7.a subtree in the same way as c(so*, gc.a*), but here the stop marker is the
	/// byte at offset 69. Each node has a(o7.a*) run on it before h frees it.
	/// </summary>
	internal unsafe static void c(df* tree, o7.a* root)
	{
		o7.a* node = root;
		while (*((sbyte*)node + 69) == 0)
		{
			c(tree, (o7.a*)*(int*)((sbyte*)node + 8));
			node = (o7.a*)*(int*)node;
			a(root);
			h((void*)root);
			root = node;
		}
	}
}
