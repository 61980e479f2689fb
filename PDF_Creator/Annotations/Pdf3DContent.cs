using System.IO;

namespace PdfSharp.Pdf.Annotations
{
    /// <summary>A 3D stream of subtype /PRC holding the bytes of a PRC file.</summary>
    public class Pdf3DContent : PdfDictionary
    {
        public Pdf3DContent(string prcPathWithoutExtension)
        {
            Elements.SetName("/Type", "/3D");
            Elements.SetName("/Subtype", "/PRC");
            // The whole file is read into memory. A missing .prc file throws FileNotFoundException
            // here, before anything joins a document.
            CreateStream(File.ReadAllBytes(prcPathWithoutExtension + ".prc"));
        }

        /// <summary>Makes view the stream's only view (/VA) and its default view (/DV).</summary>
        public void Add(Pdf3DFitVisible view)
        {
            // /DV 0 selects the first /VA entry. A second call replaces the array rather than
            // adding to it.
            Elements["/VA"] = new PdfArray(Owner, view);
            Elements.SetInteger("/DV", 0);
        }
    }
}
