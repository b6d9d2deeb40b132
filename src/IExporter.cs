/*
 * Declares what each export format must supply: a name, a file extension, an image, a way to
 * receive the main form, and export to a stream.
 */
namespace parsemania {
    public interface IExporter
    {
        #region Public Properties

        string Name { get; }
        string Extension { get; }
        System.Drawing.Image Image { get; }

        #endregion Public Properties

        void SetParent(MainForm form);

        #region Public Methods

        /// <summary>
        /// Implementations write their output into the stream passed in.
        /// </summary>
        bool Export(System.IO.Stream output);

        /// <summary>
        /// Returns true if this exporter can export.
        /// </summary>
        bool CanExport();

        #endregion Public Methods
    }
}
