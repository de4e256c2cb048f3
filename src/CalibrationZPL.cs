using System;
using System.Text;

namespace NorvoRo.SimpleTestFixture
{
    /// <summary>
    /// ZPL text for the labels the in-house setup prints on a label printer.
    /// </summary>
    public static class CalibrationZPL
    {
        /// <summary>
        /// A 4 x 2 inch calibration expiration label for a monitor: a title, the expiration date
        /// and the system ID. dpi is the printer's resolution (dots per inch), printRate its
        /// speed in inches per second (^PR) and darkness 0-30 (~SD).
        /// </summary>
        public static string Create4x2Calibration(string systemid, DateTime calExp, int dpi, int printRate, int darkness)
        {
            int margin = dpi / 8;                       // 1/8 inch
            int title = dpi / 3;                        // font heights in dots
            int text = dpi / 5;
            StringBuilder zpl = new StringBuilder();
            zpl.Append("^XA\n");
            zpl.Append("^PW" + (4 * dpi) + "\n");
            zpl.Append("^LL" + (2 * dpi) + "\n");
            zpl.Append("^PR" + printRate + "\n");
            zpl.Append("~SD" + darkness.ToString("00") + "\n");
            int y = margin;
            zpl.Append("^FO" + margin + "," + y + "^A0N," + title + "," + title + "^FDCAL EXPIRATION^FS\n");
            y += title + margin;
            zpl.Append("^FO" + margin + "," + y + "^A0N," + text + "," + text + "^FDExpires: " + calExp.ToString("MM/dd/yyyy") + "^FS\n");
            y += text + margin;
            zpl.Append("^FO" + margin + "," + y + "^A0N," + text + "," + text + "^FDSystem ID: " + systemid + "^FS\n");
            zpl.Append("^XZ\n");
            return zpl.ToString();
        }
    }
}
