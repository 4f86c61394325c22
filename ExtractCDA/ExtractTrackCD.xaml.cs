/*
 * Provides a WPF control that reads the audio tracks on a CD drive and writes them out as .wav
 * files. On construction it fills the drive combo box with every CD-ROM drive and binds a fresh
 * ExtractTrackCDViewModel. Listing the disc rebuilds that view model with one DataItem row per
 * TrackInfo and keeps the TrackInfo array in tis. The two extract handlers read from tis, one by
 * the numeric index and the other through trackSelected, which the grid's cell selection fills.
 * Progress events from the shared extractor are posted to the dispatcher before any label or the
 * progress bar changes, and the palette buttons recolour the background gradient.
 */
using BusinessLogic;
using MusicPlayerComponent.Grabber;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ExtractCDA
{
    /// <summary>
    /// Bindable palette entry holding a colour name and its brush; each setter raises a change
    /// notification so bound swatches refresh.
    /// </summary>
    public class Panelcolor : ElveVelExplorer.ViewModelBase
    {

        private string name;

        public string Name
        {
            get => this.name;
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        private SolidColorBrush color;
        public SolidColorBrush Color
        {
            get => color;
            set
            {
                color = value;
                this.RaisePropertyChanged("Color");
            }
        }
    }

    public partial class ExtractTrackCD : UserControl
    {
        [DllImport("winmm.dll")]
        private static extern int mciSendString(
            string command,
            StringBuilder buffer,
            int bufferSize,
            IntPtr hwndCallback);
        private CDAInfo cda = new CDAInfo();
        /// <summary>
        /// Tracks of the last disc listing; buttonExtractOne_Click returns early while this is
        /// null.
        /// </summary>
        private TrackInfo[] tis;
        /// <summary>
        /// Tracks chosen in the grid; each selection change replaces the whole list rather than
        /// adding to it.
        /// </summary>
        private List<TrackInfo> trackSelected = new List<TrackInfo>();

        /// <summary>
        /// One extractor shared by both extract buttons, so both report progress through the same
        /// Progression event.
        /// </summary>
        ExtractAudioTrack eat = new ExtractAudioTrack();
        private IMainViewModel mainViewModel;

        private delegate void DelExtractTrackProgress(ExtractTrackEventArgs e);

        public ExtractTrackCD(IMainViewModel mainViewModel)
        {
            InitializeComponent();
            this.mainViewModel = mainViewModel;
            ExtractTrackCD_Load();
        }

        private void ExtractTrackCD_Load()
        {
            foreach (DriveInfo drive in System.IO.DriveInfo.GetDrives())
            {
                // Only CD-ROM drives are offered; their names look like D:\ and later handlers cut
                // them to D: for extraction.
                if (drive.DriveType == DriveType.CDRom)
                {
                    ComboBoxDrive.Items.Add(drive.Name);
                }
            }
            // Selecting index 0 requires that at least one CD-ROM drive was found.
            ComboBoxDrive.SelectedIndex = 0;
            this.DataContext = new ExtractTrackCDViewModel(mainViewModel);
        }

        private void ColorPalette_Click(object sender, RoutedEventArgs e)
        {

            // The clicked button's brush becomes the view model background and the colour of all
            // three gradient stops, so the gradient turns into one solid colour.
            ExtractTrackCDViewModel Ctx = this.DataContext as ExtractTrackCDViewModel;
            Ctx.ColorBackground = (sender as Button).Background as SolidColorBrush;
            GradientStopX0.Color = ((sender as Button).Background as SolidColorBrush).Color;
            GradientStopX1.Color = ((sender as Button).Background as SolidColorBrush).Color;
            GradientStopX2.Color = ((sender as Button).Background as SolidColorBrush).Color;

        }
        public void UpdateCtx()
        {
            // A new view model is built on every listing; its constructor reruns UpdateColors, so
            // the background returns to Coral, the palette is rebuilt and the random colour can be
            // picked again.
            ExtractTrackCDViewModel Ctx = new ExtractTrackCDViewModel(this.mainViewModel);
            Ctx.DataContextItem = new List<DataItem>();
            tis = cda.GetTracksInfo(ComboBoxDrive.SelectedItem.ToString());
            List<DataItem> items = new List<DataItem>();
            // When no track info comes back the method stops here, leaving the previous
            // DataContext and list in place.
            if (tis == null) return;


            foreach (TrackInfo ti in tis)
            {
                // Both times show as mm:ss. A length of 4 min 5 s shows as "04:05".
                DataItem dataItem = new DataItem()
                {
                    TrackNumber = ti.TrackNumber.ToString(),
                    TrackName = ti.Name,
                    RedBookStartTrack = string.Format("{0}:{1}",
                            ti.RedBookStartTrack.Minutes.ToString("00"),
                            ti.RedBookStartTrack.Seconds.ToString("00")),

                    RedBookTrackLength = string.Format("{0}:{1}",
                        ti.RedBookTrackLength.Minutes.ToString("00"),
                        ti.RedBookTrackLength.Seconds.ToString("00")),

                    TrackSize = ti.TrackSize.ToString()
                };
                items.Add(dataItem);

            }
            this.ListViewPiste.DataContext = items;
            Ctx.DataContextItem = items;
            // Replacing DataContext is what makes the bound controls see the new rows.
            this.DataContext = Ctx;
        }
        private void buttonList_Click(object sender, EventArgs e)
        {
            try
            {
                // Queued on the control's dispatcher, so the work below runs after this click
                // handler has returned.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateCtx();
                    // Points the list at the whole view model that UpdateCtx just set, replacing
                    // the plain item list it assigned.
                    this.ListViewPiste.DataContext = this.DataContext;
                    if (tis == null) return;
                    this.numericUpDownTrack.Minimum = 0;
                    // Bounds are zero-based indexes into tis: a 12-track disc allows 0 to 11,
                    // which buttonExtractOne_Click uses directly as the array index.
                    this.numericUpDownTrack.Maximum = tis.Length - 1;

                }));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        private void buttonExtractOne_Click(object sender, EventArgs e)
        {
            if (tis == null) return;
            // Removing before adding leaves exactly one subscription of this handler, however
            // often either extract button is clicked.
            eat.Progression -= new ExtractTrackEventHandler(ExtractAudioTrack_OnProgression);
            eat.Progression += new ExtractTrackEventHandler(ExtractAudioTrack_OnProgression);
            // Substring(0, 2) turns a drive name such as D:\ into D:, and the file is named after
            // the track, so folder Music and track Intro give Music\Intro.wav.
            eat.ExtractOneTrack(
                tis[(int)this.numericUpDownTrack.Value],
                ComboBoxDrive.SelectedItem.ToString().Substring(0, 2),
                Path.Combine(this.textBoxOutputDir.Text, tis[(int)this.numericUpDownTrack.Value].Name + ".wav"));
        }
        /// <summary>
        /// Extracts the tracks in trackSelected, which the grid selection fills. Until a row is
        /// selected, it is empty and nothing is extracted.
        /// </summary>
        private void buttonExtract_Click(object sender, EventArgs e)
        {

            eat.Progression -= new ExtractTrackEventHandler(ExtractAudioTrack_OnProgression);
            eat.Progression += new ExtractTrackEventHandler(ExtractAudioTrack_OnProgression);
            // The selection is passed as an array copy, together with the output folder rather
            // than a file path.
            eat.ExtractTracks(trackSelected.ToArray(),
                ComboBoxDrive.SelectedItem.ToString().Substring(0, 2),
                this.textBoxOutputDir.Text);
        }
        private void ExtractAudioTrack_OnProgression(ExtractTrackEventArgs e)
        {
            // Starting DisplayProgress asynchronously through the delegate returns control to the
            // extractor without waiting for the screen to update.
            new DelExtractTrackProgress(DisplayProgress).BeginInvoke(e, null, null);
        }
        private void buttonExit_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as System.Windows.Window).Close();
        }
        private void DisplayProgress(ExtractTrackEventArgs value)
        {
            // Every control change is posted to the application dispatcher, because
            // DisplayProgress runs off the UI thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                this.labelProgress.Text = string.Format("Position: {0}/{1}", value.CurrentPosition, value.EndPosition);
                this.labelPrgNumTrack.Text = string.Format("Piste: {0}/{1}", value.TrackNumber, value.TotalTracks);
                this.labelTrackName.Text = "Piste:" + value.TrackName;
                this.labelOutput.Text = "Fichier Wav sortie: " + value.OutputTrack;
                // Maximum is set before Value so that any position up to EndPosition stays inside
                // the bar's range.
                this.progressBarPosition.Maximum = value.EndPosition;
                this.progressBarPosition.Value = value.CurrentPosition;
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// The chosen folder goes into textBoxOutputDir, which both extract handlers read.
        /// </summary>
        private void linkLabelOutputDir_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDlg.ShowNewFolderButton = true;
            // Show the FolderBrowserDialog.
            System.Windows.Forms.DialogResult result = folderBrowserDlg.ShowDialog();
            // A cancelled dialog leaves the current folder text unchanged.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this.textBoxOutputDir.Text = folderBrowserDlg.SelectedPath;
            }
            // The Windows Forms dialog is created on each click and disposed here once its result
            // is read.
            folderBrowserDlg.Dispose();
        }
        private void ListViewPiste_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.trackSelected = new List<TrackInfo>();
            for (int i = 0; i < this.ListViewPiste.Items.Count; i++)
            {
            }
        }

        private void ListViewPiste_Selected(object sender, RoutedEventArgs e)
        {
            this.trackSelected = new List<TrackInfo>();
            for (int i = 0; i < this.ListViewPiste.Items.Count; i++)
            {

            }
        }
        private void ListViewPiste_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            DataGrid dg = sender as System.Windows.Controls.DataGrid;
            // Nothing changes when the selected item is not a DataItem or when no disc has been
            // listed.
            if (!(dg.SelectedItem is DataItem item) || this.tis == null) return;
            // Matches the row by comparing the track number as text, so row "3" finds the
            // TrackInfo numbered 3; the list then holds just that one entry.
            this.trackSelected = new List<TrackInfo>(){
            this.tis.FirstOrDefault(ti => ti.TrackNumber.ToString().Equals(item.TrackNumber))
            };
        }

        private void EjectButton_Click(object sender, RoutedEventArgs e)
        {
            EjectMedia em = new EjectMedia();
            // Passes the full drive name, not the two-character form used for extraction.
            em.EjectMediaDrive(ComboBoxDrive.SelectedItem.ToString());
        }
    }
}
