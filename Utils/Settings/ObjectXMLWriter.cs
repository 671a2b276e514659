using System;
using System.IO;
using System.Xml.Serialization;

namespace Utils.Settings
{
    /// <summary>
    /// Writes an object to an XML file
    /// </summary>
    public class ObjectXMLWriter
    {
        public static void write(object obj, string path, Type type)
        {
            // An existing file is overwritten, and the text is written as UTF-8.
            using (StreamWriter writer = new StreamWriter(path))
            {
                new XmlSerializer(type).Serialize(writer, obj);
            }
        }
    }
}
