namespace PdfSharp.Pdf.Annotations
{
    /// <summary>
    /// A 3D view that fits the visible model: it names no camera (/MS), so the reader takes the
    /// artwork's own view of what is visible.
    /// </summary>
    public class Pdf3DFitVisible : PdfDictionary
    {
        public Pdf3DFitVisible()
        {
            Elements.SetName("/Type", "/3DView");
            // /XN is the name that readers list for this view.
            Elements.SetString("/XN", "Fit Visible");
        }
    }
}
