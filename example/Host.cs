namespace Example
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    using BusinessLogic;
    using ExtractCDA;
    using FrameworkBases.Interfaces;
    using LoggingTools.Logger;

    /// <summary>
    /// Does the host program's part: opens the registration, and once access is granted, the CD
    /// panel in a window.
    /// </summary>
    public class Host : ILogOn, IMainWindow, IMainViewModel
    {
        #region attributes

        /// <summary>
        /// The window that OpenDesktop shows, or null while access isn't granted.
        /// </summary>
        private Window desktop;

        /// <summary>
        /// Gets or sets the colour that the panel picks at random.
        /// </summary>
        public Color RandomColor { get; set; }

        #endregion

        #region Methods

        public bool GetIsRandomColor()
        {
            return true;
        }

        public void Init()
        {
        }

        public void OpenDesktop(String screenIncrement, IMainWindow mainWindow)
        {
            this.desktop = new Window();
            this.desktop.Content = new ExtractTrackCD(this);
            this.desktop.Closed += (sender, e) => Application.Current.Shutdown();
            this.desktop.Show();
        }

        [STAThread]
        public static void Main()
        {
            Application application = new Application();
            application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            Host host = new Host();

            MessageLogger.Display(
                "Welcome to the CD ripping panel !",
                "Close this message, then register your Product Key or start the trial.",
                true,
                700,
                350,
                true,
                host,
                host);

            if (host.desktop != null)
            {
                application.Run();
            }
        }

        #endregion
    }
}
