/*
 * Static front over one serializer and one file accessor, each created on first use and then
 * shared by every later call. Serialization goes through a JsonDotNetWrapper and file access
 * through a SystemIoWrapper. Every method passes its arguments straight on, and the list helpers
 * just apply the single-item calls element by element.
 */
using System.Collections.Generic;

namespace LANTAVAN.Utilities
{
    public static class FileIO
    {
        static ISerialize _serializerInterface;
        static IFile _fileInterface;

        /// <summary>
        /// The ?? creates a wrapper only while the field is still null and stores it, so later
        /// calls reuse that one instance.
        /// </summary>
        private static ISerialize SerializerInterface { get { return _serializerInterface ?? (_serializerInterface = new JsonDotNetWrapper()); } }
        private static IFile FileInterface { get { return _fileInterface ?? (_fileInterface = new SystemIoWrapper()); } }

        public static string SerializeToString(object obj)//Obj is whatever we want to serialize.
        {
            return SerializerInterface.SerializeToString(obj);
        }

        public static byte[] SerializeToBytes(object obj)
        {
            return SerializerInterface.SerializeToBytes(obj);
        }

        /// <summary>
        /// The result holds one string per element, in the same order; a null list throws when
        /// Count is read.
        /// </summary>
        public static List<string> SerializeListToString<T>(List<T> objs)
        {
            List<string> serializedList = new List<string>();
            for (int i = 0; i < objs.Count; ++i)
            {
                serializedList.Add(SerializeToString(objs[i]));
            }
            return serializedList;
        }

        public static List<byte[]> SerializeListToBytes<T>(List<T> objs)
        {
            List<byte[]> serializedList = new List<byte[]>();
            for (int i = 0; i < objs.Count; ++i)
            {
                serializedList.Add(SerializeToBytes(objs[i]));
            }
            return serializedList;
        }

        public static T Deserialize<T>(string file)
        {
            return SerializerInterface.Deserialize<T>(file);
        }

        public static T Deserialize<T>(byte[] bytes)
        {
            return SerializerInterface.Deserialize<T>(bytes);
        }

        /// <summary>
        /// Each string is deserialized on its own, so the result matches the input in length and
        /// order.
        /// </summary>
        public static List<T> DeserializeList<T>(List<string> files)
        {
            List<T> deserializedObjs = new List<T>();
            for (int i = 0; i < files.Count; ++i)
            {
                deserializedObjs.Add(Deserialize<T>(files[i]));
            }
            return deserializedObjs;
        }

        public static List<T> DeserializeList<T>(List<byte[]> bytes)
        {
            List<T> deserializedObjs = new List<T>();
            for (int i = 0; i < bytes.Count; ++i)
            {
                deserializedObjs.Add(Deserialize<T>(bytes[i]));
            }
            return deserializedObjs;
        }


        /// <summary>
        /// customPath defaults to the empty string and is passed unchanged to the file wrapper,
        /// which decides where such a name ends up.
        /// </summary>
        public static void WriteToDisk(string file, string fileName, string customPath = "")
        {
            FileInterface.WriteToDisk(file, fileName, customPath);
        }
        public static void WriteToDisk(byte[] file, string fileName, string customPath = "")
        {
            FileInterface.WriteToDisk(file, fileName, customPath);
        }

        /// <summary>
        /// The class constraint limits T to reference types, such as byte[] or string.
        /// </summary>
        public static T ReadFromDisk<T>(string fileName, string customPath = "") where T : class
        {
            return FileInterface.ReadFromDisk<T>(fileName, customPath);
        }

        public static string GetSaveLocationPrefix()
        {
            return FileInterface.GetSaveLocationPrefix();
        }

        public static bool FileExists(string fileName, string customPath = "")
        {
            return FileInterface.CheckFileExists(fileName, customPath);
        }
        public static void DeleteFile(string fileName, string customPath = "")
        {
            FileInterface.DeleteFile(fileName, customPath);
        }

    }
}
