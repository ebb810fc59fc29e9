// Stand-in for Unity's API: UnityEngine.TextAsset, the text and bytes of a file.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] content;

        private TextAsset(byte[] content)
        {
            this.content = content;
        }

        internal static TextAsset FromFile(string path)
        {
            return new TextAsset(File.ReadAllBytes(path)) { name = Path.GetFileNameWithoutExtension(path) };
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(content); }
        }

        public byte[] bytes
        {
            get { return (byte[])content.Clone(); }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
