using System.Collections.Generic;
using System.Xml.Serialization;

namespace AutoUpdate
{
    /// <summary>
    /// The update list: the files of the main program and of the service.
    /// </summary>
    public class Autoupdater
    {
        public List<file> main { get; set; } = new List<file>();

        public List<file> service { get; set; } = new List<file>();
    }

    /// <summary>
    /// One file of the update list: its name relative to the program folder, its version and its
    /// MD5 as hex.
    /// </summary>
    public class file
    {
        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string Checkcode { get; set; }

        [XmlText]
        public string value { get; set; }
    }
}
