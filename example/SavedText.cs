using System.IO;

namespace MyDrama
{
    /// <summary>
    /// The example's save item: one text at a path.
    /// </summary>
    public class SavedText : IBinaryIOItem
    {
        public string Path { get; set; }
        public string Text { get; set; }

        public void Read(BinaryReader reader) => Text = reader.ReadString();

        public void Write(BinaryWriter writer) => writer.Write(Text);
    }
}
