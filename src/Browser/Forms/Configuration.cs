/*
 * Holds the application's user settings as an object saved to XML. The property defaults apply
 * first. SerializableObject.Initialize, reached through FromFile, then overwrites them from the
 * file or writes a new file. Revise adds default search entries whenever the loaded or new list is
 * null or empty. CopyData is the one copy routine behind both Clone and CopyToThis, so a new
 * setting must be added there as well as declared, or loading the file will drop it.
 */
using System.Collections.Generic;
using EldeTor.Commons;

namespace EldeTor.Browser.Forms {
    public class Configuration : SerializableObject {
        /// <summary>
        /// The path defaults below keep their brace placeholders as literal text; nothing in this
        /// class expands them.
        /// </summary>
        private string _downloadsPath = @"{MyDocuments}\Arkblue\Downloads";
        public string DownloadsPath {
            get { return _downloadsPath; }
            set { _downloadsPath = value; }
        }

        private string _systemActionsPath = @"{StartupPath}\Automation\SystemActions";
        public string SystemActionsPath {
            get { return _systemActionsPath; }
            set { _systemActionsPath = value; }
        }

        private string _userActionsPath = @"{ApplicationData}\EldeTor\Arkblue\1.0\UserActions";
        public string UserActionsPath {
            get { return _userActionsPath; }
            set { _userActionsPath = value; }
        }

        /// <summary>
        /// Downloader.Download reads this on every call to pick its fetch routine, and it handles
        /// only WebClient and MSXML.
        /// </summary>
        private DownloaderType _downloaderType = DownloaderType.MSXML;
        public DownloaderType DownloaderType {
            get { return _downloaderType; }
            set { _downloaderType = value; }
        }

        /// <summary>
        /// If GetConfigurationPath throws, the exception is swallowed and FilePath stays null;
        /// FromFile sets FilePath afterwards in any case.
        /// </summary>
        public Configuration() {
            try {
                FilePath = ProjectUtility.GetConfigurationPath();
            }
            catch {
            }
        }

        private int _tabTitleMaxNumber = 10;
        public int TabTitleMaxNumber {
            get { return _tabTitleMaxNumber; }
            set { _tabTitleMaxNumber = value; }
        }

        private bool _tabMultipleLine = false;
        public bool TabMultipleLine {
            get { return _tabMultipleLine; }
            set { _tabMultipleLine = value; }
        }

        private MouseClickActionType _mouseMiddleClickAction = MouseClickActionType.OpenLinkUrlInNewTab;
        public MouseClickActionType MouseMiddleClickAction {
            get { return _mouseMiddleClickAction; }
            set { _mouseMiddleClickAction = value; }
        }

        private MouseClickActionType _mouseMiddleClickShiftKeyAction = MouseClickActionType.DownloadImage;
        public MouseClickActionType MouseMiddleClickShiftKeyAction {
            get { return _mouseMiddleClickShiftKeyAction; }
            set { _mouseMiddleClickShiftKeyAction = value; }
        }

        private MouseClickActionType _mouseMiddleClickControlKeyAction = MouseClickActionType.DownloadLinkFile;
        public MouseClickActionType MouseMiddleClickControlKeyAction {
            get { return _mouseMiddleClickControlKeyAction; }
            set { _mouseMiddleClickControlKeyAction = value; }
        }

        /// <summary>
        /// Unlike the other mouse settings this one has no initializer, so it starts as the enum's
        /// zero value.
        /// </summary>
        private MouseClickActionType _mouseMiddleClickAltKeyAction;
        public MouseClickActionType MouseMiddleClickAltKeyAction {
            get { return _mouseMiddleClickAltKeyAction; }
            set { _mouseMiddleClickAltKeyAction = value; }
        }

        private bool _canEditSystemActions;
        public bool CanEditSystemActions {
            get { return _canEditSystemActions; }
            set { _canEditSystemActions = value; }
        }

        private bool _isEnabledRecordSleep;
        public bool IsEnabledRecordSleep {
            get { return _isEnabledRecordSleep; }
            set { _isEnabledRecordSleep = value; }
        }

