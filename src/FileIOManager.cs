/*
 * Wraps file-system access for app data behind the FileIOManagerBase singleton and reports most
 * failures as a false return instead of throwing. Binary saves run a caller's BinaryWriter
 * callback into a MemoryStream and write the bytes in one go. Binary loads read the whole file
 * into memory and pass a BinaryReader over it to the caller's callback. The IBinaryIOItem
 * overloads send an item's Path and its Read or Write method through the same path-based methods.
 */
using System;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;

namespace MyDrama
{
    public class FileIOManager : FileIOManagerBase
    {
        #region Depend Variables

        /// <summary>
        /// This is the largest slice handed to a single FileStream.Write call in Write: 0x40000 is
        /// 262144 bytes.
        /// </summary>
        private const int maxWorkBufferSize = 0x40000;

        #endregion

        #region Static Functions

        /// <summary>
        /// Packs four characters into one int with id0 in the lowest byte, so 'A','B','C','D' (0x41
        /// to 0x44) gives 0x44434241.
        /// </summary>
        public static int ToMagicID(char id0, char id1, char id2, char id3)
        {
            return (id3 << 24) + (id2 << 16) + (id1 << 8) + id0;
        }

        /// <summary>
        /// Both paths add an "app" subfolder under Unity's persistent and cache folders.
        /// </summary>
        public static string PersistentDataPath => FileUtil.CombinePath(Application.persistentDataPath, "app");
        public static string TemporaryCachePath => FileUtil.CombinePath(Application.temporaryCachePath, "app");

        #endregion

        #region API Functions

        public override bool Write(string path, byte[] bytes)
        {
            try
            {
                FileUtil.CreateDirectoryIfNotExist(path);
                // FileMode.Create truncates an existing file. The loop writes in chunks, so 600000
                // bytes go out as 262144, 262144 and 75712. An empty array still passes once
                // through the do-while with a zero-length write.
                using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    int index = 0;
                    do
                    {
                        int bufferSize = Math.Min(maxWorkBufferSize, bytes.Length - index);
                        file.Write(bytes, index, bufferSize);
                        index += bufferSize;
                    }
                    while (index < bytes.Length);
                }
                return true;
            }
            catch (Exception exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Exceptions thrown by the callback are caught too, so false can mean bad data as well as
        /// a read error.
        /// </summary>
        public bool ReadBinary(byte[] bytes, Action<BinaryReader> callbackRead)
        {
            try
            {
                using (var memory = new MemoryStream(bytes))
                    using (var binary = new BinaryReader(memory))
                        callbackRead(binary);

                return true;
            }
            catch (Exception exception)
            {
                return false;
            }
        }
        public bool ReadBinary(IBinaryIOItem item) => ReadBinary(item.Path, item.Read);
        public override bool ReadBinary(string path, Action<BinaryReader> callbackRead)
        {
            try
            {
                // A missing file returns false without invoking the callback.
                if (!Exists(path))
                    return false;

                var bytes = FileReadAllBytes(path);
                return ReadBinary(bytes, callbackRead);
            }
            catch (Exception exception)
            {
                return false;
            }
        }

        public bool WriteBinary(IBinaryIOItem item) => WriteBinary(item.Path, item.Write);
        public override bool WriteBinary(string path, Action<BinaryWriter> callbackWrite)
        {
            try
            {
                // パスを生成
                FileUtil.CreateDirectoryIfNotExist(path);

                // Binaryをバイト配列に変換
                using (var memory = new MemoryStream())
                {
                    // The writer is disposed before ToArray so everything it buffered reaches the
                    // stream, and ToArray still works after the MemoryStream is closed.
                    using (var binary = new BinaryWriter(memory))
                        callbackWrite(binary);

                    FileWriteAllBytes(path, memory.ToArray());
                }
                return true;
            }
            catch (Exception exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Returns the 32-character lowercase hex digest. Unlike the other methods, it lets
        /// exceptions such as a missing file propagate.
        /// </summary>
        public static string CalculateMD5(string filename)
        {
            using (var algorithm = MD5.Create())
            using (var stream = File.OpenRead(filename))
                return BitConverter.ToString(algorithm.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
        }

        #endregion

        #region API Functions

        public override void CreateDirectory(string path)
        {
            var directoryPath = Path.GetDirectoryName(path);
            if (!Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);
        }

        public override void DeleteDirectory(string path)
        {
            var directoryPath = Path.GetDirectoryName(path);
            // The argument is a file path, and as in CreateDirectory only its parent folder is
            // used; that folder is removed with everything inside it.
            if (Directory.Exists(directoryPath))
                Directory.Delete(directoryPath, recursive: true);
        }

        public override bool Exists(string path) => File.Exists(path);

        public byte[] FileReadAllBytes(string path) => File.ReadAllBytes(path);

        public void FileWriteAllBytes(string path, byte[] bytes) => File.WriteAllBytes(path, bytes);

        public override void Delete(string path) => File.Delete(path);

        #endregion
    }
}
