using System.IO;

namespace MyDrama
{
    /// <summary>
    /// A save item that FileIOManager reads from and writes to its Path.
    /// </summary>
    public interface IBinaryIOItem
    {
        string Path { get; }
        void Read(BinaryReader reader);
        void Write(BinaryWriter writer);
    }
}
