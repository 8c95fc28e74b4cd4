namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// ファイルをダウンロードする形式を定義するためのデータ型です。
    /// </summary>
    public enum DownloaderType
    {
        /// <summary>
        /// ダウンロードを .NET Framework の「WebClientクラス」を使用します。
        /// </summary>
        [Commons.EnumTag(".NET Framework の WebClientクラスを使用")]
        WebClient,

        /// <summary>
        /// ダウンロードを MSXMLの XMLHTTPを使用します。
        /// </summary>
        [Commons.EnumTag("MSXML の XMLHTTPを使用")]
        MSXML
    }
}
