using System;

namespace MusicPlayerComponent.Grabber
{
    public delegate void ExtractTrackEventHandler(ExtractTrackEventArgs e);

    /// <summary>
    /// The progress of an extraction: bytes written of the current track, and its place among the
    /// tracks of the call.
    /// </summary>
    public class ExtractTrackEventArgs : EventArgs
    {
        public long CurrentPosition { get; set; }
        public long EndPosition { get; set; }
        public int TrackNumber { get; set; }
        public int TotalTracks { get; set; }
        public string TrackName { get; set; }
        public string OutputTrack { get; set; }
    }
}
