/*
 * Shows an OK/Cancel box and writes the answer into a ref int.
 */
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Windows.Forms;

namespace VWChecker
{
    public static class ManagedClass
    {
        public static void ShowValue(ref int value)
        {
            // Cancel or closing the box gives 2; only OK gives 1.
            if (MessageBox.Show("Check", "Check", MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                value = 2;
            }
            else
            {
                value = 1;
            }
        }
    }
}
