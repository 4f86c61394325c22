/*
 * Holds the colour state for the CD extraction view: the track rows, a palette of every named
 * System.Drawing colour, a background brush and a colour shared through the main view model. The
 * constructor marks the random colour as not yet chosen, then builds the palette and the Coral
 * background. ColorExtractCd reads the shared colour on every access and, on its first read with
 * random mode on, replaces it with a randomly chosen named colour. Its setter writes both this
 * instance and the main view model, so the two stay in step.
 */
using ElveVelExplorer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Media;

namespace MusicPlayerComponent.Grabber
{
    public class ExtractTrackCDViewModel : ViewModelBase
    {
        public ExtractTrackCDViewModel(BusinessLogic.IMainViewModel mainViewModel)
        {
            this.mainViewModel = mainViewModel;
            // Set before any read of ColorExtractCd so that the first read picks a random colour
            // when random mode is on.
            IsInitColorExtractCd=true;
            UpdateColors();
        }
        public List<DataItem> DataContextItem
        {
            get => dataContextItem;
            set
            {
                dataContextItem = value;
                this.RaisePropertyChanged("DataContextItem");
            }
        }
        public ObservableCollection<ExtractCDA.Panelcolor> PanelColors
        {
            get => panelColors;
            set
            {
                panelColors = value;
                this.RaisePropertyChanged("PanelColors");
            }
        }
        /// <summary>
        /// Static, so every instance of this view model draws from one shared generator.
        /// </summary>
        private static Random randomColor = new Random();

        public bool IsInitColorExtractCd { get; set; }
        /// <summary>
        /// Returns the colour shared on the main view model. When random mode is on, the first
        /// read picks it and stores it there.
        /// </summary>
        public System.Windows.Media.Color ColorExtractCd
        {
            get
            {

                // Starts from the shared value on each read, so a colour stored on the main view
                // model elsewhere is what gets returned.
                this.colorExtractCd = this.mainViewModel.RandomColor;
                if (IsInitColorExtractCd && IsRandomColor)
                {
                    System.Reflection.PropertyInfo[] properties = typeof(System.Drawing.Color).GetProperties(
                          System.Reflection.BindingFlags.Static |
                  System.Reflection.BindingFlags.Public);
                    // Next(n) yields 0 to n-1 for the n properties, so the loop below always
                    // reaches the chosen index.
                    randomCount = randomColor.Next(properties.Count());

                    int i = 0;
                    foreach (System.Reflection.PropertyInfo property in
                        properties)
                    {
                        if (i == randomCount)
                        {
                            // FromName on the property's name gives the named colour; its four
                            // ARGB bytes are then copied one by one into a WPF Color.
                            System.Drawing.Color selcolor = System.Drawing.Color.FromName(property.Name);
                            System.Windows.Media.Color _color = new System.Windows.Media.Color();
                            _color.R = selcolor.R;
                            _color.G = selcolor.G;
                            _color.B = selcolor.B;
                            _color.A = selcolor.A;
                            this.colorExtractCd = _color;

                            // Storing it on the main view model makes later reads, here or from
                            // any view model that shares it, return this colour.
                            this.mainViewModel.RandomColor = _color;
                            break;
                        }
                        i++;
                    }
                    // Cleared after the pick, so the random choice happens at most once per
                    // instance.
                    IsInitColorExtractCd = false;

                }
                return colorExtractCd;
                }

            
            set
            {
                // The main view model is written too, because the getter reads its value back on
                // the next access.
                colorExtractCd = this.mainViewModel.RandomColor = value;
                this.RaisePropertyChanged("ColorExtractCd");
            }
        }
        public System.Windows.Media.SolidColorBrush ColorBackground
        {
            get => colorBackground;
            set
            {
                colorBackground = value;
                this.RaisePropertyChanged("ColorBackground");
            }
        }
        public void UpdateColors()
        {
            // Each call resets the background to Coral and replaces the palette with a new
            // collection.
            ColorBackground = new SolidColorBrush(System.Windows.Media.Colors.Coral);
            PanelColors = new ObservableCollection<ExtractCDA.Panelcolor>();

            System.Reflection.PropertyInfo[] properties = typeof(System.Drawing.Color).GetProperties(
                System.Reflection.BindingFlags.Static |
        System.Reflection.BindingFlags.Public);
            // Adds one Panelcolor per public static property of System.Drawing.Color, named after
            // that property.
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                System.Drawing.Color color = System.Drawing.Color.FromName(property.Name);
                System.Windows.Media.Color _color = new System.Windows.Media.Color();
                _color.R = color.R;
                _color.G = color.G;
                _color.B = color.B;
                _color.A = color.A;
                this.PanelColors.Add(new ExtractCDA.Panelcolor() { Name = property.Name, Color = new SolidColorBrush(_color) });
            }

        }
        int randomCount;
        /// <summary>
        /// Read through the main view model on each access, so turning random mode on later still
        /// affects the first read of ColorExtractCd.
        /// </summary>
        public bool IsRandomColor { get { return this.mainViewModel.GetIsRandomColor(); } }
        private List<DataItem> dataContextItem;
        private ObservableCollection<ExtractCDA.Panelcolor> panelColors;
        private System.Windows.Media.Color colorExtractCd;
        private BusinessLogic.IMainViewModel mainViewModel;
        private SolidColorBrush colorBackground;
    }
}
