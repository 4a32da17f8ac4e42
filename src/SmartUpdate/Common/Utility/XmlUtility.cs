/*
 * Reads and writes objects as XML through XmlSerializer. Load turns any read or parse failure into
 * a freshly constructed T, and Save turns any failure into a false result, so neither reports why
 * it failed. Both fall back to the application's base directory for a relative file name.
 */
using System;
using System.IO;
using System.Xml;

namespace SmartUpdate.Common.Utility
{
    public static class XmlUtility
    {
        public static T Load<T>(string fileName)
        {
            XmlTextReader xmlFile = null;
            try
            {
                // The name is first tried relative to the current directory; Path.Combine leaves
                // an absolute path unchanged.
                if (!File.Exists(fileName))
                {
                    fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                }
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                xmlFile = new XmlTextReader(fileName);
                // With no resolver, the reader fetches no external DTDs or entities.
                xmlFile.XmlResolver = null;
                T result = (T)serializer.Deserialize(xmlFile);
                xmlFile.Close();
                return result;
            }
            catch
            {
                if (xmlFile != null)
                {
                    xmlFile.Close();
                }
                // T needs a public parameterless constructor; without one, GetConstructor returns
                // null and this fallback throws.
                return (T)typeof(T).GetConstructor(Type.EmptyTypes).Invoke(null);
            }
        }

        /// <summary>
        /// Returns false when the file could not be written whole.
        /// </summary>
        public static bool Save<T>(string fileName, T obj)
        {
            System.IO.FileStream xmlFile = null;
            try
            {
                // Only a name with no directory part goes to the base directory. Unlike Load, Save
                // does not look for an existing file in the current directory.
                string dir = Path.GetDirectoryName(fileName);
                if (string.IsNullOrEmpty(dir))
                {
                    dir = AppDomain.CurrentDomain.BaseDirectory;
                    fileName = Path.Combine(dir, fileName);
                }
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // Serializes by the runtime type of obj, so a null obj fails like every other error
                // here.
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(obj.GetType());
                xmlFile = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                serializer.Serialize(xmlFile, obj);
                xmlFile.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (xmlFile != null)
                {
                    xmlFile.Close();
                }
            }
        }
    }
}
