using System.IO;

namespace MyDrama
{
    public static class FileUtil
    {
        #region Static Functions

        public static string CombinePath(string path1, string path2) => Path.Combine(path1, path2);

        /// <summary>
        /// Takes a file's path and creates the folder that holds it where it is missing.
        /// </summary>
        public static void CreateDirectoryIfNotExist(string path)
        {
            var directoryPath = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directoryPath) && !Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);
        }

        #endregion
    }
}
