// Stand-in for ProteoWizard's .NET bindings: reads an mzML file (uncompressed 32- or 64-bit float
// arrays). Any other data file, such as a vendor's binary one, fails as the real reader list does
// on a machine without the vendor's libraries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using pwiz.CLI.data;

namespace pwiz.CLI.msdata
{
    public class MSDataList : List<MSData>
    {
    }

    public class ReaderList
    {
        private static readonly ReaderList fullReaderList = new ReaderList();

        public static ReaderList FullReaderList
        {
            get { return fullReaderList; }
        }

        /// <summary>
        /// path is a data file, or a .d folder holding analysis.baf or analysis.yep.
        /// </summary>
        public void read(string path, MSDataList result)
        {
            var file = path;
            if (Directory.Exists(path))
            {
                file = new[] { "analysis.baf", "analysis.yep" }.Select(n => Path.Combine(path, n)).FirstOrDefault(File.Exists);
                if (file == null)
                    throw new FileNotFoundException("No analysis.baf or analysis.yep in " + path, path);
            }
            else if (!File.Exists(path))
            {
                throw new FileNotFoundException("File not found: " + path, path);
            }

            XDocument document;
            try
            {
                document = XDocument.Load(file);
            }
            catch (XmlException)
            {
                document = null;
            }
            var mzML = document == null ? null : document.Descendants().FirstOrDefault(e => e.Name.LocalName == "mzML");
            if (mzML == null)
                throw new Exception("[pwiz::CLI::msdata::ReaderList::read] Unknown exception");
            result.Add(new MSData(mzML));
        }
    }

    public class MSData
    {
        internal MSData(XElement mzML)
        {
            run = new Run(mzML.Descendants().Where(e => e.Name.LocalName == "spectrum").ToList());
        }

        public Run run { get; private set; }
    }

    public class Run
    {
        internal Run(List<XElement> spectra)
        {
            spectrumList = new SpectrumList(spectra);
        }

        public SpectrumList spectrumList { get; private set; }
    }

    public class SpectrumList
    {
        private readonly List<XElement> spectra;

        internal SpectrumList(List<XElement> spectra)
        {
            this.spectra = spectra;
        }

        public int size()
        {
            return spectra.Count;
        }

        public Spectrum spectrum(int index, bool getBinaryData)
        {
            return new Spectrum(spectra[index], getBinaryData);
        }
    }

    public class Spectrum : ParamContainer, IDisposable
    {
        private readonly BinaryDataArray mzArray;
        private readonly BinaryDataArray intensityArray;

        internal Spectrum(XElement element, bool getBinaryData) : base(element)
        {
            precursors = Children(element, "precursorList", "precursor").Select(p => new Precursor(p)).ToList();
            scanList = new ScanList(Children(element, "scanList", "scan").Select(s => new Scan(s)).ToList());
            var arrays = Children(element, "binaryDataArrayList", "binaryDataArray").ToList();
            mzArray = new BinaryDataArray(FindArray(arrays, "MS:1000514"), getBinaryData);
            intensityArray = new BinaryDataArray(FindArray(arrays, "MS:1000515"), getBinaryData);
        }

        internal static IEnumerable<XElement> Children(XElement element, string list, string item)
        {
            return element.Elements().Where(e => e.Name.LocalName == list)
                .SelectMany(l => l.Elements().Where(e => e.Name.LocalName == item));
        }

        internal static bool HasParam(XElement element, string accession)
        {
            return element.Elements().Any(e => e.Name.LocalName == "cvParam" && (string)e.Attribute("accession") == accession);
        }

        private static XElement FindArray(IEnumerable<XElement> arrays, string accession)
        {
            return arrays.FirstOrDefault(a => HasParam(a, accession));
        }

        public List<Precursor> precursors { get; private set; }

        public ScanList scanList { get; private set; }

        public BinaryDataArray getMZArray()
        {
            return mzArray;
        }

        public BinaryDataArray getIntensityArray()
        {
            return intensityArray;
        }

        /// <summary>
        /// Does nothing, as do Scan.Dispose and BinaryData.Dispose here. In ProteoWizard's
        /// bindings, Dispose releases the native object each wrapper holds. This stub holds only
        /// managed XML and arrays, so omitting the call changes nothing here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Precursor
    {
        internal Precursor(XElement element)
        {
            selectedIons = Spectrum.Children(element, "selectedIonList", "selectedIon").Select(s => new SelectedIon(s)).ToList();
        }

        public List<SelectedIon> selectedIons { get; private set; }
    }

    public class SelectedIon : ParamContainer
    {
        internal SelectedIon(XElement element) : base(element)
        {
        }
    }

    public class ScanList
    {
        internal ScanList(List<Scan> scans)
        {
            this.scans = scans;
        }

        public List<Scan> scans { get; private set; }
    }

    public class Scan : ParamContainer, IDisposable
    {
        internal Scan(XElement element) : base(element)
        {
        }

        public void Dispose()
        {
        }
    }

    public class BinaryDataArray
    {
        internal BinaryDataArray(XElement element, bool getBinaryData)
        {
            data = new BinaryData(element != null && getBinaryData ? Decode(element) : new double[0]);
        }

        /// <summary>
        /// Little-endian floats, 64-bit when the array says so and 32-bit otherwise.
        /// </summary>
        private static double[] Decode(XElement element)
        {
            var binary = element.Elements().FirstOrDefault(e => e.Name.LocalName == "binary");
            var bytes = Convert.FromBase64String(binary == null ? string.Empty : binary.Value.Trim());
            var is64 = Spectrum.HasParam(element, "MS:1000523");
            var size = is64 ? 8 : 4;
            var values = new double[bytes.Length / size];
            for (var i = 0; i < values.Length; i++)
                values[i] = is64 ? BitConverter.ToDouble(bytes, i * size) : BitConverter.ToSingle(bytes, i * size);
            return values;
        }

        public BinaryData data { get; private set; }
    }

    public class BinaryData : IEnumerable<double>, IDisposable
    {
        private readonly double[] values;

        internal BinaryData(double[] values)
        {
            this.values = values;
        }

        public IEnumerator<double> GetEnumerator()
        {
            return ((IEnumerable<double>)values).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
