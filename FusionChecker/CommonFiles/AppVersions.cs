using System.Windows.Forms;

namespace CommonFiles
{
    public class AppVersions
    {
        /// <summary>The version of the running program that hosts the product.</summary>
        public static string getVersion(string applicationProduct)
        {
            // Application.ProductVersion is the version of the running program, so every product
            // name gives the same result.
            return Application.ProductVersion;
        }
    }
}
