using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace GARRALIA.Util {
    /// <summary>
    /// Provides access to saved program state across multiple executions.
    /// </summary>
    /// <remarks>
    /// UiState saves its data in an XML file whose name is derived from the executable.
    /// Each class in the program can have its own entry in the file, so there is no
    /// interdependency. However, the file is read and written entirely for each item, so
    /// using this class sparingly is recommended. In particular, saving the state with
    /// every change or at a period smaller than a second is not advised.
    /// 
    /// See the ToString() and Parse() methods in this class for methods to convert native
    /// data types into string representation, suitable to be passed to the save methods.
    /// </remarks>
    public class UiState {
        const string ROOT_ELEMENT = "UiState"; //name of the root XML element
        const string TYPE_STATIC_ITEM = "TypeBound"; //name of the static type item
        Type _type; //Type of the object passed to constructor

        /// <param name="type">
        /// Type of the object which owns the state item.
        /// </param>
        private UiState(Type type) {
            _type = type;
        }

        string FileName {
            get {
                //excutable name, less extension, with ".config" appended. Not very nice, but fine for now.
                return _type.Assembly.GetName().Name + ".config";
            }
        }

        string FilePath {
            get {
                return Path.Combine(Configuration.Instance.AppSettings, FileName);
            }
        }

        /// <summary>
        /// A missing file yields an empty document. A file that exists but is not valid XML makes
        /// Load throw.
        /// </summary>
        XmlDocument ReadFile() {
            var doc = new XmlDocument();
            if (File.Exists(FilePath)) {
                doc.Load(FilePath);
            }

            if (doc.FirstChild == null) {
                //file does not exist, need to create a base
                doc.AppendChild(doc.CreateProcessingInstruction("xml", "version=\"1.0\""));
                doc.AppendChild(doc.CreateElement(ROOT_ELEMENT));
            }

            return doc;
        }

        void SaveFile(XmlDocument doc) {
            //need to test existence of directories each time because they might be cleaned while the program is open
            if (!Directory.Exists(Path.GetDirectoryName(FilePath))) {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            }
            doc.Save(FilePath);
        }

        /// <summary>
        /// Entries are keyed by the full type name of the source. All instances of one type share
        /// one entry, and a subclass gets its own. If several entries match, only the first is
        /// used.
        /// </summary>
        XmlElement GetOrCreateNode(XmlDocument document, object source) {
            string item = source.GetType().ToString();
            XmlNodeList nodes = document.SelectNodes(String.Format("{0}/{1}[@Name='{2}']", ROOT_ELEMENT, TYPE_STATIC_ITEM, item));

            if (nodes.Count == 0) {
                //it does not exist, create a new one
                XmlElement element = document.CreateElement(TYPE_STATIC_ITEM);
                element.SetAttribute("Name", item);
                // A loaded file whose root element is not UiState yields no node here, and the
                // call throws.
                document.SelectNodes(ROOT_ELEMENT)[0].AppendChild(element);
                return element;
            } else {
                //it exists, return it
                return (XmlElement)nodes[0];
            }
        }

        /// <summary>
        /// Saves a state item derived from a static source.
        /// </summary>
        /// <param name="source">
        /// The source of the data. All state items under name will be unique within
        /// their source.
        /// </param>
        /// <param name="name">
        /// Name of the item.
        /// </param>
        /// <param name="value">
        /// String representation of the value returned by the item.
        /// </param>
        public static void SaveStateItem(object source, string name, string value) {
            if (source == null) {
                throw new ArgumentNullException("Source cannot be null.");
            }

            // The whole file is read, changed in memory and written back for every single item.
            UiState state = new UiState(source.GetType());
            XmlDocument doc = state.ReadFile();
            XmlElement node = state.GetOrCreateNode(doc, source);
            // name must be a valid XML attribute name, or SetAttribute throws. "Width" works;
            // "Window Size" throws.
            node.SetAttribute(name, value);
            state.SaveFile(doc);
        }

        /// <summary>
        /// Retrieves a state item derived from the specified source.
        /// </summary>
        /// <param name="source">
        /// The source of the state.
        /// </param>
        /// <param name="name">
        /// Name of the state item to retrieve.
        /// </param>
        /// <returns>
        /// The unparsed string value of the state item, or an empty
        /// string if the state item is not available.
        /// </returns>
        public static string GetStateItem(object source, string name) {
            if (source == null) {
                throw new ArgumentNullException("Source cannot be null.");
            }

            // Reading an item that was never saved still creates the type's element in memory. The
            // document is not saved, so the file stays unchanged.
            UiState state = new UiState(source.GetType());
            XmlDocument doc = state.ReadFile();
            XmlElement node = state.GetOrCreateNode(doc, source);
            // A missing item gives "". Parse then yields Size.Empty or Point.Empty for it, but the
            // bool overload throws.
            return node.GetAttribute(name);
        }

        /// <summary>
        /// Converts a Size structure into its string representation
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string ToString(Size s) {
            return String.Format("{0},{1}", s.Width, s.Height);
        }

        /// <summary>
        /// Parses a string representation of a Size structures
        /// </summary>
        /// <param name="s"></param>
        /// <param name="size"></param>
        public static void Parse(string s, out Size size) {
            // Anything other than exactly two parts gives Size.Empty, such as "" or "1,2,3". "640,
            // 480" gives 640x480. Two parts that are not integers throw FormatException.
            var parts = s.Split(',');
            if (parts.Length != 2) {
                size = Size.Empty;
                return;
            }

            size = new Size(Int32.Parse(parts[0].Trim()), Int32.Parse(parts[1].Trim()));
        }

        /// <summary>
        /// Converts a Point structure into its string representation
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string ToString(Point p) {
            return String.Format("{0},{1}", p.X, p.Y);
        }

        /// <summary>
        /// Parses a string representation of a Point structures
        /// </summary>
        /// <param name="s"></param>
        /// <param name="point"></param>
        public static void Parse(string s, out Point point) {
            var parts = s.Split(',');
            if (parts.Length != 2) {
                point = Point.Empty;
                return;
            }

            point = new Point(Int32.Parse(parts[0].Trim()), Int32.Parse(parts[1].Trim()));
        }

        /// <summary>
        /// Converts a boolean structure into its string representation
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static string ToString(bool b) {
            // Writes "True" or "False". Boolean.Parse reads them back case-insensitively and
            // throws on any other text.
            return b.ToString();
        }

        /// <summary>
        /// Parses a string representation of a boolean structures
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        public static void Parse(string s, out bool value) {
            value = Boolean.Parse(s);
        }
    }
}