        /// <summary>
        /// Starts as null, and Revise replaces a null or empty list with defaults; each entry is
        /// written as an "Item" element inside the array.
        /// </summary>
        private List<SearchItem> _searchItems;
        [System.Xml.Serialization.XmlArrayItem("Item")]
        public List<SearchItem> SearchItems {
            get { return _searchItems; }
            set { _searchItems = value; }
        }

        private bool _isLicenseReaded;
        public bool IsLicenseReaded {
            get { return _isLicenseReaded; }
            set { _isLicenseReaded = value; }
        }

        /// <summary>
        /// Runs after every load and before the first save of a new file, so a list the user has
        /// emptied comes back with the three default entries on the next start.
        /// </summary>
        protected override void Revise() {
            if (SearchItems == null || SearchItems.Count == 0) {
                SearchItems = new List<SearchItem>();
                SearchItems.Add(new SearchItem() { Text = "Google", Url = "http://www.google.co.jp/search?num=50&q={Keywords}" });
                SearchItems.Add(new SearchItem() { Text = "Yahoo!", Url = "http://search.yahoo.co.jp/search?tt=c&ei=UTF-8&fr=sfp_as&aq=-1&oq=&p={Keywords}&meta=vc%3D" });
                SearchItems.Add(new SearchItem() { Text = "MSN", Url = "http://www.bing.com/search?q={Keywords}&form=QBRE&filt=all&qs=n&sk=&sc=8-2" });
            }
        }

        /// <summary>
        /// Copies every setting except FilePath and CurrentFile, so the target keeps its own file
        /// location. This is what lets LoadXml pour a freshly deserialized instance into the live
        /// one.
        /// </summary>
        private static void CopyData(Configuration src, Configuration dest) {
            dest.DownloadsPath = src.DownloadsPath;
            dest.SystemActionsPath = src.SystemActionsPath;
            dest.UserActionsPath = src.UserActionsPath;

            dest.DownloaderType = src.DownloaderType;

            dest.TabTitleMaxNumber = src.TabTitleMaxNumber;
            dest.TabMultipleLine = src.TabMultipleLine;

            dest.MouseMiddleClickAction = src.MouseMiddleClickAction;
            dest.MouseMiddleClickShiftKeyAction = src.MouseMiddleClickShiftKeyAction;
            dest.MouseMiddleClickControlKeyAction = src.MouseMiddleClickControlKeyAction;
            dest.MouseMiddleClickAltKeyAction = src.MouseMiddleClickAltKeyAction;

            dest.CanEditSystemActions = src.CanEditSystemActions;

            dest.IsEnabledRecordSleep = src.IsEnabledRecordSleep;

            dest.IsLicenseReaded = src.IsLicenseReaded;

            // The target gets a new list with each item passed through its Clone, so adding or
            // removing entries on one side does not change the other side's list.
            if (src.SearchItems != null) {
                dest.SearchItems = new List<SearchItem>();

                foreach (var search in src.SearchItems) {
                    dest.SearchItems.Add(search.Clone());
                }
            }
            else {
                dest.SearchItems = null;
            }
        }

        /// <summary>
        /// The copy takes its FilePath from the constructor's GetConfigurationPath call, not from
        /// this instance.
        /// </summary>
        public Configuration Clone() {
            var dest = new Configuration();
            CopyData(this, dest);
            return dest;
        }

        public override void CopyToThis(SerializableObject src) {
            // Throws InvalidCastException if src is not a Configuration.
            CopyData((Configuration)src, this);
        }

        /// <summary>
        /// Setting FilePath here replaces the constructor's path before Initialize reads it. If the
        /// file is missing, isCreateNewFile false raises FileNotFoundException, and true creates
        /// the file holding the defaults.
        /// </summary>
        public static Configuration FromFile(string filePath, bool isCreateNewFile) {
            var config = new Configuration();
            config.FilePath = filePath;
            config.Initialize(isCreateNewFile);
            return config;
        }
    }
}
