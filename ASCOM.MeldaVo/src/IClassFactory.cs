/*
 * Declares COM's standard IClassFactory interface under its well-known IID, letting managed class
 * objects create instances and keep the server locked in memory.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ASCOM.MeldaVo
{
    [ComImport]
    [ComVisible(false)]
    [Guid("00000001-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IClassFactory
    {
        void CreateInstance(
            IntPtr pUnkOuter,
            ref Guid riid,
            out IntPtr ppvObject);
        void LockServer(bool fLock);
    }
}
