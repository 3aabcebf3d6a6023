namespace TELVOVIO.Engine
{
    public static class StringExtensions
    {
        /// <summary>
        /// Pads on the left with zeros up to the given length: "7".FillWithZeros(2) is "07".
        /// </summary>
        public static string FillWithZeros(this string p_string, int p_length)
        {
            return p_string.PadLeft(p_length, '0');
        }

        public static bool IsNullOrEmpty(this string p_string)
        {
            return string.IsNullOrEmpty(p_string);
        }

        /// <summary>
        /// Groups the digits of a whole number by three with a space: "1234567" gives
        /// "1 234 567", "-1234" gives "-1 234". Anything else is returned unchanged.
        /// </summary>
        public static string MakeThousandSeparations(this string p_number)
        {
            if (string.IsNullOrEmpty(p_number))
                return p_number;

            string sign = p_number[0] == '-' ? "-" : string.Empty;
            string digits = p_number.Substring(sign.Length);
            if (digits.Length == 0)
                return p_number;
            foreach (char c in digits)
            {
                if (c < '0' || c > '9')
                    return p_number;
            }

            System.Text.StringBuilder result = new System.Text.StringBuilder(sign);
            for (int i = 0; i < digits.Length; i++)
            {
                if (i > 0 && (digits.Length - i) % 3 == 0)
                    result.Append(' ');
                result.Append(digits[i]);
            }
            return result.ToString();
        }
    }
}
