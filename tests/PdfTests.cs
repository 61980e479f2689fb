/*
 * Runs the PDF creator end to end with no licence on record, so the check first starts a trial. A
 * seven-byte PRC file is written to a temporary folder. The PDF produced is reopened with PdfSharp
 * and checked for page size, the 3D annotation's PRC stream and its link annotations.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PDF_Creator;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using VWChecker;
using Xunit;

namespace Security.Tests
{
    public class PdfTests
    {
        [Fact]
        public void UnlicensedPdfHoldsModelNoticeAndLinks()
        {
            // Clearing the records makes the check start a new trial; answering No declines the
            // purchase offer.
            LicenseTests.ClearRecords();
            VWLicense license = VWLicense.License(LicenseTests.Application, LicenseTests.Product);
            Dialogs.Answer(DialogResult.No, () => license.checkProductLicense());
            // A random folder keeps runs apart; it is not deleted afterwards.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            byte[] model = { 0x50, 0x52, 0x43, 0x00, 0x01, 0x02, 0x03 };
            File.WriteAllBytes(Path.Combine(folder, "model.prc"), model);
            string pdfPath = Path.Combine(folder, "model.pdf");

            Assert.True(new CreatePDFFromPRC().createPDF(pdfPath, Path.Combine(folder, "model")));

            PdfPage page = PdfReader.Open(pdfPath, PdfDocumentOpenMode.Import).Pages[0];
            Assert.Equal(650, page.Width.Point);
            Assert.Equal(410, page.Height.Point);
            PdfDictionary[] annotations = page.Annotations.Cast<PdfDictionary>().ToArray();
            PdfDictionary stream = annotations.Single(a => a.Elements.GetName("/Subtype") == "/3D").Elements.GetDictionary("/3DD");
            Assert.Equal("/PRC", stream.Elements.GetName("/Subtype"));
            // UnfilteredValue compares decoded bytes, so stream compression does not affect the
            // check.
            Assert.Equal(model, stream.Stream.UnfilteredValue);
            string[] links = annotations.Select(a => a.Elements.GetDictionary("/A")?.Elements.GetString("/URI")).Where(uri => uri != null).ToArray();
            // Only annotations with an /A dictionary holding /URI count, in page order: the
            // purchase page, then the server home.
            Assert.Equal(new[] { Support.IntegerBoxer.GetString(258), Support.IntegerBoxer.GetString(390) }, links);
        }
    }
}
