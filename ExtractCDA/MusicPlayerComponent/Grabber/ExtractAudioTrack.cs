using System;
using System.IO;
using System.Text;

namespace MusicPlayerComponent.Grabber
{
    /// <summary>
    /// Copies the raw audio sectors of CD tracks into WAV files (44100 Hz, 16-bit, stereo).
    /// </summary>
    public class ExtractAudioTrack
    {
        /// <summary>
        /// Sectors read at once, which keeps one raw read under 64 KB.
        /// </summary>
        private const int SectorsPerRead = 26;

        /// <summary>
        /// Raised after each chunk written.
        /// </summary>
        public event ExtractTrackEventHandler Progression;

        /// <summary>
        /// Extracts one track into outputFile.
        /// </summary>
        /// <param name="drive">The drive, for example "D:".</param>
        public void ExtractOneTrack(TrackInfo track, string drive, string outputFile)
        {
            this.Extract(track, drive, outputFile, 1, 1);
        }

        /// <summary>
        /// Extracts each track into outputDir, as its name plus ".wav".
        /// </summary>
        /// <param name="drive">The drive, for example "D:".</param>
        public void ExtractTracks(TrackInfo[] tracks, string drive, string outputDir)
        {
            for (int i = 0; i < tracks.Length; i++)
            {
                this.Extract(tracks[i], drive, Path.Combine(outputDir, tracks[i].Name + ".wav"), i + 1, tracks.Length);
            }
        }

        private void Extract(TrackInfo track, string drive, string outputFile, int trackNumber, int totalTracks)
        {
            byte[] buffer = new byte[SectorsPerRead * CDDrive.SectorSize];
            using (CDDrive cd = new CDDrive(drive))
            using (BinaryWriter wav = new BinaryWriter(File.Create(outputFile)))
            {
                WriteWavHeader(wav, track.TrackSize);
                uint done = 0;
                while (done < track.SectorCount)
                {
                    int count = (int)Math.Min(SectorsPerRead, track.SectorCount - done);
                    cd.ReadSectors(track.FirstSector + done, count, buffer);
                    wav.Write(buffer, 0, count * CDDrive.SectorSize);
                    done += (uint)count;
                    this.Progression?.Invoke(new ExtractTrackEventArgs()
                    {
                        CurrentPosition = done * (long)CDDrive.SectorSize,
                        EndPosition = track.TrackSize,
                        TrackNumber = trackNumber,
                        TotalTracks = totalTracks,
                        TrackName = track.Name,
                        OutputTrack = outputFile
                    });
                }
            }
        }

        /// <summary>
        /// The 44-byte PCM header; CD audio is 44100 Hz, 16-bit, stereo.
        /// </summary>
        private static void WriteWavHeader(BinaryWriter wav, long dataSize)
        {
            wav.Write(Encoding.ASCII.GetBytes("RIFF"));
            wav.Write((uint)(36 + dataSize));
            wav.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            wav.Write(16);
            wav.Write((short)1);
            wav.Write((short)2);
            wav.Write(44100);
            wav.Write(44100 * 4);
            wav.Write((short)4);
            wav.Write((short)16);
            wav.Write(Encoding.ASCII.GetBytes("data"));
            wav.Write((uint)dataSize);
        }
    }
}
