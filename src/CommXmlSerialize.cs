/*
 * Turns XML text from a stream or a file into an object of the requested type. Both public
 * overloads read the whole text and pass it to one helper, which returns default(T) when DbXml
 * throws InvalidOperationException.
 */
using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// Reads objects from XML through DbXml. Unreadable XML, or a missing file, gives default(T).
    /// </summary>
    public class CommXmlSerialize
    {
        public T XmlDeserializeObject<T>(Stream stream)
        {
            // Disposing the reader also disposes the caller's stream.
            using (StreamReader reader = new StreamReader(stream))
            {
                return Deserialize<T>(reader.ReadToEnd());
            }
        }

        public T XmlDeserializeObject<T>(string fileName)
        {
            // A missing file gives default(T) before any read, but other read errors from
            // File.ReadAllText still throw.
            if (!File.Exists(fileName))
            {
                return default(T);
            }
            return Deserialize<T>(File.ReadAllText(fileName));
        }

        private static T Deserialize<T>(string xml)
        {
            // Only InvalidOperationException is caught, so any other exception from DbXml reaches
            // the caller.
            try
            {
                return DbXml.DeserializeXml<T>(xml);
            }
            catch (InvalidOperationException)
            {
                return default(T);
            }
        }
    }
}
