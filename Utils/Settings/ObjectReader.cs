using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utils.Settings
{
    /// <summary>
    /// Reads an object from a binary file written by ObjectWriter
    /// </summary>
    public class ObjectReader
    {
        public static object read(string path)
        {
            // FileMode.Open throws if the file does not exist. Callers cast the returned object.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
