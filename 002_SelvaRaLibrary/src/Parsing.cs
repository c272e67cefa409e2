/*
 * Splits text into fields on a delimiter, comma by default, and keeps delimiters that appear
 * inside double quotes.
 */
using System.Collections.Generic;

namespace SelvaRa.Library
{
    public class Parsing
    {
        public static List<string> GetParts(string source) {
            return GetParts(source, ',');
        }

        public static List<string> GetParts(string source, char delimiter) {
            var inBetween = false;
            List<string> parts = new List<string>();
            string eachItem = string.Empty;
            for (int i = 0; i < source.Length; i++) {
                var c = source[i];
                // Quotes only toggle the quoted state and are dropped, so "a,b",c yields a,b and
                // c.
                if ('"' == c) {
                    inBetween = !inBetween;
                }
                else {
                    if (c == delimiter && inBetween == false) {
                        parts.Add(eachItem);
                        eachItem = string.Empty;
                    }
                    else {
                        eachItem += c;
                    }
                }
            }
            // The last field is always added, so empty input gives one empty field.
            parts.Add(eachItem);
            return parts;
        }
    }
}
