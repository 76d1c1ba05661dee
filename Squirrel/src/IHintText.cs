namespace Squirrel
{
    /// <summary>
    /// A control showing a hint while empty; InternalText is the real entry, empty while the hint
    /// shows.
    /// </summary>
    public interface IHintText
    {
        string InternalText { get; set; }
    }
}
