/*
 * String helpers: IsValid rejects null, empty and whitespace-only text, and InsensitiveContains
 * does a culture-invariant, case-ignoring substring search.
 */
using System.Globalization;

namespace LormeBex.Extensions
{
    public static class StringExtensions
    {
        public static bool IsValid(this string me)
        {
            return !string.IsNullOrWhiteSpace(me);
        }

        public static bool InsensitiveContains(this string me, string other)
        {
            return CultureInfo.InvariantCulture.CompareInfo.IndexOf(me, other,
                CompareOptions.IgnoreCase) >= 0;
        }
    }
}
