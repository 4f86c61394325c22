namespace MusicPlayerComponent.Grabber
{
    /// <summary>
    /// One row of the track grid, every column as text.
    /// </summary>
    public class DataItem
    {
        public string TrackNumber { get; set; }
        public string TrackInfo { get; set; }
        public string RedBookStartTrackMinute { get; set; }
        public string RedBookStartTrackSecond { get; set; }
        public string TrackSize { get; set; }
    }
}
