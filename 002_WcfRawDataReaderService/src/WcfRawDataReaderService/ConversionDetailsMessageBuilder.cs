/*
 * Builds indented multi-line text. Each Add puts a line break before its line unless it is the
 * first, then four spaces per indent level; AddFormat formats with the current culture first.
 */
using System.Globalization;
using System.Text;

namespace WcfRawDataReaderService
{
    internal class ConversionDetailsMessageBuilder
    {
        private const string indent = "    ";

        public void AddFormat(int numberOfIndents, string format, params object[] args)
        {
            Add(numberOfIndents, string.Format(CultureInfo.CurrentCulture, format, args));
        }

        public void Add(int numberOfIndents, string line)
        {
            // newLine is false only before the first line, so there is no leading or trailing
            // break; Add(0,"a") then Add(1,"b") gives "a", a break, four spaces, "b".
            if (newLine)
            {
                table.AppendLine();
            }
            else
            {
                newLine = true;
            }

            for (var n = 0; n < numberOfIndents; n++)
            {
                table.Append(indent);
            }
            table.Append(line);
        }

        public override string ToString()
        {
            return table.ToString();
        }

        readonly StringBuilder table = new StringBuilder();

        private bool newLine;
    }
}
