/*
 * Groups two enums, one naming host applications and one naming converter or export products; the
 * class holds no state and its constructor does nothing.
 */
using Microsoft.Win32;


namespace CommonFiles
{
    public class ProductInfocs
    {
        public enum AppliactionName
        {
            Fusion,
            Inventor,
            Navisworks,
            AutoCAD,
            Max,
            Maya,
            Solidworks,
            Revit,
            General,
            CADConverter
        }

        /// <summary>
        /// Members take default values counting up from 0 in declared order, so ALL is 10;
        /// reordering members changes their numeric values.
        /// </summary>
        public enum ProductName
        {
            OBJ_Converter,
            PLD_Converter,
            PLY_Converter,
            OBJ_Importer,
            HTML_Converter,
            FBX_Converter,
            _3DPDF_Converter,
            Publish_to_Mobile_View,
            DXF_Converter,
            AR_VR,
            ALL
        }

        public ProductInfocs()
        {
        }
    }

}
