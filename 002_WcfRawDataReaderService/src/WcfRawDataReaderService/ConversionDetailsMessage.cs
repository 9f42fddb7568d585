/*
 * Message text with an optional help link, a URI paired with its link text, both read-only from
 * outside; the one-argument constructor leaves the link null.
 */
using System;

namespace WcfRawDataReaderService
{
    public class ConversionDetailsMessage
    {
        public ConversionDetailsMessage(string message)
            : this(message, null) { }

        public ConversionDetailsMessage(string message, Tuple<Uri, string> helpLink)
        {
            Message = message;
            HelpLink = helpLink;
        }

        public string Message { get; private set; }
        public Tuple<Uri, string> HelpLink { get; private set; }
    }
}
