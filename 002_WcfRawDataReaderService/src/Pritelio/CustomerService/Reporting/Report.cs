using System;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace Pritelio.CustomerService.Reporting
{
    /// <summary>
    /// One crash report: the contact XML, the exception details XML, and optional tracking data,
    /// sent together as one XML document to the reporting service.
    /// </summary>
    internal class Report
    {
        private const string ReportNamespace = "urn://crs.example/codebase/crashreport/1.0";

        public string Contact { get; set; }

        public string Details { get; set; }

        public Func<byte[]> GetCustomerExperienceTrackingData { get; set; }

        /// <summary>
        /// A contact element in the report namespace holding a program element named after the
        /// program, and the security id when one is given.
        /// </summary>
        public static XmlNode CreateContactNode(string programName, string securityId)
        {
            var document = new XmlDocument();
            var contact = document.CreateElement("contact", ReportNamespace);
            var program = document.CreateElement("program", ReportNamespace);
            program.SetAttribute("name", programName);
            contact.AppendChild(program);
            if (securityId != null)
            {
                var security = document.CreateElement("securityId", ReportNamespace);
                security.InnerText = securityId;
                contact.AppendChild(security);
            }
            document.AppendChild(contact);
            return contact;
        }

        /// <summary>
        /// The report as the user reads it before sending: the contact, then the details.
        /// </summary>
        public string ReportText
        {
            get { return XElement.Parse(Contact) + Environment.NewLine + Environment.NewLine + XElement.Parse(Details); }
        }

        /// <summary>
        /// Posts the report to the reporting service at serviceUrl.
        /// </summary>
        public void Send(string serviceUrl)
        {
            XNamespace ns = ReportNamespace;
            var report = new XElement(ns + "report", XElement.Parse(Contact), XElement.Parse(Details));
            var trackingData = GetCustomerExperienceTrackingData == null ? null : GetCustomerExperienceTrackingData();
            if (trackingData != null)
                report.Add(new XElement(ns + "trackingData", Convert.ToBase64String(trackingData)));

            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                client.Encoding = System.Text.Encoding.UTF8;
                client.UploadString(serviceUrl, report.ToString());
            }
        }
    }
}
