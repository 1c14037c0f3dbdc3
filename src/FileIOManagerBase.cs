/*
 * Declares the file operations a FileIOManagerBase singleton must supply: raw and callback-driven
 * binary reads and writes, existence checks, and creating or deleting files and directories.
 * Callers reach the concrete implementation through the shared singleton.
 */
using System;
using System.IO;
using UnityEngine;

namespace MyDrama
{
    public abstract class FileIOManagerBase : SingletonMonoBehaviour<FileIOManagerBase>
    {
        #region Abstract Fucntions

        public abstract bool Write(string path, byte[] bytes);
        public abstract bool ReadBinary(string path, Action<BinaryReader> callbackRead);
        public abstract bool WriteBinary(string path, Action<BinaryWriter> callbackWrite);
        public abstract void CreateDirectory(string path);
        public abstract void DeleteDirectory(string path);
        public abstract bool Exists(string path);
        public abstract void Delete(string path);

        #endregion
    }
}
