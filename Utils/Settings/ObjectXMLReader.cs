using System;
using System.IO;
using System.Xml.Serialization;

namespace Utils.Settings
{
    /// <summary>
    /// Reads an object from an XML file written by ObjectXMLWriter
    /// </summary>
    public class ObjectXMLReader
    {
        public static object read(string path, Type type)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                // The type must match the one used when writing, or deserialization throws.
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
