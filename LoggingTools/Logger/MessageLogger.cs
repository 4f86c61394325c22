namespace LoggingTools.Logger
{
    using FrameworkBases.Interfaces;
    using System;
    using System.ComponentModel;
    using System.Windows;
    public class MessageLogger
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public String Message { get; set; }

        /// <summary>
        /// Gets or sets the stack trace.
        /// </summary>
        /// <value>
        /// The stack trace.
        /// </value>
        public String StackTrace { get; set; }

        /// <summary>
        /// Displays the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="stackTrace">The stack trace.</param>
        /// <param name="topMost">if set to <c>true</c> [top most].</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="isRegister">if set to <c>true</c> [is register].</param>
        /// <param name="logOn">The log on.</param>
        /// <param name="mainWindow">The main window.</param>
        /// <param name="isNotBlocked">if set to <c>true</c> [is not blocked].</param>
        public static void Display(
            String message, 
            String stackTrace, 
            bool topMost = false, 
            double width = 0, 
            double height = 0, 
            bool isRegister = false, 
            ILogOn logOn = null,
            BusinessLogic.IMainWindow mainWindow = null,
            bool isNotBlocked = true)
        {
            Window messageDialogView = new Window();
            messageDialogView.Topmost = topMost;
            var messageLoggerView = new MessageLoggerView();
            messageDialogView.Content = messageLoggerView;

            if (isRegister)
            {
                messageLoggerView.IsRegister = true;
            }

            if (logOn != null)
            {
                messageLoggerView.SetLogOn(logOn);
            }

            if (mainWindow != null)
            {
                messageLoggerView.SetInitializedData(mainWindow);            
            }

            if (height != 0 && width != 0)
            {
                messageDialogView.Width = width;
                messageDialogView.Height = height;
            }
            else
            {
                messageDialogView.Width = messageLoggerView.GridMessage.Width - 5;
                messageDialogView.Height = messageLoggerView.GridMessage.Height - 5;
            }

            messageLoggerView.Message.Text = message;
            messageLoggerView.StackTrace.Text = stackTrace;
            messageDialogView.WindowStyle = WindowStyle.None;
            messageDialogView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            messageDialogView.Opacity = 1;
            messageDialogView.AllowsTransparency = true;
            
            if (!isNotBlocked)
            {
                messageDialogView.Closing += MessageLogger_Closing;
            }

            messageDialogView.ShowDialog();
        }

        private static void MessageLogger_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }
    }
}
