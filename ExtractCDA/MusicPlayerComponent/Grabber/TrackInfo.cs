namespace MusicPlayerComponent.Grabber
{
    /// <summary>
    /// A Red Book time as the .cda file gives it, so Minutes may pass 59.
    /// </summary>
    public class RedBookTime
    {
        public int Minutes { get; set; }
        public int Seconds { get; set; }
    }

    /// <summary>
    /// One audio track of the CD, read from its .cda file.
    /// </summary>
    public class TrackInfo
    {
        public int TrackNumber { get; set; }

        /// <summary>
        /// The .cda file's name without extension, for example "Track01".
        /// </summary>
        public string Name { get; set; }
        public RedBookTime RedBookStartTrack { get; set; }
        public RedBookTime RedBookTrackLength { get; set; }

        /// <summary>
        /// The size of the track's audio in bytes.
        /// </summary>
        public long TrackSize { get; set; }
        public uint FirstSector { get; set; }
        public uint SectorCount { get; set; }
    }
}
