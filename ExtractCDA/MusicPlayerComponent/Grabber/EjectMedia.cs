namespace MusicPlayerComponent.Grabber
{
    /// <summary>
    /// Opens a CD drive's tray.
    /// </summary>
    public class EjectMedia
    {
        /// <param name="drive">The drive's root, for example "D:\".</param>
        public void EjectMediaDrive(string drive)
        {
            using (CDDrive cd = new CDDrive(drive.TrimEnd('\\')))
            {
                cd.Eject();
            }
        }
    }
}
