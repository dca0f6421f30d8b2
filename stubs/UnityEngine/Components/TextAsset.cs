// Stand-in for UnityEngine.TextAsset (Unity engine): the contents of a text or binary asset file.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] contents;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            contents = Encoding.UTF8.GetBytes(text ?? "");
        }

        /// <summary>For the stand-in's asset loading: an asset read from a file as it is.</summary>
        internal TextAsset(byte[] bytes)
        {
            contents = bytes ?? new byte[0];
        }

        /// <summary>The contents as UTF-8 text, without a byte order mark.</summary>
        public string text
        {
            get
            {
                int skip = contents.Length >= 3 && contents[0] == 0xEF && contents[1] == 0xBB && contents[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(contents, skip, contents.Length - skip);
            }
        }

        public byte[] bytes
        {
            get { return (byte[])contents.Clone(); }
        }
    }
}
