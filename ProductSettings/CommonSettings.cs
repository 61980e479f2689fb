using System;
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace ProductSettings
{
    /// <summary>
    /// Turns values of the shared CommonSettings instance into the values the Fusion export
    /// expects.
    /// </summary>
    public class FusionSetting
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int getMeshQuality()
        {
            //Quality 0 = Custom • 1 = Extra Low • 2 = Low • 3 = Standard (Recommended) • 4 = Detailed • 5 = Maximum Details –   
            switch (CommonSettings.getSettings.lod)
            {
                // lod 1–3 give 0, 4–6 give 1, 7, 8 and 11 give 2, and 9, 10 and 12 give 3. 13–15
                // give 4, and 5 is never returned. The default lod of 8 gives 2.
                case 1:
                case 2:
                case 3:
                    return 0;
                case 4:
                case 5:
                case 6:
                    return 1;
                case 7:
                case 8:
                case 11:
                    return 2;
                case 9:
                case 10:
                case 12:
                    return 3;
                case 13:
                case 14:
                case 15:
                    return 4;
                // Any other lod, including 0 and negatives, falls back to 2.
                default:
                    return 2;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int getAccuracyLevel()
        {
            // Passed on unchecked; the default is 4.
            return CommonSettings.getSettings.Accuracy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool getNormalValue()
        {
            return CommonSettings.getSettings.Normals;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool getCheckBoxDontShowAtConcertValue()
        {
            return CommonSettings.getSettings.CheckBoxDontShowAtConvert;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool getFlipYZvalue()
        {
            return CommonSettings.getSettings.Y_Z_Flip;
        }        

        /// <summary>
        /// Multiply a length in centimetres by the factor to get the unit. For example, 254 cm *
        /// 0.393701 = 100 in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double getUnit()
        {
            //Factors relative to centimeters
            switch (CommonSettings.getSettings.Unit)
            {
                //cm
                case "Centimeters":
                    return 1;

                //ft  Feet
                case "Feet":
                    return 0.0328;

                //in  Inches
                case "Inches":
                    return 0.393701;

                //km
                case "Kilometers":
                    return 1e-05;

                //m
                case "Meters":
                    return 0.01;

                // Both spellings are accepted and give the same factor.
                case "Micrometres":
                    return 10000;

                //μm  micrometer 
                case "Micrometers":
                    return 10000;

                //Miles
                case "Miles":
                    return 6.213e-06;

                //mm
                case "Millimeters":
                    return 10;

                case "Mils":
                    return 393.70078;

                //Yards
                case "Yards":
                    return 0.0109361;

                // Names match only exactly and case-sensitively. Any other name, including null,
                // counts as centimetres.
                default:
                    return 1;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExportCSVProperty()
        {
            return CommonSettings.getSettings.PropCSVExport;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PropertyToPDF()
        {
            return CommonSettings.getSettings.PropertyToPDF;
        }
    }
 
     /// <summary>
     /// A single shared instance holds every setting. Properties the constructor does not set start
     /// as false, 0 or null, such as Normals, Texture and ShowMessageBox.
     /// </summary>
     public class CommonSettings
    {
        /// If set to true, Y-Z axis are flipped during teh conversion from back to front.
        private bool m_bReverseObj;

        /// If set to true, when exporting a CAD file, only selected entities will be exported.
        private bool m_bExportSelected;

        /// If set to true, hidden entities will not be exported. 
        private bool m_bIsolateVisibleOnly;

        /// Use Y-Z axis flipping during conversion.
        public bool Y_Z_Flip
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_bReverseObj; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_bReverseObj = value; }
        }

        /// Only export visible entities. 
        public bool SkipHiddenEntities
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_bIsolateVisibleOnly; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_bIsolateVisibleOnly = value; }
        }

        /// Only export selected entities. 
        public bool ExportSelecterEntities
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_bExportSelected; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_bExportSelected = value; }
        }

        /// <summary>
        /// Single Settings instance, user for global settings across the library 
        /// </summary>
        static CommonSettings m_oSettings;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private CommonSettings()
        {
            Y_Z_Flip = true;

            ExportSelecterEntities = true;

            PropertyToPDF = true;
           
            Pdf2DViewQuality = "Best";

            PdfBgColor = Color.FromArgb(255, 255, 255);

            Include2dViews = true;

            Accuracy = 4;
            PdfLightType = "Point";
            PolygonReduction = 25;
            // lod 8 makes FusionSetting.getMeshQuality return 2.
            lod = 8;

            // Must be one of the names that FusionSetting.getUnit matches, or it falls back to
            // centimetres.
            Unit = "Centimeters";
            SeparateObjChunkSize = 10;
            ObjScaleFactor = 1;

            PdfRenderType = "Wireframe with monochrome";
        }

        public bool IsGuidAsGroupName { get; set; }

        /// All loaded objects are scaled using this factor.
        public double ObjScaleFactor { get; set; }

        public double SeparateObjChunkSize { get; set; }

        /// Disable or enabling Chunks and using multithreading.
        public bool SeparateOBJs { get; set; }

        /// Show message box or not 
        public bool ShowMessageBox { get; set; }

        /// Export the properties of Entities.
        public bool PropertyToPDF { get; set; }

        /// The render quality for 2D entities [Optoins are: Normal/Best, Default is Best]
        public string Pdf2DViewQuality { get; set; }

        /// The background image color of the created PDF file 
        public Color PdfBgColor { get; set; }

        /// The render/display mode for 3D entities to be included in PDF
        public string PdfRenderType { get; set; }
        /// Whether to include 2D views or not in the created PDF

        public bool Include2dViews { get; set; }

        /// The light source type in 3d views included: [Options are: Constant/Point, Default is Point]
        public string PdfLightType { get; set; }

        /// Create textures during conversion 
        public bool Texture { get; set; }

        public int PolygonReduction { get; set; }

        public int lod { get; set; }

        public bool PropCSVExport { get; set; }

        public bool StadyConversionFlow { get; set; }

        public int Detailing { get; set; }

        public bool SectionBox { get; set; }

        public string Unit { get; set; }

        public int Accuracy { get; set; }

        public bool Normals { get; set; }

        public bool CheckBoxDontShowAtConvert { get; set; }

        /// <summary>
        /// Static accesing without objecct instantiation. 
        /// </summary>
        /// 
        public static CommonSettings getSettings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The instance is created on first read with the constructor defaults and lasts
                // for the life of the process. Nothing in this class saves changes.
                if (m_oSettings == null)
                {
                    m_oSettings = new CommonSettings();
                }                
                return m_oSettings;
            }
        }

        public bool CheckBoxDontShowAtInstruction { get; set; }
    }

}
