namespace PdfSharp.Pdf.Annotations
{
    /// <summary>A 3D annotation (subtype /3D) that shows a 3D stream on its page.</summary>
    public class Pdf3DAnnotation : PdfAnnotation
    {
        public Pdf3DAnnotation()
        {
            Elements.SetName("/Subtype", "/3D");
        }

        /// <summary>Makes content the annotation's 3D stream (/3DD); the content joins the annotation's document.</summary>
        public void Add(Pdf3DContent content)
        {
            // A stream can be referenced only as an indirect object, so the content joins the
            // annotation's document first. Owner must therefore already be set.
            Owner.Internals.AddObject(content);
            Elements.SetReference("/3DD", content);
        }
    }
}
