/*
 * Builds the two XML parts of a crash report, a contact node and an exception-details node, and
 * packs their outer XML into a Report. PrepareReport gets the contact node from
 * Report.CreateContactNode and serializes the exception, its inner chain and the loaded
 * assemblies. PrepareReportFromCrashDump parses both parts from a dump stream instead. One of them
 * must run before CreateReport, ProgramDetails or the ProgramName fallback, since those read the
 * stored nodes.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using System.IO;
using System.Text;
using System.Reflection;

namespace Pritelio.CustomerService.Reporting
{
    internal class CrashReporter
    {
        public CrashReporter()
        {
            // Maps the crp and crs prefixes for the XPath queries. reportNamespaceAttribute is a
            // default xmlns declaration for the crp namespace, with a leading space so it can be
            // spliced into a start tag.
            namespaceManager = new XmlNamespaceManager(new NameTable());
            namespaceManager.AddNamespace("crp", "urn://crs.example/codebase/crashreport/1.0");
            namespaceManager.AddNamespace("crs", "urn://crs.example/codebase/customerreport/1.0");
            reportNamespaceAttribute = string.Format(CultureInfo.InvariantCulture, " xmlns=\"{0}\"", namespaceManager.LookupNamespace("crp"));
        }

        private XmlNamespaceManager namespaceManager;
        private XmlNode exceptionDetails;
        private XmlNode contactNode;
        private string reportNamespaceAttribute;
        private string programName;

        /// <summary>
        /// Passed unchanged into each created Report; it is not invoked here.
        /// </summary>
        public Func<byte[]> GetCustomerExperienceTrackingData { get; set; }

        public void PrepareReport(string programName, Exception exception)
        {
            PrepareReport(programName, exception, null);
        }

        public void PrepareReport(string programName, Exception exception, string securityId)
        {
            this.programName = programName;
            contactNode = Report.CreateContactNode(programName, securityId);
            exceptionDetails = CreateExceptionDetails(exception);
        }

        public void PrepareReportFromCrashDump(string programName, Stream crashDumpStream)
        {
            // The dump is UTF-16 text holding the contact XML, a null character, then the
            // exception XML padded with trailing nulls. Without any null character IndexOf gives
            // -1 and Substring throws ArgumentOutOfRangeException.
            using (StreamReader streamReader = new StreamReader(crashDumpStream, Encoding.Unicode, false))
            {
                string report = streamReader.ReadToEnd();

                int nullCharPosition = report.IndexOf('\0');

                var contactDocument = new XmlDocument();
                // With no resolver, external resources referenced by the dump text are not
                // fetched.
                contactDocument.XmlResolver = null;
                // The contact part gets the crp default namespace so the crp: queries in
                // ProgramDetails and ProgramName match its elements.
                string contactXml = PatchXmlStringToIncludeNamespace(report.Substring(0, nullCharPosition));
                contactDocument.LoadXml(contactXml);
                contactNode = contactDocument.DocumentElement;

                var exceptionDocument = new XmlDocument();
                exceptionDocument.XmlResolver = null;
                exceptionDocument.LoadXml(report.Substring(nullCharPosition + 1).TrimEnd('\0'));
                exceptionDetails = exceptionDocument.DocumentElement;
                this.programName = programName;
            }
        }

        private string PatchXmlStringToIncludeNamespace(string xmlText)
        {
            // Inserts the attribute just before the first '>', so "<contact>" becomes "<contact
            // xmlns=...>".
            int firstTagEnd = xmlText.IndexOf('>');
            return xmlText.Insert(firstTagEnd, reportNamespaceAttribute);
        }

        public IXPathNavigable ExceptionDetails
        {
            get { return exceptionDetails; }
        }

        public IXPathNavigable ProgramDetails
        {
            get { return contactNode.SelectSingleNode("crp:program", namespaceManager); }
        }

        private XmlNode CreateExceptionDetails(Exception e)
        {

            using (MemoryStream stream = new MemoryStream())
            {
                // Flush must come before the rewind so the buffered XML is in the stream when
                // XmlDocument reads it back. The returned root belongs to that document and stays
                // usable after the stream is disposed.
                XmlTextWriter xwriter = new XmlTextWriter(stream, Encoding.Unicode);

                xwriter.Formatting = Formatting.Indented;
                WriteExceptionToXml(e, xwriter);

                xwriter.Flush();
                stream.Position = 0;
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(stream);
                xwriter.Close();

                return xdoc.DocumentElement;
            }
        }

        private void WriteExceptionToXml(Exception ex, XmlTextWriter writer)
        {
            // Root is ManagedException in the crp namespace, holding the exception nodes first and
            // the assembly list after them.
            writer.WriteStartElement("ManagedException", namespaceManager.LookupNamespace("crp"));

            WriteExceptionNodes(ex, writer);
            WriteAssemblyNodes(writer);

            writer.WriteEndElement();
        }


        /// <summary>
        /// Each InnerException is written recursively inside its own InnerException element, so a
        /// chain of three exceptions gives two nested levels. A getter that throws
        /// NullReferenceException just leaves its element out, and text values lose leading
        /// whitespace.
        /// </summary>
        private static void WriteExceptionNodes(Exception ex, XmlTextWriter writer)
        {
            writer.WriteElementString("Type", ex.GetType().FullName);
            try
            {
                if (ex.Message != null)
                    writer.WriteElementString("Message", ex.Message.TrimStart());
            }
            catch (NullReferenceException)
            {
            }
            try
            {
                if (ex.Source != null)
                    writer.WriteElementString("Source", ex.Source.TrimStart());
            }
            catch (NullReferenceException)
            {
            }
            try
            {
                if (ex.StackTrace != null)
                    writer.WriteElementString("StackTrace", ex.StackTrace.TrimStart());
            }
            catch (NullReferenceException)
            {
            }

            if (ex.InnerException != null)
            {
                writer.WriteStartElement("InnerException");
                WriteExceptionNodes(ex.InnerException, writer);
                writer.WriteEndElement();
            }
        }

        private static void WriteAssemblyNodes(XmlTextWriter writer)
        {
            writer.WriteStartElement("Assemblies");

            // Lists the full display name of every assembly loaded in the current AppDomain when
            // the report is built.
            Assembly[] assemblySet = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly item in assemblySet)
            {
                writer.WriteElementString("Assembly", item.FullName);
            }
            writer.WriteEndElement();
        }

        public string ProgramName
        {
            get
            {
                // The name passed to a Prepare method wins. Only when it was null is the
                // crp:program name attribute read from the contact node, giving null if either is
                // missing.
                if (programName != null)
                    return programName;

                if (ProgramDetails == null)
                    return null;

                XmlNode programNode = contactNode.SelectSingleNode("crp:program/@name", namespaceManager);
                return programNode == null ? null : programNode.Value;
            }
        }

        public Report CreateReport()
        {
            // Contact and Details hold the serialized XML strings, not the nodes.
            return new Report()
                       {
                           Contact = contactNode.OuterXml,
                           Details = exceptionDetails.OuterXml,
                           GetCustomerExperienceTrackingData = GetCustomerExperienceTrackingData,
                       };

        }


    }
}
