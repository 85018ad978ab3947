/*
 * Writes and reads objects of type T with BinaryFormatter. Save writes to any directory, Load
 * reads a .bytes asset bundled in a Resources folder, and PersistentLoad reads a file from disk.
 * Data saved under the persistent path is therefore read back with PersistentLoad, and data saved
 * under Assets/Resources with Load.
 */
using UnityEngine;


namespace Bravotec.Serialization
{
	public class SerializeWithBinary <T>
	{
		/// <summary>
		/// path and fileName are joined directly, so path must end with a separator; the extension
		/// is added here. File.Create replaces any existing file.
		/// </summary>
		public static void Save(string path , string fileName, T data)
		{
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            using (System.IO.FileStream file = System.IO.File.Create(path + fileName + Constants.Game.binaryFileType))
            {
                bf.Serialize(file, data);
            }
        }

        /// <summary>
        /// Str = Path
        /// Str1 = FileName
        /// out = Data
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool Load(string path, string fileName, ref T data)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            TextAsset binAsset = Resources.Load(path + fileName) as TextAsset;
            if (binAsset == null)
            {
                return false;
            }

            System.IO.MemoryStream mStream = new System.IO.MemoryStream(binAsset.bytes);

            data = (T)bf.Deserialize(mStream);
            return true;
        }

        /// <summary>
        /// Str = Path
        /// Str1 = FileName
        /// out = Data
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool PersistentLoad(string path, string fileName, ref T data)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            byte[] binAsset = System.IO.File.ReadAllBytes(path + fileName + Constants.Game.binaryFileType);

            System.IO.MemoryStream mStream = new System.IO.MemoryStream(binAsset);

            data = (T)bf.Deserialize(mStream);
            return true;
        }
    }
}
