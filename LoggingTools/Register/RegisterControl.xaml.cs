/*
 * Runs the registration screen, which offers three paths: entering a serial number, starting a
 * time-limited demonstration, or opening an online page. Register, check and online actions first
 * require a non-null first network interface address. A serial accepted by Program.Verify sets
 * Program's authorization flag, closes the host window and stores an encrypted form of the serial
 * through KeyManagements. The demo path records an encrypted first-use time and allows 20 days
 * from it, unless the system event log has entries dated after today. It opens the desktop only
 * when a LogOn was supplied.
 */
namespace LoggingTools.Register
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net.NetworkInformation;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    
    using CryptoX509Library;
    using LoggingTools.Logger;
    using LoggingTools.ServiceReference1;
    using FrameworkBases.Interfaces;
    using FrameworkTools;
    using LicensingService;
    using System.Windows.Threading;

    public partial class RegisterControl : UserControl
    {
        /// <summary>
        /// ILogOn
        /// </summary>
        public ILogOn LogOn { get; set; }

        /// <summary>
        /// Sets the log on view.
        /// </summary>
        /// <param name="logOn">The log on.</param>
        public void SetLogOnView(ILogOn logOn)
        {
            this.LogOn = logOn;
        }

        /// <summary>
        /// BusinessLogic.IMainWindow
        /// </summary>
        public BusinessLogic.IMainWindow MainWindow { get; set; }

        /// <summary>
        /// Sets the initialized data.
        /// </summary>
        /// <param name="view">The view.</param>
        public void SetInitializedData(BusinessLogic.IMainWindow view)
        {
            this.MainWindow = view;
        }

        /// <summary>
        /// This is the same path as KeyManagements.DramebexDesktopFolder, computed separately.
        /// </summary>
        public static String DramebexDesktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ElveVel Preferences";
        /// <summary>
        /// Passed to LogOn.OpenDesktop as the screen identifier when the demo starts.
        /// </summary>
        private const String FirstScreenIncrement = "1";

        /// <summary>
        /// Set on the first mouse entry over the message text and never reset.
        /// </summary>
        private bool firstDown;

       
        public RegisterControl()
        {
            InitializeComponent();
            // A stored key that Program.Verify accepts marks the product as registered, so the
            // notice is shown and the register button is disabled. When nothing is stored,
            // ReadPublicKey yields null and that is what Verify receives.
            if (Program.Verify(KeyManagements.ReadPublicKey()))
            {
                this.MsgRegister.Visibility = Visibility.Visible;
                this.ButtonRegister.IsEnabled = false;
            }
            else
            {
                this.MsgRegister.Visibility = Visibility.Collapsed;
                this.ButtonRegister.IsEnabled = true;
            }
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as Window).Close();
        }

        /// <summary>
        /// Inits the display.
        /// </summary>
        public void InitDisplay(String message)
        {
            this.RegisterText.Text = message;
        }

        /// <summary>
        /// Counts a non-null first network interface address as internet access; no server is
        /// contacted. Each failing case shows a top-most modal message before returning false.
        /// </summary>
        public static bool VerifyConnectionInternetAccess()
        {
            var macAdresses = CertAndMacAdress.StoreNetworkInterfaceAddresses();
            // A null collection and an empty one both mean no connection, and both are checked
            // before element 0 is read.
            if (macAdresses == null || !macAdresses.Any())
            {
                MessageLogger.Display(
                    "Internet connection problem",
                    "You are not connected to Internet !",
                    true);

                return false;
            }

            var macAdress = macAdresses[0];
            if (macAdress == null)
            {
                MessageLogger.Display(
                    "Internet connection problem",
                    "You are not connected to Internet !",
                    true);

                return false;
            }

            return true;
        }

        private void ButtonRegister_Click(object sender, RoutedEventArgs e)
        {
            if (!VerifyConnectionInternetAccess())
            {
                return;
            }


            string serialNumber = this.SerialNumber.Text;

            try
            {
                // Copy failures are printed, and registration continues anyway.
                CopyWallPapers();
                CopyMedia();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.StackTrace);
            }

            try
            {
                // The Verify result is assigned to Program.IsAuthorizedToConnectedInTheApplication
                // and also decides the branch, so a rejected serial leaves the flag false.
                if (Program.IsAuthorizedToConnectedInTheApplication = Program.Verify(serialNumber))
                {
                    if (this.Parent is Window)
                    {
                        (this.Parent as Window).Close();
                    }

                    // The registry receives the encrypted value returned by EncryptHelper, not the
                    // raw serial.
                    KeyManagements.WritePublicKey(EncryptHelper.PasswordEncryptMD5(serialNumber));
                }
            }
            catch(Exception)
            {
                // Any exception from verification or storage shows the welcome message in register
                // mode, so closing that message opens a new registration window through
                // MessageLoggerView.DisplayRegister. This host window closes only after that modal
                // message is dismissed.
                LoggingTools.Logger.MessageLogger.Display(
                    "Welcome to ElveVel register screen !",
                    "In the next step, enter your Product Key",
                    true,
                    700,
                    350,
                    true,
                    this.LogOn,
                    this.MainWindow);

                (this.Parent as Window).Close();
            }
        }

        /// <summary>
        /// For each file in the Music folder under the working directory, copies it into the user's
        /// Music folder, skipping any name already present. A missing source folder makes GetFiles
        /// throw.
        /// </summary>
        private static void CopyMedia()
        {
            string musicFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            String[] files = System.IO.Directory.GetFiles(System.IO.Directory.GetCurrentDirectory() + @"\Music");
            foreach (var file in files)
            {
                System.IO.FileInfo info = new System.IO.FileInfo(file);
                String destination = musicFolder + @"\" + info.Name;

                if (System.IO.File.Exists(destination))
                {
                    continue;
                }

                System.IO.File.Copy(info.FullName, destination);
            }
        }

        /// <summary>
        /// Same scheme as CopyMedia, but from the Wallpapers folder into the user's Pictures
        /// folder.
        /// </summary>
        private static void CopyWallPapers()
        {
            string pictureFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            String[] files = System.IO.Directory.GetFiles(System.IO.Directory.GetCurrentDirectory() + @"\Wallpapers");
            foreach (var file in files)
            {
                System.IO.FileInfo info = new System.IO.FileInfo(file);
                String destination = pictureFolder + @"\" + info.Name;

                if (System.IO.File.Exists(destination))
                {
                    continue;
                }
                
                // File.Copy without the overwrite flag. The Exists check above means existing user
                // files are left untouched.
                System.IO.File.Copy(info.FullName, destination);
            }
        }

        /// <summary>
        /// Checks the register_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void CheckRegister_Click(object sender, RoutedEventArgs e)
        {
            // Applies the same connectivity check as the other buttons.
            if (!VerifyConnectionInternetAccess())
            {
                return;
            }

            var macAdresses = CertAndMacAdress.StoreNetworkInterfaceAddresses();
            string macAdress = macAdresses[0].ToString();

            string n = string.Empty;
            new CertAndMacAdress(ref n);
        }

        /// <summary>
        /// Handles the OnMouseEnter event of txtMessage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void TxtMessage_MouseEnter(object sender, MouseEventArgs e)
        {
            if (firstDown)
            {
                return;
            }

            firstDown = true;
        }

        private void ButtonGoOnline_Click(object sender, RoutedEventArgs e)
        {
            if (!VerifyConnectionInternetAccess())
            {
                return;
            }

           // The window is built on the application dispatcher at Normal priority, so this handler
           // returns before the online window exists.
           System.Windows.Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Normal,
                new Action(
                    () =>
                    {
                        System.Windows.Window messageDialogView = new System.Windows.Window();

                        System.Uri resourceLocater = new System.Uri(string.Format("{0}{1}", System.IO.Directory.GetCurrentDirectory(), "/images/dramebexLogo.ico"), System.UriKind.RelativeOrAbsolute);
                        messageDialogView.Icon = new System.Windows.Media.Imaging.BitmapImage(resourceLocater);

                        messageDialogView.ResizeMode = ResizeMode.NoResize;

                        var online = new Online();
                        messageDialogView.Content = online;

                        // The window is 20 units larger than the Online control, which already
                        // sizes itself to the screen minus 10.
                        messageDialogView.Height = online.Height + 20;
                        messageDialogView.Width = online.Width + 20;

                        messageDialogView.AllowsTransparency = false;
                        messageDialogView.Topmost = true;
                        messageDialogView.WindowStyle = WindowStyle.None;
                        // The window has no title bar, so dragging with the left button is the
                        // only way to move it.
                        messageDialogView.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(popupPlayer_MouseLeftButtonDown);
                        messageDialogView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        // Show is not modal, so the registration window stays usable.
                        messageDialogView.Show();
                    }));
         }

        /// <summary>
        /// DragMove needs the left button held down, which holds because this handler is attached
        /// only to MouseLeftButtonDown.
        /// </summary>
        protected void popupPlayer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as Window).DragMove();
        }


        /// <summary>
        /// Detects the clock manipulation.
        /// </summary>
        public static bool DetectClockManipulation(DateTime thresholdTime)
        {
            // The threshold is the last second of the given day, so 15 March 10:00 becomes 15
            // March 23:59:59. Any system log entry written later than that counts as clock
            // manipulation.
            DateTime checkValue = new DateTime(thresholdTime.Year, thresholdTime.Month, thresholdTime.Day, 23, 59, 59);
            // The scan reads the Windows "System" event log from the start and stops at the first
            // entry past the threshold.
            EventLog systemLog = new EventLog("system");
            foreach (EventLogEntry systemEvent in systemLog.Entries)
            {
                if (systemEvent.TimeWritten > checkValue)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Handles the Click event of the ButtonGoDemo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonGoDemo_Click(object sender, RoutedEventArgs e)
        {
            // Null or empty means no trial start is recorded. The first demo click stores the
            // current time in encrypted form and rereads it, so it goes through the same decrypt
            // path as later clicks.
            String savedTime = KeyManagements.ReadPublicKeyTime();

            if (String.IsNullOrEmpty(savedTime))
            {
                KeyManagements.WritePublicKeyTime(Program.Encrypt(DateTime.Now.ToString(), false));
                savedTime = KeyManagements.ReadPublicKeyTime();
            }

            // Encrypt and Decrypt both receive false as the second argument, and the round trip
            // depends on the two matching.
            String saveTime = Program.Decrypt(savedTime, false);

            DateTime dteSavedTime;

            // If the saved time does not parse, the click does nothing: no message and no access.
            if (DateTime.TryParse(saveTime, out dteSavedTime))
            {
                // Both conditions must hold. A trial first used on 1 March 09:00 runs until 21
                // March 09:00.
                if (dteSavedTime .AddDays(20) > DateTime.Now && !DetectClockManipulation(DateTime.Now))
                {
                    Program.IsAuthorizedToConnectedInDemonstrationTheApplication = true;
                    // The demo path copies wallpapers only, and here exceptions are not caught.
                    CopyWallPapers();

                    if (!(this.Parent is Window))
                    {
                        return;
                    }

                    (this.Parent as Window).Close();

                    // The desktop opens only when a LogOn was supplied. MainWindow.Init runs first
                    // so OpenDesktop receives an initialized main window.
                    if (this.LogOn != null)
                    {
                        this.MainWindow.Init();

                        this.LogOn.OpenDesktop(FirstScreenIncrement, this.MainWindow);    
                    }
                }
                else
                {
                    // Shown both when the 20 days have passed and when the event log indicates a
                    // changed clock.
                    MessageLogger.Display(
                       "Need to register your Software",
                       "Your Trial Version are expired",
                       true);
                }
            }
        }
    }
}
