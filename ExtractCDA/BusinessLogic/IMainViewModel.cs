namespace BusinessLogic
{
    /// <summary>
    /// The host program's main view model, handed in through ExtractTrackCD's constructor.
    /// </summary>
    public interface IMainViewModel
    {
        /// <summary>
        /// The colour picked at random, shared outside the panel.
        /// </summary>
        System.Windows.Media.Color RandomColor { get; set; }

        /// <summary>
        /// Tells whether the panel picks its button colour at random.
        /// </summary>
        bool GetIsRandomColor();
    }
}
