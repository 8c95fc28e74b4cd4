/*
 * A COM interop declaration of the OLE client site interface, bound by its interface GUID. Its
 * methods must keep this order, because they map to vtable slots.
 */
using System;
using System.Runtime.InteropServices;

namespace EldeTor.Browser.Forms
{
    [Guid("00000118-0000-0000-C000-000000000046")]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IOleClientSite
    {
        void SaveObject();
        void GetMoniker(uint dwAssign, uint dwWhichMoniker, object ppmk);
        void GetContainer(object ppContainer);
        void ShowObject();
        void OnShowWindow(bool fShow);
        void RequestNewObjectLayout();
    }
}
