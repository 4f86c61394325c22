namespace BusinessLogic
{
    /// <summary>
    /// The host program's main window, handed in to the dialogs.
    /// </summary>
    public interface IMainWindow
    {
        /// <summary>
        /// Initializes the main window before the desktop opens.
        /// </summary>
        void Init();
    }
}
