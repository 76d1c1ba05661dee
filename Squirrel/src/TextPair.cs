namespace Squirrel
{
    /// <summary>
    /// A shown text with the file path it stands for. Two pairs are equal when both text and path
    /// are equal, so Items.IndexOf finds a pair built anew from a file's values.
    /// </summary>
    public struct TextPair
    {
        public string Name;
        public string Path;

        public TextPair(string text, string path)
        {
            Name = text;
            Path = path;
        }

        public static TextPair Empty
        {
            get { return new TextPair("", ""); }
        }

        public override bool Equals(object obj)
        {
            return obj is TextPair && ((TextPair)obj).Name == Name && ((TextPair)obj).Path == Path;
        }

        public override int GetHashCode()
        {
            return (Name + "|" + Path).GetHashCode();
        }

        /// <summary>
        /// The combo boxes show and search items by this text.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
