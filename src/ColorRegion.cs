/*
 * Defines the XML layout for saving color regions: a root element holding a version string and a
 * list of region records. Each record carries an id, a chart id, a name, an enable flag, an order
 * index, x and y bounds and a color packed into one integer. The constructor calls Reset, so a new
 * record starts with an empty name, disabled, and zero bounds, order and color.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security;
using System.Xml;
using System.Xml.Serialization;

namespace AlveLix
{
    [XmlRoot("ColorRegionFile")]
    public class ColorRegionFile
    {
        [XmlElement("version",  DataType = "string")]
        public string ver { get; set; }

        [XmlArray("ColorRegionList")]
        [XmlArrayItem("ColorRegion")]
        public List<ColorRegion> colorregionlist = new List<ColorRegion>();
    }

    public class ColorRegion
    {
        [XmlElement("regionid")]
        public int regionid { get; set; }

        /// <summary>
        /// With no Xml attribute, this public property is still written by XmlSerializer, under its
        /// own name chartid.
        /// </summary>
        public RegionsDialog.ChartID chartid { get; set; }

        [XmlElement("name", DataType="string")]
        public string name { get; set; }

        [XmlElement("enable" )]
        public bool enable { get; set; }

        [XmlElement("orderidx", DataType = "int")]
        public int orderidx { get; set; }

        [XmlElement("ymin",      DataType="float")]
        public float ymin { get; set; }

        [XmlElement("ymax",     DataType="float")]
        public float ymax { get; set; }

        [XmlElement("xmin", DataType = "float")]
        public float xmin { get; set; }

        [XmlElement("xmax", DataType = "float")]
        public float xmax { get; set; }

        /// <summary>
        /// ARGB value packed into an int; the editing dialog reads it with Color.FromArgb and
        /// writes it with ToArgb, so the default 0 gives a fully transparent color.
        /// </summary>
        [XmlElement("color",   DataType="int")]
        public int color { get; set; }

        public ColorRegion()
        {
            Reset();
        }

        /// <summary>
        /// Clears the editable fields only; regionid and chartid keep whatever values they already
        /// had.
        /// </summary>
        public void Reset()
        {
            name = "";
            enable = false;
            orderidx = 0;
            ymin = 0;
            ymax = 0;
            xmin = 0;
            xmax = 0;
            color = 0;
        }
    }
}
