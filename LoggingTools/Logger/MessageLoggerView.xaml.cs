namespace LoggingTools.Logger
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using CryptoX509Library;
    using FrameworkBases.Interfaces;
    using LoggingTools.Register;

    /// <summary>
    /// Interaction logic for MessageLoggerView.xaml
    /// </summary>
    public partial class MessageLoggerView : UserControl
    {
        #region constants

        /// <summary>
        /// The register view message
        /// </summary>
        private const String RegisterViewMessage = "Enter your email, please";

        #endregion

        #region attributes

        /// <summary>
        /// Gets or sets a value indicating whether this instance is register.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is register; otherwise, <c>false</c>.
        /// </value>
        public bool IsRegister { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageLoggerView"/> class.
        /// </summary>
        public MessageLoggerView()
        {
            this.InitializeComponent();

            this.ButtonClose.Click += ButtonClose_Click;

            // Topmost is set only when the control sits directly in a Window; with no parent or
            // any other parent, nothing changes.
            if (this.Parent == null)
            {
                return;
            }

            if (!(this.Parent is Window))
            {
                return;
            }

            (this.Parent as Window).Topmost = true;
        }

        /// <summary>
        /// Gets or sets the log on.
        /// </summary>
        /// <value>
        /// The log on.
        /// </value>
        public ILogOn LogOn { get; set; }

        /// <summary>
        /// Sets the log on.
        /// </summary>
        /// <param name="logOn">The log on.</param>
        public void SetLogOn(ILogOn logOn)
        {
            this.LogOn = logOn;
        }

        /// <summary>
        /// Gets or sets the main window.
        /// </summary>
        /// <value>
        /// The main window.
        /// </value>
        public BusinessLogic.IMainWindow MainWindow { get; set; }

        /// <summary>
        /// Sets the initialized data.
        /// </summary>
        /// <param name="view">The view.</param>
        public void SetInitializedData(BusinessLogic.IMainWindow view)
        {
            this.MainWindow = view;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles the Click event of the ButtonClose control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // With no parent the click does nothing, so the register dialog is not shown either.
            if (this.Parent == null)
            {
                return;
            }

            // A parent that is not a Window stays open, but the register dialog below still opens.
            if (this.Parent is Window)
            {
                (this.Parent as Window).Close();
            }

            if (IsRegister)
            {
                // ShowDialog blocks, so IsRegister is cleared only after the register dialog has
                // closed.
                DisplayRegister(RegisterViewMessage, this.LogOn, this.MainWindow);
                IsRegister = false;
            }
        }

        /// <summary>
        /// Displays the register.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="logOn">The log on.</param>
        /// <param name="mainWindow">The main window.</param>
        public static void DisplayRegister(
            String message, 
            ILogOn logOn = null, 
            BusinessLogic.IMainWindow mainWindow = null)
        {
            Window messageDialogView = new Window();
            
            // The icon path is built from the current working directory, which can differ from the
            // application folder.
            System.Uri resourceLocater = new System.Uri(System.IO.Directory.GetCurrentDirectory() + "/images/dramebexLogo.ico", System.UriKind.RelativeOrAbsolute);
            messageDialogView.Icon = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);

            messageDialogView.WindowStyle = WindowStyle.None;
            RegisterControl registerControl = new RegisterControl();
            // Null arguments are skipped, leaving the control's own values untouched.
            if (logOn != null)
            {
                registerControl.SetLogOnView(logOn);
            }

            if (mainWindow != null)
            {
                registerControl.SetInitializedData(mainWindow);
            }

            registerControl.InitDisplay(message);

            // The size is copied after InitDisplay, so any size set there is used.
            messageDialogView.Height = registerControl.Height;
            messageDialogView.Width = registerControl.Width;

            messageDialogView.Content = registerControl;
           
            messageDialogView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            
            // WPF allows AllowsTransparency only with WindowStyle.None and only before the window
            // is shown, so it must follow the style setting above.
            messageDialogView.AllowsTransparency = true;
            messageDialogView.Opacity = 1;

            // Blocks until the dialog is closed.
            messageDialogView.ShowDialog();
        }

        #endregion
    }
}
