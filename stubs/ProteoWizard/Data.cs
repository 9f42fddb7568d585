// Stand-in for ProteoWizard's .NET bindings: parameters as read from an mzML cvParam element.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using pwiz.CLI.cv;

namespace pwiz.CLI.data
{
    public class CVParam
    {
        internal CVParam(XElement element)
        {
            if (element == null)
            {
                value = new CVParamValue(string.Empty);
                return;
            }
            cvid = Terms.FromAccession((string)element.Attribute("accession"));
            value = new CVParamValue((string)element.Attribute("value") ?? string.Empty);
            units = Terms.FromAccession((string)element.Attribute("unitAccession"));
            unitsName = (string)element.Attribute("unitName") ?? string.Empty;
        }

        public CVID cvid { get; private set; }
        public CVParamValue value { get; private set; }
        public CVID units { get; private set; }
        public string unitsName { get; private set; }
    }

    /// <summary>
    /// A parameter's text, read as a number on an explicit conversion.
    /// </summary>
    public class CVParamValue
    {
        private readonly string text;

        internal CVParamValue(string text)
        {
            this.text = text;
        }

        public static explicit operator double(CVParamValue value)
        {
            return double.Parse(value.text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// An mzML element's own cvParam children.
    /// </summary>
    public class ParamContainer
    {
        internal ParamContainer(XElement element)
        {
            Element = element;
        }

        internal XElement Element { get; private set; }

        private IEnumerable<XElement> Params
        {
            get { return Element.Elements().Where(e => e.Name.LocalName == "cvParam"); }
        }

        /// <summary>
        /// The parameter of that term; one with CVID_Unknown and an empty value when absent.
        /// </summary>
        public CVParam cvParam(CVID cvid)
        {
            return new CVParam(Params.FirstOrDefault(e => new CVParam(e).cvid == cvid));
        }

        /// <summary>
        /// The first parameter whose term is a child of the given one, such as profile spectrum
        /// under spectrum representation.
        /// </summary>
        public CVParam cvParamChild(CVID parent)
        {
            return new CVParam(Params.FirstOrDefault(e => Terms.IsChildOf(new CVParam(e).cvid, parent)));
        }
    }
}
