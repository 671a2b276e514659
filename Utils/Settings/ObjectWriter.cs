using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utils.Settings
{
    /// <summary>
    /// Writes a serializable object to a binary file (the .calib files)
    /// </summary>
    public class ObjectWriter
    {
        public static void write(object obj, string path)
        {
            // FileMode.Create truncates an existing file before the object is written.
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, obj);
            }
        }
    }
}
