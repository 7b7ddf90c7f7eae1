// Stand-in for the outside Scanning helper that these machines lack (see README.md): a small
// working replacement with only what DBConverter calls.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Scanning
{
    /// <summary>
    /// Reads values from the start of a text by a pattern: each {Int32} takes the next integer
    /// as a boxed Int32, white space matches any run of white space, other characters stand for
    /// themselves. Text after the pattern is ignored.
    /// </summary>
    public class Scanner
    {
        public object[] Scan(string input, string pattern)
        {
            StringBuilder regex = new StringBuilder("^\\s*");
            foreach (string part in Regex.Split(pattern, "(\\{Int32\\}|\\s+)"))
            {
                if (part == "{Int32}")
                    regex.Append("([-+]?\\d+)");
                else if (part.Trim() == "" && part != "")
                    regex.Append("\\s+");
                else
                    regex.Append(Regex.Escape(part));
            }
            Match match = Regex.Match(input, regex.ToString());
            if (!match.Success)
                throw new FormatException(string.Format("\"{0}\" does not fit \"{1}\"", input, pattern));
            object[] values = new object[match.Groups.Count - 1];
            for (int i = 1; i < match.Groups.Count; i++)
                values[i - 1] = Int32.Parse(match.Groups[i].Value);
            return values;
        }
    }
}
