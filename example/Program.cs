using System;
using PDF_Creator;
using VWChecker;

namespace Example
{
    /// <summary>Does a CAD plug-in's part: checks the licence, then writes a 3D PDF around a PRC file.</summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Exit codes: 2 for a wrong argument count, 1 for no valid licence, 0 once the PDF is
            // written.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example.exe PDF-PATH PRC-PATH-WITHOUT-EXTENSION");
                return 2;
            }
            VWLicense license = VWLicense.License("Fusion", "_3DPDF_Converter");
            if (!license.checkProductLicense())
            {
                Console.Error.WriteLine("No valid licence: no PDF written.");
                return 1;
            }
            // Exceptions from createPDF, such as a missing PRC file, are not caught here and end
            // the program.
            new CreatePDFFromPRC().createPDF(args[0], args[1]);
            Console.WriteLine("Wrote " + args[0] + " (" + license.LicenseType + " licence)");
            return 0;
        }
    }
}
