/*
 * Supports a mixed managed and native module: it holds per-module start-up and shutdown state,
 * declares native entry points into the C runtime, the C++ library, Windows and libcurl, and
 * provides the low-level helpers built on them. Initialize stores a failure message in a gcroot
 * before each stage and raises moduleRefCount inside a constrained region. If a stage fails, it
 * runs Cleanup and throws a module-load exception carrying the stored message. OnDomainUnload and
 * Cleanup lower the same count, and only the call that brings it to zero reaches
 * CleanupLastReference. A lock object kept behind a GCHandle is reference-counted by AddLockRef
 * and ReleaseLock, and the exit-callback lists are allocated only once that lock exists. The
 * remaining helpers convert UTF-8 to wide strings, collect libcurl response bodies and upload
 * progress, manage pointer vectors by raw byte offset, and keep XML node arrays that grow in fixed
 * steps.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal unsafe partial class Module1
{
  /// <summary>
  /// Set to 1 through Interlocked.Exchange in OnDomainUnload, so only the first unload after
  /// initialization gets past the guard; ResetUninitialized puts it back to 0.
  /// </summary>
  [FixedAddressValueType]
  internal static int uninitialized;
  [FixedAddressValueType]
  internal static CrtImplementationDetails.Progress.State vtableState;
  [FixedAddressValueType]
  internal static bool isDefaultDomain;
  [FixedAddressValueType]
  internal static CrtImplementationDetails.Progress.State nativeState;
  /// <summary>
  /// OnDomainUnload returns at once while this is 0, so unload work never runs for a module that
  /// did not finish initializing; ResetInitialized clears it.
  /// </summary>
  [FixedAddressValueType]
  internal static int initialized;
  [FixedAddressValueType]
  internal static CrtImplementationDetails.Progress.State processState;
  [FixedAddressValueType]
  internal static CrtImplementationDetails.Progress.State appDomainState;
  /// <summary>
  /// Capacity in entries of the per-domain exit list; _initatexit_app_domain sets it to 32 when it
  /// allocates the list.
  /// </summary>
  [FixedAddressValueType]
  internal static uint __exit_list_size_app_domain;
  /// <summary>
  /// Start of the per-domain exit list, stored in the form returned by _encode_pointer rather than
  /// as a plain address; the end pointer starts equal to it, which marks the list as empty.
  /// </summary>
  [FixedAddressValueType]
  internal static delegate* <void>* __onexitbegin_app_domain;
  [FixedAddressValueType]
  internal static delegate* <void>* __onexitend_app_domain;
  /// <summary>
  /// Raw GCHandle value for the lock object; GetLockHandle turns it back into a GCHandle and
  /// returns null while this is null.
  /// </summary>
  [FixedAddressValueType]
  internal static void* lockHandle;
  /// <summary>
  /// Counts AddLockRef calls not yet matched by ReleaseLock; when ReleaseLock brings it to 0, the
  /// lock is destroyed.
  /// </summary>
  [FixedAddressValueType]
  internal static int lockRefCount;

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  public static extern void* _getFiberPtrId();

  [SuppressUnmanagedCodeSecurity]
  [DllImport("MSVCRT.dll", EntryPoint = "_amsg_exit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void _amsg_exit(int p0);

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  public static extern void __security_init_cookie();

  [SuppressUnmanagedCodeSecurity]
  [DllImport("KERNEL32.dll", EntryPoint = "Sleep", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void Sleep(uint p0);

  /// <summary>
  /// Initialize calls this with the message read back from the gcroot, so the thrown error names
  /// the stage that was running when the failure happened.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "?modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsSignUnspecifiedByte) modopt(System.Runtime.CompilerServices.CallConvCdecl) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsImplicitlyDereferenced) ma@@YAXPEBDABVexception@std@@@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void ThrowModuleLoadException(string p0, Exception p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "?modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsSignUnspecifiedByte) modopt(System.Runtime.CompilerServices.CallConvCdecl) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsImplicitlyDereferenced) ma@@YAXPEBD@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void ThrowModuleLoadException(string p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "?modopt(System.Runtime.CompilerServices.CallConvCdecl) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsImplicitlyDereferenced) mb@@YAXXZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void ThrowModuleLoadError();

  /// <summary>
  /// Cleanup calls this when its own cleanup throws, passing the original load failure first and
  /// the cleanup failure second, or null for a throw that is not an Exception.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "?modopt(System.Runtime.CompilerServices.CallConvCdecl) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsImplicitlyDereferenced) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsImplicitlyDereferenced) mc@@YAXABVexception@std@@0@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);

  /// <summary>
  /// RegisterUnloadEvents passes an EventHandler that wraps OnDomainUnload here.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "?modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsSignUnspecifiedByte) modopt(System.Runtime.CompilerServices.CallConvCdecl) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsConst) modopt(System.Runtime.CompilerServices.IsImplicitlyDereferenced) md@@YAXP6MXP6MXXZ@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void RegisterModuleUninitializer(EventHandler p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "_cexit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void _cexit();

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "terminate", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void terminate();

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??4exception@std@@QAEAAV01@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringConstruct(std.@string* p0, std.@string* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??1exception@std@@UAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void StringDestroy(std.@string* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "?what@exception@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern sbyte* StringCStr(std.@string* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??2@YAPAXI@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void* @new(uint p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??3@YAXPAX@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void delete(void* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??_V@YAXPAX@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void DeleteArray(void* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??0exception@std@@QAE@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.exception* ExceptionConstruct(std.exception* p0, std.exception* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??1exception@std@@UAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void ExceptionDestroy(std.exception* p0);

  /// <summary>
  /// _initatexit_m and _initatexit_app_domain keep their list start in this encoded form, so the
  /// stored value must be decoded before it can be used as an address.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "_encode_pointer", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void* _encode_pointer(void* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "_decode_pointer", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void* _decode_pointer(void* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void* _encoded_null();

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "__FrameUnwindFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??4exception@std@@QAEAAV01@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringConstruct(std.@string* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??0exception@std@@QAE@ABQBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringConstruct(std.@string* p0, sbyte* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??0exception@std@@QAE@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringAssign(std.@string* p0, std.@string* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??0exception@std@@QAE@ABQBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringAssign(std.@string* p0, sbyte* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??4exception@std@@QAEAAV01@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringAppend(std.@string* p0, std.@string* p1);

  /// <summary>
  /// WriteCallback uses this overload to append exactly the given byte count from a buffer that is
  /// not null-terminated.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("MSVCP100.dll", EntryPoint = "?_Copy_s@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@AAEAAV12@QBDI@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringAppend(std.@string* p0, sbyte* p1, uint p2);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("MSVCP100.dll", EntryPoint = "??4?$basic_ios@GU?$char_traits@G@std@@@std@@QAEAAV01@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.wstring* WideStringAssign(std.wstring* p0, char* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("MSVCP100.dll", EntryPoint = "?_Tidy@?$basic_ios@GU?$char_traits@G@std@@@std@@IAEXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void WideStringDestroy(std.wstring* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("MSVCP100.dll", EntryPoint = "?_Init@?$basic_ios@GU?$char_traits@G@std@@@std@@IAEXABV?$basic_streambuf@GU?$char_traits@G@std@@@2@_N@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int WideStringCompare(std.wstring* p0, char* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "?what@exception@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern sbyte* ExceptionWhat(std.exception* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "?find@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBE_NPBD@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool StringContains(std.@string* p0, sbyte* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("MSVCRT.dll", EntryPoint = "_wtoi", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int _wtoi(char* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("libcurl.dll", EntryPoint = "curl_formfree", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void curl_formfree(curl_httppost* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("libcurl.dll", EntryPoint = "curl_global_init", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern CURLcode curl_global_init(int p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("libcurl.dll", EntryPoint = "curl_easy_cleanup", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void curl_easy_cleanup(void* p0);

  /// <summary>
  /// Runs a transfer on a handle from curl_easy_init; during the transfer libcurl invokes whatever
  /// write and progress callbacks are registered on the handle, such as WriteCallback and
  /// UploadProgressCallback.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("libcurl.dll", EntryPoint = "curl_easy_perform", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern CURLcode curl_easy_perform(void* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("libcurl.dll", EntryPoint = "curl_easy_init", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void* curl_easy_init();

  [SuppressUnmanagedCodeSecurity]
  [DllImport("SHELL32.dll", EntryPoint = "ShellExecuteA", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern HINSTANCE__* ShellExecuteA(HWND__* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4, int p5);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("KERNEL32.dll", EntryPoint = "lstrlenA", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int lstrlenA(sbyte* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??H?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEABV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@1@PBD@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringConcat(std.@string* p0, sbyte* p1, std.@string* p2);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??H?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBE?AV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@1@ABV21@0@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringConcat(std.@string* p0, std.@string* p1, std.@string* p2);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??H?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBE?AV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@1@ABV21@PBD@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.@string* StringConcat(std.@string* p0, std.@string* p1, sbyte* p2);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("KERNEL32.dll", EntryPoint = "lstrlenW", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int lstrlenW(char* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("KERNEL32.dll", EntryPoint = "WideCharToMultiByte", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

  /// <summary>
  /// Utf8ToWide calls this twice: first with a null buffer and size 0 to learn the wide-character
  /// count, then with the allocated buffer to fill it.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("KERNEL32.dll", EntryPoint = "MultiByteToWideChar", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "_invalid_parameter_noinfo", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void _invalid_parameter_noinfo();

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  public static extern void* NewArray(uint p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "__CxxUnregisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "__CxxQueryExceptionSize", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int __CxxQueryExceptionSize();

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "__CxxDetectRethrow", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int __CxxDetectRethrow(void* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "__CxxRegisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "__CxxExceptionFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "_CxxThrowException", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??0exception@std@@QAE@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.exception* ExceptionConstruct(std.exception* p0);

  /// <summary>
  /// VectorCopy and CopyBackward pass the same byte count as both the destination size and the copy
  /// length.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "memmove_s", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int memmove_s(void* p0, uint p1, void* p2, uint p3);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100_clr0400.dll", EntryPoint = "??0exception@std@@QAE@$$QAPBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern std.exception* ExceptionConstruct(std.exception* p0, sbyte** p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("MSVCRT.dll", EntryPoint = "_wcsicmp", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int _wcsicmp(char* p0, char* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("MSVCRT.dll", EntryPoint = "wcsstr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern char* wcsstr(char* p0, char* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void free(void* p0);

  /// <summary>
  /// myTagCompare uses this to compare only the length of the closing tag name, ignoring case.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("MSVCRT.dll", EntryPoint = "_wcsnicmp", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int _wcsnicmp(char* p0, char* p1, uint p2);

  /// <summary>
  /// Used by ReallocGrow to grow arrays and by ShrinkNode to cut them down to their exact counts.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "realloc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void* realloc(void* p0, uint p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void* malloc(uint p0);

  /// <summary>
  /// Plain memmove allows overlapping ranges, which RemoveOrderEntry needs when it shifts the order
  /// entries down by one slot in place.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcr100.dll", EntryPoint = "memmove", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void* memmove(void* p0, void* p1, uint p2);

  /// <summary>
  /// Treats uint.MaxValue in either reason field as "not set". With no DllMain reason it allows
  /// initialization, and with a vcclrit reason it also allows it; otherwise it allows it only when
  /// the DllMain reason is neither 1 nor 0.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsSafeToInitialize()
  {
    int hasDllMainReason;
    if (__native_dllmain_reason == uint.MaxValue)
      hasDllMainReason = 0;
    else
      hasDllMainReason = 1;
    if (hasDllMainReason == 0)
      return true;
    int hasVcclritReason;
    if (__native_vcclrit_reason == uint.MaxValue)
      hasVcclritReason = 0;
    else
      hasVcclritReason = 1;
    if (hasVcclritReason != 0)
      return true;
    // Reached only when a DllMain reason is set and no vcclrit reason is; for example, a DllMain
    // reason of 1 gives false here, and a reason of 2 gives true.
    return (__native_dllmain_reason != 1 ? 0 : 1) == 0 && (__native_dllmain_reason != 0 ? 0 : 1) == 0;
  }

  /// <summary>
  /// Returns 0 after a GC.KeepAlive call on a constant, so the call has no lasting effect and the
  /// cookie argument is ignored.
  /// </summary>
  internal static int KeepAliveCallback(void* cookie)
  {
    GC.KeepAlive(int.MaxValue);
    return 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ShouldInitializeNative()
  {
    // True when per-process setup is still pending, or when native setup is pending and
    // __native_startup_state is still its zero value; once either flag is set, that branch stops
    // asking for initialization.
    return HasPerProcess() && !processInitialized || HasNative() && !nativeInitialized && __native_startup_state == 0;
  }

  internal static void ResetInitialized()
  {
    initialized = 0;
  }

  internal static void ResetUninitialized()
  {
    uninitialized = 0;
  }

  internal static void ResetIsDefaultDomain()
  {
    isDefaultDomain = false;
  }

  /// <summary>
  /// The Reset methods restore each field to its zero or default value, which is also the state the
  /// progress checks start from.
  /// </summary>
  internal static void ResetProcessState()
  {
    processState = default(CrtImplementationDetails.Progress.State);
  }

  internal static void ResetNativeState()
  {
    nativeState = default(CrtImplementationDetails.Progress.State);
  }

  internal static void ResetAppDomainState()
  {
    appDomainState = default(CrtImplementationDetails.Progress.State);
  }

  internal static void ResetVtableState()
  {
    vtableState = default(CrtImplementationDetails.Progress.State);
  }

  /// <summary>
  /// Stores the failure message before the stage runs, so a throw inside
  /// InitializeInDefaultAppDomain reaches Initialize's handler with this text in the gcroot.
  /// </summary>
  internal static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* self)
  {
    GcRootSetTarget((gcroot*) self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
    InitializeInDefaultAppDomain();
  }

  [DebuggerStepThrough]
  internal static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* self)
  {
    // Same pattern as InitializeDefaultAppDomain: the message is in place before the uninitializer
    // is registered, so a failure in registration reports this stage.
    GcRootSetTarget((gcroot*) self, "The C++ module failed to load during registration for the unload events.\n");
    RegisterModuleUninitializer(new EventHandler(Module1.OnDomainUnload));
  }

  internal static void RunAppExitCallbacks()
  {
    _app_exit_callback();
  }

  /// <summary>
  /// Runs the process exit callbacks and clears processInitialized and nativeInitialized. The
  /// native runtime is shut down with _cexit, and its start-up state is reset, only if this module
  /// started it, as recorded in nativeCrtStarted. Always returns 0.
  /// </summary>
  internal static int NativeExitCallback(void* cookie)
  {
    _exit_callback();
    processInitialized = false;
    if (nativeCrtStarted)
    {
      _cexit();
      __native_startup_state = default(__enative_startup_state);
      nativeCrtStarted = false;
    }
    nativeInitialized = false;
    return 0;
  }

  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [PrePrepareMethod]
  internal static void OnDomainUnload(object source, EventArgs arguments)
  {
    // The Interlocked.Exchange both tests and sets the flag in one step, so when several unload
    // notifications race, only one gets past this line.
    if (initialized == 0 || Interlocked.Exchange(ref uninitialized, 1) != 0)
      return;
    // Exit callbacks run for every domain, but CleanupLastReference runs only for the last
    // reference.
    bool lastReference = Interlocked.Decrement(ref moduleRefCount) == 0;
    _app_exit_callback();
    if (!lastReference)
      return;
    CleanupLastReference();
  }

  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [DebuggerStepThrough]
  internal static void Cleanup(CrtImplementationDetails.LanguageSupport* self, Exception innerException)
  {
    // Exceptions raised here are not allowed to hide the original load failure: each is wrapped
    // together with innerException in a nested module-load exception.
    try
    {
      bool lastReference = Interlocked.Decrement(ref moduleRefCount) == 0;
      RunAppExitCallbacks();
      if (!lastReference)
        return;
      CleanupLastReference();
    }
    catch (Exception ex)
    {
      Module1.ThrowNestedModuleLoadException(innerException, ex);
    }
    catch
    {
      Module1.ThrowNestedModuleLoadException(innerException, null);
    }
  }

  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [DebuggerStepThrough]
  internal static void Initialize(CrtImplementationDetails.LanguageSupport* self)
  {
    // Tracks whether this call raised moduleRefCount, so the catch blocks call Cleanup, which
    // lowers the count, only when there is an increment to undo.
    bool referenced = false;
    RuntimeHelpers.PrepareConstrainedRegions();
    try
    {
      // This message stays in the gcroot unless a later stage replaces it; the catch blocks read
      // it back with GcRootGetTarget to build the thrown exception.
      Module1.GcRootSetTarget((gcroot*) self, "The C++ module failed to load.\n");
      // The increment sits in a finally block of a constrained region, which a thread abort cannot
      // interrupt. This keeps moduleRefCount and referenced consistent, so Cleanup decrements only
      // after a matching increment.
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
      }
      finally
      {
        Interlocked.Increment(ref moduleRefCount);
        referenced = true;
      }
      // Each stage inside InitializeStages may replace the gcroot message with its own before it
      // runs.
      InitializeStages(self);
    }
    catch (Exception ex)
    {
      // Cleanup runs before the throw, so the reference taken above is released even though
      // initialization is abandoned.
      if (referenced)
        Module1.Cleanup(self, ex);
      Module1.ThrowModuleLoadException(Module1.GcRootGetTarget((gcroot*) self), ex);
    }
    catch
    {
      if (referenced)
        Module1.Cleanup(self, null);
      Module1.ThrowModuleLoadException(Module1.GcRootGetTarget((gcroot*) self), null);
    }
  }

  internal static CrtImplementationDetails.LanguageSupport* LanguageSupportConstruct(CrtImplementationDetails.LanguageSupport* self)
  {
    GcRootConstruct((gcroot*) self);
    return self;
  }

  internal static void LanguageSupportDestroy(CrtImplementationDetails.LanguageSupport* self)
  {
    GcRootDestroy((gcroot*) self);
  }

  /// <summary>
  /// Allocates a GCHandle with a null target and writes its value as a 32-bit int into the first
  /// field of self; the Get, Set and Destroy methods read the handle back from that same field.
  /// </summary>
  [DebuggerStepThrough]
  internal static gcroot* GcRootConstruct(gcroot* self)
  {
    IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
    *(int*) self = (int) ptr.ToPointer();
    return self;
  }

  [DebuggerStepThrough]
  internal static void GcRootDestroy(gcroot* self)
  {
    // Rebuilds the GCHandle from the stored int, frees it, and writes 0 back, so the field holds
    // no stale handle afterward.
    IntPtr intPtr = new IntPtr(*(int*) self);
    GCHandle gcHandle = (GCHandle) intPtr;
    gcHandle.Free();
    *(int*) self = 0;
  }

  /// <summary>
  /// Replaces the handle's target without allocating a new handle, so any number of stage messages
  /// reuse the single handle made by GcRootConstruct.
  /// </summary>
  [DebuggerStepThrough]
  internal static gcroot* GcRootSetTarget(gcroot* self, string value)
  {
    IntPtr intPtr = new IntPtr(*(int*) self);
    GCHandle gcHandle = (GCHandle) intPtr;
    gcHandle.Target = value;
    return self;
  }

  internal static string GcRootGetTarget(gcroot* self)
  {
    IntPtr intPtr = new IntPtr(*(int*) self);
    GCHandle gcHandle = (GCHandle) intPtr;
    // The cast assumes the target is a string or null, which holds when only GcRootSetTarget has
    // written the target.
    return (string) gcHandle.Target;
  }

  [DebuggerStepThrough]
  internal static ValueType GetLockHandle()
  {
    // Returns the handle boxed as a ValueType so that null can stand for "no lock yet".
    if (lockHandle != null)
    {
      IntPtr intPtr = new IntPtr(lockHandle);
      return GCHandle.FromIntPtr(intPtr);
    }
    return null;
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsLockInitialized()
  {
    return GetLockObject() != null;
  }

  [DebuggerStepThrough]
  internal static void AddLockRef()
  {
    // On first use, the handle field is zeroed and the count reset before SetLockObject stores the
    // new object; later calls only raise the count.
    if (!IsLockInitialized())
    {
      object lockObject = new object();
      lockHandle = (void*) 0;
      SetLockObject(lockObject);
      lockRefCount = 0;
    }
    lockRefCount = lockRefCount + 1;
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool EnterLock()
  {
    // Reports whether Monitor.Enter was actually called, so a caller can tell that no lock existed
    // to take.
    bool entered = false;
    if (IsLockInitialized())
    {
      Monitor.Enter(GetLockObject());
      entered = true;
    }
    return entered;
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ExitLock()
  {
    // Mirrors EnterLock: it exits the monitor only if a lock object exists, and reports whether it
    // did.
    bool exited = false;
    if (IsLockInitialized())
    {
      Monitor.Exit(GetLockObject());
      exited = true;
    }
    return exited;
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool InitializeLock()
  {
    // Always adds a reference first, so each successful call must be balanced by ReleaseLock.
    AddLockRef();
    return IsLockInitialized();
  }

  [DebuggerStepThrough]
  internal static void ReleaseLock()
  {
    // Only the release of the last reference calls DestroyLock.
    lockRefCount = lockRefCount - 1;
    if (lockRefCount != 0)
      return;
    DestroyLock();
  }

  [DebuggerStepThrough]
  internal static int _initatexit_m()
  {
    int result = 0;
    // The list is created only when the lock exists; otherwise result stays 0 and the list
    // pointers are left untouched.
    if (InitializeLock())
    {
      // 128 bytes give room for 32 function pointers of 4 bytes each, which matches the list size
      // of 32. Begin and end start equal, so the list is empty.
      IntPtr intPtr = Marshal.AllocHGlobal(128);
      Module1.__onexitbegin_m = (delegate* <void>*) Module1._encode_pointer(intPtr.ToPointer());
      Module1.__onexitend_m = Module1.__onexitbegin_m;
      Module1.__exit_list_size_m = 32U;
      result = 1;
    }
    return result;
  }

  [DebuggerStepThrough]
  internal static int _initatexit_app_domain()
  {
    // Unlike _initatexit_m, this returns 1 even when the lock could not be set up and no list was
    // allocated.
    if (Module1.InitializeLock() == true)
    {
      IntPtr intPtr = Marshal.AllocHGlobal(128);
      Module1.__onexitbegin_app_domain = (delegate* <void>*) Module1._encode_pointer(intPtr.ToPointer());
      Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
      Module1.__exit_list_size_app_domain = 32U;
    }
    return 1;
  }

  [DebuggerStepThrough]
  internal static ModuleHandle GetThisModuleHandle()
  {
    return typeof (CrtImplementationDetails.ThisModule).Module.ModuleHandle;
  }

  /// <summary>
  /// Treats the incoming pointer value as a metadata method token, resolves it within this module,
  /// and returns the native entry point of that method.
  /// </summary>
  [DebuggerStepThrough]
  internal static delegate* <void*> ResolveFunctionPointer(delegate* <void*> methodToken)
  {
    IntPtr functionPointer = Module1.GetThisModuleHandle().ResolveMethodHandle((int) methodToken).GetFunctionPointer();
    return (delegate* <void*>) functionPointer.ToPointer();
  }

  internal static void delete(void* b, void* d)
  {
  }

  /// <summary>
  /// Scans to the terminating zero to get the byte length, sizes the buffer with a first
  /// conversion, then converts into it; code page 65001 is UTF-8. The byte size requested is count
  /// times 2, or uint.MaxValue when count is above int range. For example, 6 UTF-8 bytes holding 5
  /// characters give a length of 5 and a count of 6, so 12 bytes are requested and wide[5] is set
  /// to zero.
  /// </summary>
  internal static char* Utf8ToWide(CFlickr* self, sbyte* utf8)
  {
    sbyte* end = utf8;
    while (*end != 0)
      ++end;
    // The explicit byte length excludes the terminator, so the returned count also excludes it,
    // and the terminator is written separately below.
    int length = Module1.MultiByteToWideChar(65001U, 0U, utf8, (int) (end - utf8), null, 0);
    int count = length + 1;
    char* wide = (char*) Module1.NewArray((uint) count <= 2147483647U ? (uint) (count << 1) : uint.MaxValue);
    Module1.MultiByteToWideChar(65001U, 0U, utf8, (int) (end - utf8), wide, length);
    wide[length] = '\0';
    return wide;
  }

  /// <summary>
  /// libcurl write callback: userp must point to the string that collects the response. Returning a
  /// count other than size times nmemb makes libcurl stop the transfer, which is why a null userp
  /// returns uint.MaxValue. For example, size 1 and nmemb 512 append 512 bytes and return 512.
  /// </summary>
  internal static uint WriteCallback(void* ptr, uint size, uint nmemb, void* userp)
  {
    if (userp == null)
      return uint.MaxValue;
    uint byteCount = size * nmemb;
    Module1.StringAppend((std.@string*) userp, (sbyte*) ptr, byteCount);
    return byteCount;
  }

  /// <summary>
  /// libcurl progress callback that writes the upload percentage into the int that clientp points
  /// to; returning 0 lets the transfer continue. For example, ulnow 512 and ultotal 2048 store 25.
  /// </summary>
  internal static int UploadProgressCallback(void* clientp, double dltotal, double dlnow, double ultotal, double ulnow)
  {
    // Before the upload size is known ultotal is 0, and the percentage stays 0.
    *(int*) clientp = ultotal > 0.0 ? (int) (ulnow * 100.0 / ultotal) : 0;
    return 0;
  }

  /// <summary>
  /// Frees the block whose address is held in the first field of self.
  /// </summary>
  internal static void FreeBuffer(std.bf* self)
  {
    Module1.delete((void*) *(int*) self);
  }

  /// <summary>
  /// Builds an iterator whose first field is copied from the vector's first field and whose second
  /// field is the start pointer at offset 12. A start greater than the end at offset 16 is reported
  /// through _invalid_parameter_noinfo before the iterator is filled in.
  /// </summary>
  internal static std.vector_iterator* VectorBegin(std.vector* self, std.vector_iterator* result)
  {
    int first = *(int*) ((IntPtr) self + 12);
    *(int*) result = 0;
    if ((uint) first > (uint) *(int*) ((IntPtr) self + 16))
      Module1._invalid_parameter_noinfo();
    *(int*) result = *(int*) self;
    *(int*) ((IntPtr) result + 4) = first;
    return result;
  }

  /// <summary>
  /// Same as VectorBegin but takes the end pointer at offset 16; the same start-not-after-end check
  /// applies.
  /// </summary>
  internal static std.vector_iterator* VectorEnd(std.vector* self, std.vector_iterator* result)
  {
    int last = *(int*) ((IntPtr) self + 16);
    *(int*) result = 0;
    if ((uint) *(int*) ((IntPtr) self + 12) > (uint) last)
      Module1._invalid_parameter_noinfo();
    *(int*) result = *(int*) self;
    *(int*) ((IntPtr) result + 4) = last;
    return result;
  }

  /// <summary>
  /// Offsets 12, 16 and 20 hold start, end and end of storage, and all three are zeroed first. Zero
  /// capacity returns false with no allocation. Above 1073741823 elements, ThrowLengthError is
  /// called, since 4-byte elements would then overflow a 32-bit byte count. For example, capacity
  /// 10 gives an end of storage 40 bytes past the start, with end equal to start, so the vector is
  /// empty.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool VectorAllocate(std.vector* self, uint _Capacity)
  {
    *(int*) ((IntPtr) self + 12) = 0;
    *(int*) ((IntPtr) self + 16) = 0;
    *(int*) ((IntPtr) self + 20) = 0;
    if (_Capacity == 0U)
      return false;
    if (_Capacity > 1073741823U)
      Module1.ThrowLengthError();
    GroupInfo** storage = Module1.AllocatorAllocate((std.allocator*) ((IntPtr) self + 8), _Capacity);
    *(int*) ((IntPtr) self + 12) = (int) storage;
    *(int*) ((IntPtr) self + 16) = (int) storage;
    *(int*) ((IntPtr) self + 20) = (int) _Capacity * 4 + (int) storage;
    return true;
  }

  /// <summary>
  /// Frees the storage only if start is non-zero, then zeroes all three pointers, so calling it
  /// twice is harmless.
  /// </summary>
  internal static void VectorFree(std.vector* self)
  {
    uint storage = (uint) *(int*) ((IntPtr) self + 12);
    if (storage != 0U)
      Module1.delete((void*) storage);
    *(int*) ((IntPtr) self + 12) = 0;
    *(int*) ((IntPtr) self + 16) = 0;
    *(int*) ((IntPtr) self + 20) = 0;
  }

  /// <summary>
  /// Writes the pointer that _Val points to into each of _Count slots starting at _Ptr, and returns
  /// the slot just past the last. For example, a count of 3 returns _Ptr plus 12 bytes; a count of
  /// 0 writes nothing and returns _Ptr.
  /// </summary>
  internal static GroupInfo** VectorFill(std.vector* self, GroupInfo** _Ptr, uint _Count, GroupInfo** _Val)
  {
    uint remaining = _Count;
    GroupInfo** current = _Ptr;
    if (0U < _Count)
    {
      do
      {
        *(int*) current = *(int*) _Val;
        --remaining;
        current = (GroupInfo**) ((IntPtr) current + 4);
      }
      while (remaining > 0U);
    }
    GroupInfo** end = (GroupInfo**) ((IntPtr) _Ptr + (int) (_Count * 4U));
    return end;
  }

  /// <summary>
  /// The count is ignored; the block is released with delete as a whole.
  /// </summary>
  internal static void AllocatorDeallocate(std.allocator* self, GroupInfo** _Ptr, uint count)
  {
    Module1.delete((void*) _Ptr);
  }

  /// <summary>
  /// Element count is the byte distance divided by 4. The copy goes forward into _Ptr, and the
  /// returned pointer is just past the last copied slot; an empty range copies nothing and returns
  /// _Ptr.
  /// </summary>
  internal static GroupInfo** VectorCopy(std.vector* self, GroupInfo** _First, GroupInfo** _Last, GroupInfo** _Ptr)
  {
    uint count = (uint) ((int) _Last - (int) _First >> 2);
    int byteCount = (int) count * 4;
    GroupInfo** end = (GroupInfo**) ((IntPtr) _Ptr + byteCount);
    if (count > 0U)
      Module1.memmove_s((void*) _Ptr, (uint) byteCount, (void*) _First, (uint) byteCount);
    return end;
  }

  /// <summary>
  /// Places the range so that it ends at _Dest and returns its new start. For example, 3 elements
  /// with _Dest at D are copied to D minus 12, and D minus 12 is returned.
  /// </summary>
  internal static GroupInfo** CopyBackward(GroupInfo** _First, GroupInfo** _Last, GroupInfo** _Dest)
  {
    int byteCount = (int) ((int) _Last - (int) _First >> 2) * 4;
    GroupInfo** start = (GroupInfo**) ((IntPtr) _Dest - byteCount);
    if (byteCount > 0)
      Module1.memmove_s((void*) start, (uint) byteCount, (void*) _First, (uint) byteCount);
    return start;
  }

  internal static void RegisterAtExit()
  {
    // Adds AtExitCallback to the module exit list kept through _atexit_m.
    Module1._atexit_m((delegate* <void>) &AtExitCallback);
  }

  /// <summary>
  /// Returns 0 when cclose matches the first characters of copen, ignoring case, and the next
  /// character of copen ends a name: tab, LF, CR, space, '/', '&lt;', '&gt;' or '='. Otherwise, or
  /// when cclose is null, it returns 1. For example, cclose "b" matches copen "B&gt;" but not
  /// "br&gt;".
  /// </summary>
  internal static sbyte myTagCompare(char* cclose, char* copen)
  {
    if (cclose == null)
      return 1;
    char* end = cclose;
    while ((int) *end != 0)
      ++end;
    int cchCount = (int) (end - cclose);
    if (Module1._wcsnicmp(cclose, copen, (uint) cchCount) != 0)
      return 1;
    switch ((ushort) copen[cchCount])
    {
      case 9:
      case 10:
      case 13:
      case 32:
      case 47:
      case 60:
      case 62:
      case 61:
        return 0;
      default:
        return 1;
    }
  }

  /// <summary>
  /// Each order entry packs index times 4 plus the element type in its low two bits. For example,
  /// index 2 of type 1 is stored as 9. The entry is located (position stays 0 if it is first),
  /// removed by shifting the tail down, and then each later entry of the same type drops by 4, so
  /// its index stays aligned with its array after the removal.
  /// </summary>
  internal static void RemoveOrderEntry(XMLNode.XMLNodeDataTag* data, XMLElementType type, int index)
  {
    int position = 0;
    int entry = index * 4 + (int) type;
    // Sums the four counts at offsets 4, 8, 12 and 16 plus one, then lowers the sum by one before
    // the shift, so the shift covers only the entries after the removed one.
    int count = *(int*) ((IntPtr) data + 4) + (*(int*) ((IntPtr) data + 16) + *(int*) ((IntPtr) data + 12) + *(int*) ((IntPtr) data + 8)) + 1;
    int* order = (int*) *(int*) ((IntPtr) data + 44);
    if (*order != entry)
    {
      while (position < count)
      {
        ++position;
        if (order[position] == entry)
          break;
      }
    }
    --count;
    int* slot = order + position;
    Module1.memmove((void*) slot, (void*) (slot + 1), (uint) (count - position << 2));
    if (position >= count)
      return;
    do
    {
      int value = order[position];
      if ((value & 3) == (int) type)
        order[position] = value - 4;
      ++position;
    }
    while (position < count);
  }

  /// <summary>
  /// Allocates a 52-byte data block, points self at it, zeroes the counts and array pointers, sets
  /// offset 48 to 1, and records the declaration flag and parent. The name is written last, over
  /// the zero just stored at offset 0.
  /// </summary>
  internal static XMLNode* CreateNode(XMLNode* self, XMLNode.XMLNodeDataTag* pParent, char* lpszName, int isDeclaration)
  {
    void* node = Module1.malloc(52U);
    *(int*) self = (int) node;
    *(int*) ((IntPtr) node + 48) = 1;
    *(int*) node = 0;
    *(int*) ((IntPtr) node + 4) = 0;
    *(int*) ((IntPtr) node + 8) = 0;
    *(int*) ((IntPtr) node + 12) = 0;
    *(int*) ((IntPtr) node + 16) = 0;
    *(int*) ((IntPtr) node + 20) = isDeclaration;
    *(int*) ((IntPtr) node + 24) = (int) pParent;
    *(int*) ((IntPtr) node + 28) = 0;
    *(int*) ((IntPtr) node + 32) = 0;
    *(int*) ((IntPtr) node + 36) = 0;
    *(int*) ((IntPtr) node + 40) = 0;
    *(int*) ((IntPtr) node + 44) = 0;
    *(int*) node = (int) lpszName;
    return self;
  }

  /// <summary>
  /// Grows arrays in steps of memInc elements. A null pointer gets memInc elements, or 1 when
  /// memInc is 0. Otherwise the array is reallocated only when newsize is a multiple of memInc, to
  /// newsize plus memInc elements. For example, with memInc 50, newsize 50 grows the array to 100
  /// elements, while newsize 51 leaves it unchanged. With memInc 0 it reallocates on every call.
  /// </summary>
  internal static void* ReallocGrow(void* p, int newsize, int memInc, int sizeofElem)
  {
    if (p == null)
      return memInc != 0 ? Module1.malloc((uint) (memInc * sizeofElem)) : Module1.malloc((uint) sizeofElem);
    if (memInc == 0 || newsize % memInc == 0)
      p = Module1.realloc(p, (uint) ((newsize + memInc) * sizeofElem));
    return p;
  }

  /// <summary>
  /// Walks back from the last character over LF, space, tab and CR, then stores the remaining
  /// length. For example, "ab \n" with length 4 becomes length 2.
  /// </summary>
  internal static void TrimTrailingSpaces(char* lpszToken, int* pcbText)
  {
    int last = *pcbText - 1;
    while (true)
    {
      char ch = lpszToken[last];
      if (ch != '\n' && ch != ' ' && ch != '\t' && ch != '\r')
        break;
      --last;
    }
    *pcbText = last + 1;
  }

  /// <summary>
  /// Does nothing when memoryIncrement is 1 or less, since arrays are then not over-allocated.
  /// Otherwise each non-null array is cut to its exact count. The order array holds one 4-byte
  /// entry per item in all four counts, the arrays at 28 and 32 use 4 bytes per item, the array at
  /// 40 uses 8, and the array at 36 uses 12.
  /// </summary>
  internal static void ShrinkNode(XMLNode.XMLNodeDataTag* data)
  {
    if (Module1.memoryIncrement <= 1)
      return;
    uint order = (uint) *(int*) ((IntPtr) data + 44);
    if (order != 0U)
      *(int*) ((IntPtr) data + 44) = (int) Module1.realloc((void*) order, (uint) (*(int*) ((IntPtr) data + 16) + *(int*) ((IntPtr) data + 12) + *(int*) ((IntPtr) data + 8) + *(int*) ((IntPtr) data + 4) << 2));
    uint children = (uint) *(int*) ((IntPtr) data + 28);
    if (children != 0U)
      *(int*) ((IntPtr) data + 28) = (int) Module1.realloc((void*) children, (uint) (*(int*) ((IntPtr) data + 4) << 2));
    uint attributes = (uint) *(int*) ((IntPtr) data + 40);
    if (attributes != 0U)
      *(int*) ((IntPtr) data + 40) = (int) Module1.realloc((void*) attributes, (uint) (*(int*) ((IntPtr) data + 16) << 3));
    uint texts = (uint) *(int*) ((IntPtr) data + 32);
    if (texts != 0U)
      *(int*) ((IntPtr) data + 32) = (int) Module1.realloc((void*) texts, (uint) (*(int*) ((IntPtr) data + 8) << 2));
    uint clears = (uint) *(int*) ((IntPtr) data + 36);
    if (clears == 0U)
      return;
    *(int*) ((IntPtr) data + 36) = (int) Module1.realloc((void*) clears, (uint) (*(int*) ((IntPtr) data + 12) * 12));
  }

  /// <summary>
  /// Passes the data pointer stored in the node's first field on to FreeNodeData.
  /// </summary>
  internal static void DeleteNodeData(XMLNode* self)
  {
    Module1.FreeNodeData(*(int*) self);
  }
}
