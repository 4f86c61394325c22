/*
 * Builds a drive folder in the temp directory that holds a 70-sector disc.bin and two .cda files.
 * The tests then check track listing, single-track extraction and folder extraction against that
 * folder. The constructor runs before each test and Dispose deletes the folder with everything the
 * test wrote, so every test starts from the same files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MusicPlayerComponent.Grabber;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The panel's jobs on a drive folder: two tracks of 30 and 40 sectors, the second starting
    /// at 65:03.
    /// </summary>
    public class ExtractCDATests : IDisposable
    {
        private readonly string drive = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Each byte is its index modulo 251. Because 251 does not divide 2352, neighbouring
        /// sectors start on different values, so a read from the wrong sector fails the byte
        /// comparison.
        /// </summary>
        private readonly byte[] disc = Enumerable.Range(0, 70 * 2352).Select(i => (byte)(i % 251)).ToArray();

        public ExtractCDATests()
        {
            Directory.CreateDirectory(this.drive);
            File.WriteAllBytes(Path.Combine(this.drive, "disc.bin"), this.disc);
            // Track02 is written first, so the test relies on CDAInfo's sort by track number and
            // not on the order the files are listed in. Track 1 covers sectors 0 to 29 and track 2
            // covers sectors 30 to 69, which fills disc.bin exactly.
            WriteCda("Track02.cda", 2, 30, 40, 65, 3, 0, 8);
            WriteCda("Track01.cda", 1, 0, 30, 0, 2, 0, 5);
        }

        public void Dispose()
        {
            Directory.Delete(this.drive, true);
        }

        /// <summary>
        /// Only the fields that CDAInfo reads matter. The RIFF header bytes are written but never
        /// read back.
        /// </summary>
        private void WriteCda(string name, ushort track, uint lba, uint sectors, byte startMinute, byte startSecond, byte lengthMinute, byte lengthSecond)
        {
            byte[] cda = new byte[44];
            Encoding.ASCII.GetBytes("RIFF").CopyTo(cda, 0);
            BitConverter.GetBytes(36).CopyTo(cda, 4);
            Encoding.ASCII.GetBytes("CDDAfmt ").CopyTo(cda, 8);
            BitConverter.GetBytes(track).CopyTo(cda, 22);
            BitConverter.GetBytes(lba).CopyTo(cda, 28);
            BitConverter.GetBytes(sectors).CopyTo(cda, 32);
            cda[37] = startSecond;
            cda[38] = startMinute;
            cda[41] = lengthSecond;
            cda[42] = lengthMinute;
            File.WriteAllBytes(Path.Combine(this.drive, name), cda);
        }

        [Fact]
        public void ListsTheTracksInOrder()
        {
            TrackInfo[] tracks = new CDAInfo().GetTracksInfo(this.drive);

            Assert.Equal(new[] { 1, 2 }, tracks.Select(t => t.TrackNumber));
            Assert.Equal(new[] { "Track01", "Track02" }, tracks.Select(t => t.Name));
            // A start minute of 65 comes back unchanged, with no carry into hours.
            Assert.Equal(65, tracks[1].RedBookStartTrack.Minutes);
            Assert.Equal(3, tracks[1].RedBookStartTrack.Seconds);
            Assert.Equal(0, tracks[1].RedBookTrackLength.Minutes);
            Assert.Equal(8, tracks[1].RedBookTrackLength.Seconds);
            Assert.Equal(40 * 2352, tracks[1].TrackSize);

            Directory.CreateDirectory(Path.Combine(this.drive, "empty"));
            // A folder with no .cda files gives null, not an empty array.
            Assert.Null(new CDAInfo().GetTracksInfo(Path.Combine(this.drive, "empty")));
        }

        [Fact]
        public void ExtractsOneTrackToWav()
        {
            TrackInfo track = new CDAInfo().GetTracksInfo(this.drive)[1];
            string output = Path.Combine(this.drive, "one.wav");
            ExtractAudioTrack extractor = new ExtractAudioTrack();
            ExtractTrackEventArgs last = null;
            extractor.Progression += e => last = e;

            // The 40 sectors are read in chunks of 26 and 14, so Progression fires twice and the
            // last event reports 94080 of 94080 bytes.
            extractor.ExtractOneTrack(track, this.drive, output);

            byte[] wav = File.ReadAllBytes(output);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(wav, 0, 4));
            Assert.Equal(36 + 40 * 2352, BitConverter.ToInt32(wav, 4));
            Assert.Equal("WAVEfmt ", Encoding.ASCII.GetString(wav, 8, 8));
            Assert.Equal(1, BitConverter.ToInt16(wav, 20));
            Assert.Equal(2, BitConverter.ToInt16(wav, 22));
            Assert.Equal(44100, BitConverter.ToInt32(wav, 24));
            Assert.Equal(16, BitConverter.ToInt16(wav, 34));
            Assert.Equal("data", Encoding.ASCII.GetString(wav, 36, 4));
            Assert.Equal(40 * 2352, BitConverter.ToInt32(wav, 40));
            // disc.bin ends exactly at sector 70, so everything after sector 30 is track 2's
            // audio.
            Assert.Equal(this.disc.Skip(30 * 2352), wav.Skip(44));
            Assert.Equal(last.EndPosition, last.CurrentPosition);
            Assert.Equal(40 * 2352, last.EndPosition);
            Assert.Equal(output, last.OutputTrack);
        }

        [Fact]
        public void ExtractsSeveralTracksIntoTheFolder()
        {
            TrackInfo[] tracks = new CDAInfo().GetTracksInfo(this.drive);
            ExtractAudioTrack extractor = new ExtractAudioTrack();
            List<ExtractTrackEventArgs> progress = new List<ExtractTrackEventArgs>();
            extractor.Progression += progress.Add;

            // The output folder is the drive folder itself, so the WAV files land beside the .cda
            // files and Dispose removes them.
            extractor.ExtractTracks(tracks, this.drive, this.drive);

            Assert.Equal(44 + 30 * 2352, new FileInfo(Path.Combine(this.drive, "Track01.wav")).Length);
            Assert.Equal(44 + 40 * 2352, new FileInfo(Path.Combine(this.drive, "Track02.wav")).Length);
            // The track numbers in the events come from each track's position in the array, not
            // from TrackInfo.TrackNumber. Each track raises two events: 26 plus 4 sectors, then 26
            // plus 14.
            Assert.Equal(new[] { 1, 2 }, progress.Select(e => e.TrackNumber).Distinct());
            Assert.All(progress, e => Assert.Equal(2, e.TotalTracks));
        }
    }
}
