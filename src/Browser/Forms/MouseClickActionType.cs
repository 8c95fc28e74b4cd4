namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// マウスクリック時の動作の種類を定義するための列挙型です。
    /// </summary>
    public enum MouseClickActionType
    {
        /// <summary>
        /// 未定義を表します。
        /// </summary>
        [Commons.EnumTag("未定義")]
        Nothing,

        /// <summary>
        /// リンクを別のタブで開く
        /// </summary>
        [Commons.EnumTag("リンクを新しいタブで開く")]
        OpenLinkUrlInNewTab,

        /// <summary>
        /// 画像をダウンロードする
        /// </summary>
        [Commons.EnumTag("画像をダウンロード")]
        DownloadImage,

        /// <summary>
        /// リンク先をダウンロードする
        /// </summary>
        [Commons.EnumTag("リンク先をダウンロード")]
        DownloadLinkFile,
    }
}
