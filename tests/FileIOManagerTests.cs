/*
 * Checks FileIOManager against real files in a fresh folder under the temporary cache path. It
 * covers multi-block and empty writes, binary item round trips and their failures, a failed write
 * keeping the old file, MD5 text, folder helpers and magic id packing. Each test gets its own
 * instance and folder, which Dispose removes. The Engine collection keeps these tests from running
 * in parallel with the invite tests that share static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace MyDrama
{
    [Collection("Engine")]
    public class FileIOManagerTests : IDisposable
    {
        #region Test Item

        /// <summary> A caller's save item. </summary>
        private class SaveItem : IBinaryIOItem
        {
            public string Path { get; set; }
            public string Name { get; set; }

            public void Read(BinaryReader reader) => Name = reader.ReadString();

            public void Write(BinaryWriter writer) => writer.Write(Name);
        }

        #endregion

        #region Setup

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own GUID folder and never
        /// sees another test's files.
        /// </summary>
        private readonly string folder = FileUtil.CombinePath(FileIOManager.TemporaryCachePath, Guid.NewGuid().ToString("N"));
        private readonly FileIOManager manager = new GameObject("Managers").AddComponent<FileIOManager>();

        private string PathOf(string name) => FileUtil.CombinePath(folder, name);

        /// <summary>
        /// Runs after each test. The folder exists only if the test wrote something, and the
        /// recursive delete also removes any subfolders.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, recursive: true);
        }

        #endregion

        #region Tests

        [Fact]
        public void WriteWritesEveryChunk()
        {
            // The array holds 0x40000 * 2 + 5 = 524293 bytes, two blocks of 0x40000 and a 5-byte
            // tail, so a dropped tail would fail the comparison. The (byte)(i * 7) cast wraps
            // modulo 256, so the bytes vary.
            var bytes = Enumerable.Range(0, 0x40000 * 2 + 5).Select(i => (byte)(i * 7)).ToArray();
            // The subfolder "new" doesn't exist yet, so Write returning true means it created the
            // folder.
            var path = FileUtil.CombinePath(PathOf("new"), "big.bin");

            Assert.True(FileIOManagerBase.Instance.Write(path, bytes));
            Assert.Equal(bytes, manager.FileReadAllBytes(path));

            // An empty array must succeed and leave an empty file, while null must return false
            // instead of throwing.
            Assert.True(manager.Write(PathOf("empty.bin"), new byte[0]));
            Assert.Empty(manager.FileReadAllBytes(PathOf("empty.bin")));
            Assert.False(manager.Write(PathOf("null.bin"), null));
        }

        [Fact]
        public void BinaryItemRoundTrips()
        {
            var path = PathOf("save.bin");
            Assert.True(manager.WriteBinary(new SaveItem { Path = path, Name = "hero" }));

            var item = new SaveItem { Path = path };
            Assert.True(manager.ReadBinary(item));
            Assert.Equal("hero", item.Name);

            var called = false;
            // A missing file must return false without ever calling the reader callback.
            Assert.False(manager.ReadBinary(PathOf("missing.bin"), reader => called = true));
            Assert.False(called);
            // Only a string was saved, so ReadInt32 hits the end of the stream. ReadBinary is
            // expected to catch that and return false.
            Assert.False(manager.ReadBinary(path, reader =>
            {
                item.Read(reader);
                reader.ReadInt32();
            }));
        }

        [Fact]
        public void FailedWriteBinaryLeavesTheFile()
        {
            var path = PathOf("kept.bin");
            manager.Write(path, new byte[] { 1, 2, 3 });

            // The callback writes 4 bytes and then throws. The expected result is false with the
            // file still holding 1, 2, 3, so partial output must not replace the existing file.
            Assert.False(manager.WriteBinary(path, writer =>
            {
                writer.Write(9);
                throw new IOException();
            }));
            Assert.Equal(new byte[] { 1, 2, 3 }, manager.FileReadAllBytes(path));
        }

        [Fact]
        public void CalculateMD5GivesLowercaseHex()
        {
            var path = PathOf("abc.txt");
            manager.Write(path, Encoding.ASCII.GetBytes("abc"));

            // This is the well-known MD5 digest of "abc", expected as 32 lowercase hex digits.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileIOManager.CalculateMD5(path));
        }

        [Fact]
        public void FolderAndFileHelpersActOnTheirPaths()
        {
            var path = FileUtil.CombinePath(PathOf("sub"), "file.bin");

            // CreateDirectory takes a file path and makes its parent folder, not a folder named
            // file.bin.
            manager.CreateDirectory(path);
            Assert.True(Directory.Exists(PathOf("sub")));
            Assert.False(manager.Exists(path));

            manager.FileWriteAllBytes(path, new byte[] { 1 });
            Assert.True(manager.Exists(path));
            manager.Delete(path);
            Assert.False(manager.Exists(path));

            // DeleteDirectory likewise takes the file path and removes its parent folder "sub".
            manager.DeleteDirectory(path);
            Assert.False(Directory.Exists(PathOf("sub")));
        }

        [Fact]
        public void ToMagicIDPacksLittleEndian()
        {
            // 'A' (0x41) lands in the low byte and 'D' (0x44) in the high byte.
            Assert.Equal(0x44434241, FileIOManager.ToMagicID('A', 'B', 'C', 'D'));
        }

        #endregion
    }
}
