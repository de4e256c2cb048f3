// Stands in for the raw printer spooler call (a document sent unchanged to a named printer): it appends the text to a file named after the printer in the temp folder.
using System;
using System.IO;

namespace NorvoRo.SimpleTestFixture
{
    public static class RawPrinterHelper
    {
        /// <summary>
        /// Appends text to &lt;temp&gt;/&lt;printerName&gt;.prn (characters a file name cannot
        /// hold become '_'). Returns true when written.
        /// </summary>
        public static bool SendASCIStringToPrinter(string docName, string printerName, string text)
        {
            string fname = printerName;
            foreach (char c in Path.GetInvalidFileNameChars())
                fname = fname.Replace(c, '_');
            try
            {
                File.AppendAllText(Path.Combine(Path.GetTempPath(), fname + ".prn"), text);
            }
            catch (IOException e)
            {
                Console.WriteLine(e);
                return false;
            }
            return true;
        }
    }
}
