namespace MSXML2
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier makes this an embedded type that is matched to MSXML's interface by its GUID.
    /// Only the members declared here are used; the _VtblGap methods hold the vtable slots of the
    /// members in between, so each call lands on its own slot.
    /// </summary>
    [ComImport, Guid("ED8C108D-4349-11D2-91A4-00C04F7969E8"), TypeIdentifier]
    public interface IXMLHTTPRequest
    {
        /// <summary>
        /// The DispIds must match MSXML's type library, or calls reach the wrong member.
        /// </summary>
        [DispId(1)]
        void open([In, MarshalAs(UnmanagedType.BStr)] string bstrMethod, [In, MarshalAs(UnmanagedType.BStr)] string bstrUrl, [In, Optional, MarshalAs(UnmanagedType.Struct)] object varAsync, [In, Optional, MarshalAs(UnmanagedType.Struct)] object bstrUser, [In, Optional, MarshalAs(UnmanagedType.Struct)] object bstrPassword);
        void _VtblGap1_3();
        [DispId(5)]
        void send([In, Optional, MarshalAs(UnmanagedType.Struct)] object varBody);
        void _VtblGap2_1();

        /// <summary>
        /// The HTTP status of the answer, such as 200 or 404. An error status is not thrown.
        /// </summary>
        int status { [DispId(7)] get; }
        string statusText { [DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        void _VtblGap3_2();

        /// <summary>
        /// Returns the body as a variant that holds a byte array. DownloadHelper casts it to
        /// byte[].
        /// </summary>
        object responseBody { [DispId(11)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }
}
