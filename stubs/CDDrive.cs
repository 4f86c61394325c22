// Stand-in for the CD drive, a device that this machine lacks; ExtractCDA.csproj compiles it in
// place of MusicPlayerComponent/Grabber/CDDrive.cs outside Windows. The drive is a folder that
// holds the .cda files and disc.bin, the disc's raw audio sectors from sector 0.
using System;
using System.IO;

namespace MusicPlayerComponent.Grabber
{
    /// <summary>
    /// A CD drive as a folder: reads come from its disc.bin, and eject prints a line.
    /// </summary>
    internal class CDDrive : IDisposable
    {
        /// <summary>
        /// The bytes of one raw audio sector.
        /// </summary>
        public const int SectorSize = 2352;

        private readonly string drive;

        public CDDrive(string drive)
        {
            this.drive = drive;
        }

        /// <summary>
        /// Reads count raw sectors from firstSector into the buffer.
        /// </summary>
        public void ReadSectors(uint firstSector, int count, byte[] buffer)
        {
            using (FileStream disc = File.OpenRead(Path.Combine(this.drive, "disc.bin")))
            {
                disc.Position = firstSector * (long)SectorSize;
                if (disc.Read(buffer, 0, count * SectorSize) < count * SectorSize) throw new EndOfStreamException();
            }
        }

        public void Eject()
        {
            Console.WriteLine("The tray of drive {0} opened.", this.drive);
        }

        public void Dispose()
        {
        }
    }
}
