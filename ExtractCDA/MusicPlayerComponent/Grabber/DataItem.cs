namespace MusicPlayerComponent.Grabber
{
    /// <summary>
    /// One row of the track grid, every column as text.
    /// </summary>
    public class DataItem
    {
        public string TrackNumber { get; set; }
        public string TrackName { get; set; }
        public string RedBookStartTrack { get; set; }
        public string RedBookTrackLength { get; set; }
        public string TrackSize { get; set; }
    }
}
