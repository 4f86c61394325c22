/*
 * Wraps a Win32 device handle to a CD drive. The constructor opens the drive for reading with
 * CreateFile. ReadSectors sends IOCTL_CDROM_RAW_READ to fetch raw CDDA sectors, and Eject sends
 * the storage eject request on the same handle. Any failing call throws a Win32Exception that
 * carries the last Win32 error. The handle stays open until Dispose, so every read has to happen
 * before that.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace MusicPlayerComponent.Grabber
{
    /// <summary>
    /// Opens a CD drive, for example "D:", as the device \\.\D: to read its raw audio sectors or
    /// open its tray.
    /// </summary>
    internal class CDDrive : IDisposable
    {
        /// <summary>
        /// The bytes of one raw audio sector.
        /// </summary>
        public const int SectorSize = 2352;

        private const uint GenericRead = 0x80000000;
        private const uint FileShareReadWrite = 3;
        private const uint OpenExisting = 3;
        private const uint IoctlCdromRawRead = 0x2403E;
        private const uint IoctlStorageEjectMedia = 0x2D4808;
        private const int TrackModeCdda = 2;

        private readonly SafeFileHandle handle;

        public CDDrive(string drive)
        {
            // The drive name must have no trailing backslash, because it is appended to the device
            // prefix. Sharing reads and writes leaves the drive usable by other programs while
            // this handle is held.
            this.handle = CreateFile(@"\\.\" + drive, GenericRead, FileShareReadWrite, IntPtr.Zero, OpenExisting, 0, IntPtr.Zero);
            if (this.handle.IsInvalid) throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// Reads count raw sectors from firstSector into the buffer.
        /// </summary>
        public void ReadSectors(uint firstSector, int count, byte[] buffer)
        {
            // DiskOffset is a byte offset counted in 2048-byte data sectors, while each raw sector
            // returned fills 2352 bytes. For example, sector 30 gives an offset of 61440, and a
            // read of 26 sectors fills 61152 bytes.
            RawReadInfo info = new RawReadInfo()
            {
                DiskOffset = firstSector * 2048L,
                SectorCount = (uint)count,
                TrackMode = TrackModeCdda
            };
            // The output size passed is count times SectorSize, so the caller's buffer must hold
            // at least that many bytes.
            if (!DeviceIoControl(this.handle, IoctlCdromRawRead, ref info, (uint)Marshal.SizeOf(info),
                buffer, (uint)(count * SectorSize), out uint returned, IntPtr.Zero))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        public void Eject()
        {
            if (!DeviceIoControl(this.handle, IoctlStorageEjectMedia, IntPtr.Zero, 0,
                IntPtr.Zero, 0, out uint returned, IntPtr.Zero))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        public void Dispose()
        {
            this.handle.Dispose();
        }

        /// <summary>
        /// Sequential layout keeps the native field order: an 8-byte offset, then the count and the
        /// mode, 16 bytes in all as Marshal.SizeOf reports.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RawReadInfo
        {
            public long DiskOffset;
            public uint SectorCount;
            public int TrackMode;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode,
            IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(SafeFileHandle device, uint ioControlCode, ref RawReadInfo inBuffer,
            uint inBufferSize, byte[] outBuffer, uint outBufferSize, out uint bytesReturned, IntPtr overlapped);

        /// <summary>
        /// This overload passes null pointers for both buffers, because the eject request carries
        /// no data.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(SafeFileHandle device, uint ioControlCode, IntPtr inBuffer,
            uint inBufferSize, IntPtr outBuffer, uint outBufferSize, out uint bytesReturned, IntPtr overlapped);
    }
}
