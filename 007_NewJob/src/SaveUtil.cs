/*
 * Writes any value to a file as XML and reads it back, logging exceptions to the mod console
 * instead of throwing.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using MSCLoader;

namespace NewJob
{
    public class SaveUtil : MonoBehaviour
    {
        public static void SerializeWriteFile<T>(T value, string path)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // false overwrites any existing file; new UTF8Encoding() writes UTF-8 without a
                // byte order mark.
                TextWriter writer = new StreamWriter(path, false, new UTF8Encoding());
                serializer.Serialize(writer, value);
                writer.Close();
            }
            catch (Exception e)
            {
                ModConsole.Error(e.ToString());
            }
        }

        /// <summary>
        /// On any failure, such as a missing file or malformed XML, the error is logged and a new
        /// default T is returned, so callers always get an object.
        /// </summary>
        public static T DeserializeReadFile<T>(string path) where T : new()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (FileStream reader = new FileStream(path, FileMode.Open))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                ModConsole.Error(e.ToString());
            }
            return new T();
        }
    }
}
