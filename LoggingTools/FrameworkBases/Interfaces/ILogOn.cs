namespace FrameworkBases.Interfaces
{
    using System;

    /// <summary>
    /// The host program's log on, handed in to the dialogs; it opens the desktop once access is
    /// granted.
    /// </summary>
    public interface ILogOn
    {
        /// <summary>
        /// Opens the desktop.
        /// </summary>
        /// <param name="screenIncrement">The screen increment.</param>
        /// <param name="mainWindow">The main window.</param>
        void OpenDesktop(String screenIncrement, BusinessLogic.IMainWindow mainWindow);
    }
}
