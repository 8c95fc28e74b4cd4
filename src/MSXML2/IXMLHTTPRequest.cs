namespace MSXML2
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier makes this an embedded type that is matched to MSXML's interface by its GUID.
    /// Only the members declared here are used.
    /// </summary>
    [ComImport, Guid("ED8C108D-4349-11D2-91A4-00C04F7969E8"), TypeIdentifier]
    public interface IXMLHTTPRequest
    {
        /// <summary>
        /// The DispIds must match MSXML's type library, or calls reach the wrong member.
        /// </summary>
        [DispId(1)]
        void open([In, MarshalAs(UnmanagedType.BStr)] string bstrMethod, [In, MarshalAs(UnmanagedType.BStr)] string bstrUrl, [In, Optional, MarshalAs(UnmanagedType.Struct)] object varAsync, [In, Optional, MarshalAs(UnmanagedType.Struct)] object bstrUser, [In, Optional, MarshalAs(UnmanagedType.Struct)] object bstrPassword);
        [DispId(5)]
        void send([In, Optional, MarshalAs(UnmanagedType.Struct)] object varBody);

        /// <summary>
        /// Returns the body as a variant that holds a byte array. DownloadHelper casts it to
        /// byte[].
        /// </summary>
        object responseBody { [DispId(11)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }
}
