/*
 * Turns objects into XML strings and back with XmlSerializer, creating a serializer for the type
 * on every call. Serialization uses one shared namespace set, built once in the static
 * constructor.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Common
{
    public static class DbXml
    {


        static DbXml()
        {
            s_namespaces = new XmlSerializerNamespaces();
            // Mapping an empty prefix to an empty namespace makes the serializer leave out the
            // default xsi and xsd declarations on the root element.
            s_namespaces.Add(string.Empty, string.Empty);
        }

        private static readonly XmlSerializerNamespaces s_namespaces;

        /// <summary>
        /// Xml序列化工具
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string SerializeXml<T>(T obj)
        {
            var xs = new XmlSerializer(typeof(T));

            using (var ms = new MemoryStream())
            {
                xs.Serialize(ms, obj, s_namespaces);

                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T DeserializeXml<T>(string obj)
        {
            var xs = new XmlSerializer(typeof(T));

            using (var ns = new StringReader(obj))
            {
                // The string must hold one XML document whose root matches T, or Deserialize
                // throws InvalidOperationException.
                return (T)xs.Deserialize(ns);
            }
        }
    }
}
