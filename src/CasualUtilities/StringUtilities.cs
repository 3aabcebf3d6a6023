/*
 * Uppercases the first character and lowercases the rest, so "hELLO" gives "Hello"; an empty
 * string throws.
 */
namespace CasualUtilities
{
    public static class StringUtilities
    {
        public static string CapitalizeFirstLetter(string p_string)
        {
            return string.Format("{0}{1}", p_string.Substring(0,1).ToUpper(), p_string.Substring(1).ToLower());
        }
    }
}
