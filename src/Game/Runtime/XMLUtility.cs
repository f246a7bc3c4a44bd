using System.IO;
using System.Xml.Serialization;

namespace Game.Runtime
{
    public static class XMLUtility
    {
        public static T UnSerialize<T>(string xml)
        {
            // Malformed XML, or a root element that does not match T, makes Deserialize throw.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
