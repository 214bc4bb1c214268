// Stands in for BinaryFog.NameParser: splits a full name into first and last name.
using System;
using System.Linq;

namespace BinaryFog.NameParser
{
    public class ParsedName
    {
        public string FirstName { get; set; } = string.Empty;

        public string LastName { get; set; } = string.Empty;
    }

    public static class FullNameParser
    {
        /// <summary>
        /// "First [Middle…] Last" or "Last, First [Middle…]"; middle words are dropped, one word is a first name
        /// only, null or blank gives empty parts.
        /// </summary>
        public static ParsedName Parse(string fullName)
        {
            var name = new ParsedName();
            if (string.IsNullOrWhiteSpace(fullName))
            {
                return name;
            }

            var comma = fullName.IndexOf(',');
            if (comma >= 0)
            {
                name.LastName = string.Join(" ", Words(fullName.Substring(0, comma)));
                name.FirstName = Words(fullName.Substring(comma + 1)).FirstOrDefault() ?? string.Empty;
                return name;
            }

            var words = Words(fullName);
            name.FirstName = words[0];
            name.LastName = words.Length > 1 ? words[words.Length - 1] : string.Empty;
            return name;
        }

        private static string[] Words(string text) =>
            text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(w => w.Trim(',')).Where(w => w.Length > 0).ToArray();
    }
}
