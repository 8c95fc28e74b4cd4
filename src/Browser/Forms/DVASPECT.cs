namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// IDataObject の GetData メソッドの値を取得するパラメータを定義する列挙型です。
    /// </summary>
    public enum DVASPECT
    {
        //
        // Summary:
        //     Content view of object suitable for rendering directly.
        DVASPECT_CONTENT = 1,
        //
        // Summary:
        //     Thumbnail view of object.
        DVASPECT_THUMBNAIL = 2,
        //
        // Summary:
        //     Icon representation of object.
        DVASPECT_ICON = 4,
        //
        // Summary:
        //     Suitable document printing view of object.
        DVASPECT_DOCPRINT = 8,
    }
}
