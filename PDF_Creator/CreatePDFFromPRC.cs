/*
 * Builds a single-page PDF that shows a 3D model as an annotation, using the PRC path given by the
 * caller, then saves the document to the target path. createPDF sizes the page and places the
 * annotation, with a fit-visible view, to fill it apart from a 5-point margin. When the license
 * type is not Full, it makes the page 30 points taller and draws a footer there with two text
 * strings, a logo and two web links. The static helper methods are thin wrappers around PDFsharp,
 * System.Drawing and license calls, and createPDF runs its steps through them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;
using PdfSharp.Snippets.Font;
using VWChecker;

namespace PDF_Creator
{
    public class CreatePDFFromPRC
    {
        /// <summary>
        /// Runs once per process before the first use of the class, so the font fallback is set
        /// before any XFont is created in createPDF.
        /// </summary>
        static CreatePDFFromPRC()
        {
            // PDFsharp asks the fallback only where the platform's fonts fail, as on Linux.
            GlobalFontSettings.FallbackFontResolver = new FailsafeFontResolver();
        }

        /// <param name="PdfFilePath">生成するPDFファイル名（絶対パス）</param>
        /// <param name="PRCFilePathWithoutExtention">PRCファイル名（拡張子を除いた絶対パス）</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool createPDF(String PdfFilePath, String PRCFilePathWithoutExtention)
        {
            // Create a new PDF document
            PdfDocument document = new PdfDocument();
            document.Info.Title = LoadString(0);
            // The subject comes from a fresh VWLicense.License() call; later license checks call
            // it again instead of reusing this value.
            SetSubject(document.Info, VWLicense.License().ApplicationProductName);

            // Create an new page
            PdfPage page = AddPage(document);
            // Base page is 650 x 380 points, which the annotation rectangle below fills exactly: 5
            // + 640 + 5 = 650 wide and 5 + 370 + 5 = 380 high.
            SetPageWidth(page, ToXUnit(650));
            SetPageHeight(page, ToXUnit(380));
            if (GetLicenseType(VWLicense.License()) != VWLicense.licenseType.Full)
            {
                // The extra 30 points (380 to 410) leave a strip below the annotation for the
                // footer, whose items are all placed at page height minus 30 = 380.
                SetPageHeight(page, ToXUnit(410));
            }

            // Get XGraphics for drawing
            XGraphics gfx = CreateGraphics(page);

            // create 3D annotation.
            Pdf3DAnnotation anno = new Pdf3DAnnotation();
            // The content is built from the caller's path as given, which must omit the extension.
            Pdf3DContent content = new Pdf3DContent(PRCFilePathWithoutExtention);
            
            // calculate Annotation Size on drawing file.
            XRect xrect = TransformToPage(GetTransformer(gfx), new XRect(new XPoint(5, 5), new XSize(640, 370)));

            // Annotation Size on PDF.
            SetAnnotationRectangle(anno, new PdfRectangle(xrect));
            AddAnnotation(GetAnnotations(page), anno);
            AddContent(anno, content);

            // The fit-visible view is added to the content so the model is framed to its visible
            // extent when the annotation opens.
            Pdf3DFitVisible act = new Pdf3DFitVisible();
            AddFitVisible(content, act);

            // This must take the same branch as the check above, because the footer positions
            // assume the 410-point page height.
            if (GetLicenseType(VWLicense.License()) != VWLicense.licenseType.Full)
            {
                XFont font = new XFont(LoadString(56), 10, XFontStyleEx.BoldItalic);
                // The text starts at x = 4 + 97 = 101, just right of the 100-point-wide logo drawn
                // at x = 0.
                DrawString(gfx,
                    LoadString(74), font, GetBlackBrush(),
                    new XRect(4 + 97, ToDouble(GetPageHeight(page)) - 30, ToDouble(GetPageWidth(page)), 30), GetCenterLeftFormat());
                DrawString(gfx,
                        LoadString(170), font, GetBlueBrush(),
                        new XRect(352, ToDouble(GetPageHeight(page)) - 30, ToDouble(GetPageWidth(page)), 30), GetCenterLeftFormat());

                // The link strip runs from x = 352 to the right page edge, so it is 650 - 352 =
                // 298 points wide.
                PdfRectangle purchaseLinkArea = new PdfRectangle(new XRect(352, 0, ToDouble(GetPageWidth(page)) - 352, 30));
                AddWebLink(page, purchaseLinkArea, LoadString(258));

                Bitmap logo = LoadLogo();
                Stream logoStream = new MemoryStream();
                // The bitmap is encoded into an in-memory stream so XImage can read it without a
                // temporary file.
                SaveImage(logo, logoStream, GetJpegFormat());
                XImage logoImage = ImageFromStream(logoStream);

                DrawImage(gfx, logoImage, 0, ToDouble(GetPageHeight(page)) - 30, 100, 30);
                PdfRectangle logoLinkArea = new PdfRectangle(new XRect(0, ToDouble(GetPageHeight(page)) - 30, 100, 30));
                AddWebLink(page, logoLinkArea, LoadString(390));
            }

            //drawing after to do lock to file.
            SavePdf(document, PdfFilePath);

            // Returns true whenever it finishes; any failure while building or saving surfaces as
            // an exception instead of false.
            return true;
        }
	#region Helpers
        internal static PdfDocumentInformation GetDocumentInfo(PdfDocument document)
        { 
            return document.Info;
        }

        /// <summary>
        /// Every user-visible and link string in createPDF comes through this lookup by integer id.
        /// </summary>
        internal static String LoadString(int id)
        {
            return Support.IntegerBoxer.GetString(id);
        }

        internal static void SetTitle(PdfDocumentInformation info, String title)
        {
            info.Title = title;
        }

        internal static object GetLicense()
        {
            return VWLicense.License();
        }

        internal static object GetApplicationProductName(object o)
        {
            return ((VWLicense)o).ApplicationProductName;
        }

        internal static void SetSubject(PdfDocumentInformation info, String subject)
        {
            info.Subject = subject;
        }

        internal static PdfPage AddPage(PdfDocument document)
        {
            return document.AddPage();
        }

        /// <summary>
        /// An explicit cast from int gives an XUnit measured in points, so 650 becomes 650 pt.
        /// </summary>
        internal static XUnit ToXUnit(int points)
        {
            return (XUnit)points;
        }

        internal static void SetPageWidth(PdfPage page, XUnit width)
        {
            page.Width = width;
        }

        internal static void SetPageHeight(PdfPage page, XUnit height)
        {
            page.Height = height;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object is not a VWLicense.
        /// </summary>
        internal static VWLicense.licenseType GetLicenseType(object o)
        {
            return ((VWLicense)o).LicenseType;
        }

        internal static XGraphics CreateGraphics(PdfPage page)
        {
            return XGraphics.FromPdfPage(page);
        }

        internal static XGraphics.SpaceTransformer GetTransformer(XGraphics gfx)
        {
            return gfx.Transformer;
        }
	 
        internal static XRect TransformToPage(XGraphics.SpaceTransformer transformer, XRect rect)
        {
            return transformer.WorldToDefaultPage(rect);
        }

        internal static void SetAnnotationRectangle(PdfAnnotation annotation, PdfRectangle rect)
        {
            annotation.Rectangle = rect;
        }

        internal static PdfAnnotations GetAnnotations(PdfPage page)
        {
            return page.Annotations;
        }

        internal static void AddAnnotation(PdfAnnotations annotations, PdfAnnotation annotation)
        {
            annotations.Add(annotation);
        }

        internal static void AddContent(Pdf3DAnnotation annotation, Pdf3DContent content)
        {
            annotation.Add(content);
        }

        internal static void AddFitVisible(Pdf3DContent content, Pdf3DFitVisible view)
        {
            content.Add(view);
        }

        internal static XBrush GetBlackBrush()
        {
            return XBrushes.Black;
        }

        internal static XUnit GetPageHeight(PdfPage page)
        {
            return page.Height;
        }

        /// <summary>
        /// Unwraps the XUnit to its value in points, because XRect and the drawing calls take plain
        /// doubles.
        /// </summary>
        internal static double ToDouble(XUnit unit)
        {
            return (double)unit;
        }

        internal static XUnit GetPageWidth(PdfPage page)
        {
            return page.Width;
        }

        internal static XStringFormat GetCenterLeftFormat()
        {
            return XStringFormats.CenterLeft;
        }

        internal static void DrawString(XGraphics gfx, String text, XFont font, XBrush brush, XRect rect, XStringFormat format)
        {
            gfx.DrawString(text, font, brush, rect, format);
        }

        internal static XBrush GetBlueBrush()
        {
            return XBrushes.Blue;
        }

        /// <summary>
        /// Creates the link annotation, adds it to the page's annotations and returns it.
        /// </summary>
        internal static PdfLinkAnnotation AddWebLink(PdfPage page, PdfRectangle rect, String url)
        {
            return page.AddWebLink(rect, url);
        }

        internal static Bitmap LoadLogo()
        {
            return PDF_Creator.Properties.Resources.GetLogoBitmap();
        }

        internal static ImageFormat GetJpegFormat()
        {
            return ImageFormat.Jpeg;
        }

        /// <summary>
        /// JPEG encoding has no alpha channel, so any transparency in the logo is lost here.
        /// </summary>
        internal static void SaveImage(Image image, Stream stream, ImageFormat format)
        {
            image.Save(stream, format);
        }

        internal static XImage ImageFromStream(Stream stream)
        {
            return XImage.FromStream(stream);
        }

        internal static void DrawImage(XGraphics gfx, XImage image, double x, double y, double width, double height)
        {
            gfx.DrawImage(image, x, y, width, height);
        }

        internal static void SavePdf(PdfDocument document, String path)
        {
            // Writes the whole document to the path and replaces any existing file there.
            document.Save(path);
        }
	#endregion
	}
}
