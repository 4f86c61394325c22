using System;
using System.IO;
using System.Linq;

namespace MusicPlayerComponent.Grabber
{
    /// <summary>
    /// Reads the 44-byte .cda files that stand for the tracks in the root of an audio CD.
    /// </summary>
    public class CDAInfo
    {
        /// <summary>
        /// The drive's tracks in track order, or null when it holds none or isn't ready.
        /// </summary>
        /// <param name="drive">The drive's root, for example "D:\".</param>
        public TrackInfo[] GetTracksInfo(string drive)
        {
            string[] files;
            try
            {
                files = Directory.GetFiles(drive, "*.cda");
            }
            catch (IOException)
            {
                return null;
            }
            if (files.Length == 0) return null;
            return files.Select(ReadTrack).OrderBy(ti => ti.TrackNumber).ToArray();
        }

        /// <summary>
        /// The track number is at offset 22, the first sector at 28, the sector count at 32, and
        /// the start and length as frame, second, minute bytes at 36 and 40.
        /// </summary>
        private static TrackInfo ReadTrack(string file)
        {
            byte[] cda = File.ReadAllBytes(file);
            uint sectorCount = BitConverter.ToUInt32(cda, 32);
            return new TrackInfo()
            {
                TrackNumber = BitConverter.ToUInt16(cda, 22),
                Name = Path.GetFileNameWithoutExtension(file),
                FirstSector = BitConverter.ToUInt32(cda, 28),
                SectorCount = sectorCount,
                RedBookStartTrack = new RedBookTime() { Minutes = cda[38], Seconds = cda[37] },
                RedBookTrackLength = new RedBookTime() { Minutes = cda[42], Seconds = cda[41] },
                TrackSize = sectorCount * (long)CDDrive.SectorSize
            };
        }
    }
}
