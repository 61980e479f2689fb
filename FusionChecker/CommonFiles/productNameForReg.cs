/*
 * Maps a product key string to a label through an exact, case-sensitive switch; most keys map back
 * to themselves, a few map to other labels, and any unmatched key yields an empty string.
 */
namespace CommonFiles
{
   public class productNameForReg
    {
        /// <summary>
        /// A null or unlisted key returns "" because no case matches and str keeps its starting
        /// value; for example "qfx" gives "Quickbooks" and "rvt" gives "rvt".
        /// </summary>
        public static string getstring(string productName)
        {
            var str = "";
            switch (productName)
            {
                case "3ds_hsf":
                    str = "3ds";
                    break;
                case "IPM":
                    str = "IPM";
                    break;
                case "DWG":
                    str = "DWG";
                    break;
                case "ADTTREE_REF_CODE_3D":
                    str = "ADTTREE_REF_CODE_3D";
                    break;
                case "86fa608b-b8e0-4137-add0-78b24249cee5":
                    str = "Rhino :86fa608b-b8e0-4137-add0-78b24249cee5";
                    break;
                case "qfx":
                    str = "Quickbooks";
                    break;
                // Matching is exact, so the uppercase final C must be present; the same key ending
                // in lowercase c falls through to the empty result.
                case "{92bc5b95-2d24-4e16-8187-bc770779483C}":
                    str = "SketchUp pro11.0";
                    break;
                case "fbx_2013_3":
                    str = "fbx_2013_3";
                    break;
                // The label returned here begins with a space character, unlike the key.
                case "DXF":
                    str = " DXF";
                    break;
                case "NWD":
                    str = "NWD";
                    break;
                case "DGN":
                    str = "DGN";
                    break;
                case "rvt":
                    str = "rvt";
                    break;
                case "skp_v8.0":
                    str = "skp_v8.0";
                    break;
                case "cob":
                    str = "cob";
                    break;
                case "vpb":
                    str = "vpb";
                    break;
                case "c4d":
                    str = "c4d";
                    break;
            }
            return str;
        }
    }
}
