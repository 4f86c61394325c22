/*
 * Hosts a web frame that shows a registration page whose query carries the machine's first network
 * interface address. The constructor builds the address, sizes the frame and the control against
 * the primary screen, and navigates only when an address was built. The close button closes the
 * hosting window.
 */
namespace LoggingTools.Register
{
    using CryptoX509Library;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class Online : UserControl
    {
        public String Path { get; set; }

        public Online()
        {
            // Only the first entry of the returned collection is used, and its string form becomes
            // the query value.
            var macAdress = CertAndMacAdress.StoreNetworkInterfaceAddresses()[0];
            if (macAdress != null)
            {
                string mac = macAdress.ToString();

                this.Path = "http://registration.example/Order/Default4facf75e8f094d0e93190ccb23eef4df.aspx?Identifier=YOUR_PRODUCT_IDENTIFIER&physicalAdress=" + mac;   
            }
            else
            {
                // Display opens a modal dialog, so construction waits here until it is dismissed,
                // and Path stays null.
                LoggingTools.Logger.MessageLogger.Display(
                    "Internet connection problem",
                    "You are not connected to Internet !",
                    true);
            }

            InitializeComponent();

            // The frame is 150 units smaller than the primary screen in each dimension, so
            // 1920x1080 gives 1770x930. The control itself is the screen size minus 10.
            this.frmContents.Width = System.Windows.SystemParameters.PrimaryScreenWidth - 150;
            this.frmContents.Height = System.Windows.SystemParameters.PrimaryScreenHeight - 150;

            // If no address was built, the frame is left empty.
            if (!string.IsNullOrEmpty(this.Path))
            {
                this.frmContents.Source = new System.Uri(this.Path, UriKind.RelativeOrAbsolute);   
            }

            this.Height = System.Windows.SystemParameters.PrimaryScreenHeight - 10;
            this.Width = System.Windows.SystemParameters.PrimaryScreenWidth - 10;
        }

        #region methods

        /// <summary>
        /// Handles the Click event of the ButtonClose control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // When the control is not hosted directly in a Window, the click does nothing.
            if (!(this.Parent is Window))
            {
                return;
            }

            (this.Parent as Window).Close();
        }

        #endregion
    }
}
