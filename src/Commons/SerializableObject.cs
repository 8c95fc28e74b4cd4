/*
 * Base class for settings objects kept as XML files through XmlSerializer at FilePath. Initialize
 * either creates the file from defaults or loads it. Loading deserializes a separate instance of
 * the runtime type, and the subclass's CopyToThis pours it into this one, so the live object is
 * never replaced. Subclasses need a public parameterless constructor for XmlSerializer.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace EldeTor.Commons {
    public abstract class SerializableObject {
        private string _filePath;
        [XmlIgnore]
        public string FilePath {
            get { return _filePath; }
            set { _filePath = value; }
        }

        /// <summary>
        /// Set only by loading, to the path last read; Save and Save(path) leave it unchanged.
        /// </summary>
        private string _currentFile;
        [XmlIgnore]
        public string CurrentFile {
            get { return _currentFile; }
        }

        /// <summary>
        /// For a missing file, Revise then Save runs when isCreateNewFile is true, so the new file
        /// already holds the defaults; otherwise it throws FileNotFoundException. For an existing
        /// file, Load runs and then Revise, so defaults fill the gaps the file leaves.
        /// </summary>
        public void Initialize(bool isCreateNewFile) {
            string path = _filePath;
            if (!File.Exists(path)) {
                if (isCreateNewFile) {
                    Revise();
                    Save();
                    return;
                }
                else {
                    throw new FileNotFoundException(string.Format("XMLファイルが見つかりません。Path={0}", path));
                }
            }

            Load();

            Revise();
        }

        public void Initialize() {
            Initialize(true);
        }

        protected virtual void Revise() {
        }

        public void Save() {
            SaveXml();
        }

        /// <summary>
        /// Writes to another path without changing FilePath or CurrentFile.
        /// </summary>
        public void Save(string filePath) {
            SaveXml(filePath);
        }

        public void Load() {
            LoadXml();
        }

        private string ToXml() {
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            StringBuilder builder = new StringBuilder();
            TextWriter writer = new StringWriter(builder);
            serializer.Serialize(writer, this);
            return builder.ToString();
        }

        private void SaveXml(string path) {
            string text = ToXml();
            File.WriteAllText(path, text);
        }

        private void SaveXml() {
            SaveXml(_filePath);
        }

        private SerializableObject FromXml(string text) {
            SerializableObject obj = null;
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            TextReader reader = new StringReader(text);
            var settings = new XmlReaderSettings();
            // A document with a DTD is rejected with an XmlException, and no external resources
            // are resolved.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;

            using (XmlReader xmlReader = XmlReader.Create(reader, settings)) {
                obj = (SerializableObject)serializer.Deserialize(xmlReader);
            }

            return obj;
        }

        public abstract void CopyToThis(SerializableObject src);

        private SerializableObject LoadXml(string path) {
            SerializableObject obj = null;
            string text = File.ReadAllText(path);

            obj = FromXml(text);
            // This sets the path on the freshly read object; LoadXml() carries it over to this
            // instance.
            obj._currentFile = path;
            return obj;
        }

        /// <summary>
        /// CopyToThis runs before CurrentFile is taken over, so this instance keeps its FilePath; a
        /// read or parse failure throws before anything is copied.
        /// </summary>
        private void LoadXml() {
            SerializableObject src = LoadXml(_filePath);
            if (src != null) {
                CopyToThis(src);
                _currentFile = src._currentFile;
            }
        }
    }
}
