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
            document.Info.Title = (String)LoadString(0);
            SetSubject(document.Info, VWLicense.License().ApplicationProductName);

            // Create an new page
            PdfPage page = (PdfPage)AddPage2(document);
            SetPageWidth(page, ToXUnit(650));
            SetPageHeight(page, ToXUnit(380));
            if (GetLicenseType(VWLicense.License()) != VWLicense.licenseType.Full)
            {
                SetPageHeight(page, ToXUnit(410));
            }

            // Get XGraphics for drawing
            XGraphics gfx = (XGraphics)CreateGraphics(page);

            // create 3D annotation.
            Pdf3DAnnotation anno = new Pdf3DAnnotation();
            Pdf3DContent content = new Pdf3DContent(PRCFilePathWithoutExtention);
            
            // calculate Annotation Size on drawing file.
            XRect xrect = TransformToPage(GetTransformer(gfx), new XRect(new XPoint(5, 5), new XSize(640, 370)));

            // Annotation Size on PDF.
            SetAnnotationRectangle(anno, new PdfRectangle(xrect));
            AddAnnotation(GetAnnotations(page), anno);
            AddContent(anno, content);

            Pdf3DFitVisible act = new Pdf3DFitVisible();
            AddFitVisible(content, act);

            if (GetLicenseType(VWLicense.License()) != VWLicense.licenseType.Full)
            {
                XFont font = new XFont((String)LoadString(56), 10, XFontStyleEx.BoldItalic);
                DrawString2(gfx,
                    LoadString(74), font, GetBlackBrush(),
                    new XRect(4 + 97, ToDouble(GetPageHeight(page)) - 30, ToDouble(GetPageWidth(page)), 30), GetCenterLeftFormat());
                DrawString2(gfx,
                        LoadString(170), font, GetBlueBrush(),
                        new XRect(352, ToDouble(GetPageHeight(page)) - 30, ToDouble(GetPageWidth(page)), 30), GetCenterLeftFormat());

                PdfRectangle xrect1 = new PdfRectangle(new XRect(352, 0, ToDouble(GetPageWidth(page)) - 352, 30));
                AddWebLink2(page, xrect1, LoadString(258));

                Bitmap str2 = (Bitmap)LoadLogo();
                Stream str2stream = new MemoryStream();
                SaveImage(str2, str2stream, GetJpegFormat());
                XImage str2img = (XImage)ImageFromStream(str2stream);

                DrawImage2(gfx, str2img, 0, ToDouble(GetPageHeight(page)) - 30, 100, 30);
                PdfRectangle xrect2 = new PdfRectangle(new XRect(0, ToDouble(GetPageHeight(page)) - 30, 100, 30));
                AddWebLink2(page, xrect2, LoadString(390));
            }

            //drawing after to do lock to file.
            SavePdf(document, PdfFilePath);

            return true;
        }
	#region Helpers
        internal static object GetDocumentInfo(object o)
        { 
            return ((PdfDocument)o).Info;
        }

        internal static object LoadString(int o)
        {
            return Support.IntegerBoxer.GetString(o);
        }

        internal static void SetTitle(object o, object s)
        {
            ((PdfDocumentInformation)o).Title = (String)s;
        }

        internal static object GetLicense()
        {
            return VWLicense.License();
        }

        internal static object GetApplicationProductName(object o)
        {
            return ((VWLicense)o).ApplicationProductName;
        }

        internal static void SetSubject(object o, object s)
        {
            ((PdfDocumentInformation)o).Subject = (String)s;
        }

        internal static object AddPage2(object o)
        {
            return ((PdfDocument)o).AddPage();
        }

        internal static XUnit ToXUnit(int o)
        {
            return (XUnit)o;
        }

        internal static void SetPageWidth(object o, XUnit s)
        {
            ((PdfPage)o).Width = s;
        }

        internal static void SetPageHeight(object o, XUnit s)
        {
            ((PdfPage)o).Height = s;
        }

        internal static VWLicense.licenseType GetLicenseType(object o)
        {
            return ((VWLicense)o).LicenseType;
        }

        internal static object CreateGraphics(object o)
        {
            return XGraphics.FromPdfPage((PdfPage)o);
        }

        internal static object GetTransformer(object o)
        {
            return ((XGraphics)o).Transformer;
        }
	 
        internal static XRect TransformToPage(object o, XRect s)
        {
            return ((XGraphics.SpaceTransformer)o).WorldToDefaultPage(s);
        }

        internal static void SetAnnotationRectangle(object o, object s)
        {
            ((PdfAnnotation)o).Rectangle = (PdfRectangle)s;
        }

        internal static object GetAnnotations(object o)
        {
            return ((PdfPage)o).Annotations;
        }

        internal static void AddAnnotation(object o, object s)
        {
            ((PdfAnnotations)o).Add((PdfAnnotation)s);
        }

        internal static void AddContent(object o, object s)
        {
            ((Pdf3DAnnotation)o).Add((Pdf3DContent)s);
        }

        internal static void AddFitVisible(object o, object s)
        {
            ((Pdf3DContent)o).Add((Pdf3DFitVisible)s);
        }

        internal static object GetBlackBrush()
        {
            return XBrushes.Black;
        }

        internal static XUnit GetPageHeight(object o)
        {
            return ((PdfPage)o).Height;
        }

        internal static double ToDouble(XUnit o)
        {
            return (double)o;
        }

        internal static XUnit GetPageWidth(object o)
        {
            return ((PdfPage)o).Width;
        }

        internal static object GetCenterLeftFormat()
        {
            return XStringFormats.CenterLeft;
        }

        internal static void DrawString2(object o, object s, object t, object u, XRect v, object w)
        {
            ((XGraphics)o).DrawString((String)s, (XFont)t, (XBrush)u, v, (XStringFormat)w);
        }

        internal static object GetBlueBrush()
        {
            return XBrushes.Blue;
        }

        internal static object AddWebLink2(object o, object s, object t)
        {
            return ((PdfPage)o).AddWebLink((PdfRectangle)s, (String)t);
        }

        internal static object LoadLogo()
        {
            return PDF_Creator.Properties.Resources.GetLogoBitmap();
        }

        internal static object GetJpegFormat()
        {
            return ImageFormat.Jpeg;
        }

        internal static void SaveImage(object o, object s, object t)
        {
            ((Image)o).Save((Stream)s, (ImageFormat)t);
        }

        internal static object ImageFromStream(object o)
        {
            return XImage.FromStream((Stream)o);
        }

        internal static void DrawImage2(object o, object s, double t, double u, double v, double w)
        {
            ((XGraphics)o).DrawImage((XImage)s, t, u, v, w);
        }

        internal static void SavePdf(object o, object s)
        {
            ((PdfDocument)o).Save((String)s);
        }
	#endregion
	}
}
