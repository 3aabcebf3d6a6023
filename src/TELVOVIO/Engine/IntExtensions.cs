namespace TELVOVIO.Engine
{
    public static class IntExtensions
    {
        /// <summary>
        /// Digits grouped by three with a space: 1234567 gives "1 234 567".
        /// </summary>
        public static string MakeThousandSeparations(this int p_number)
        {
            return p_number.ToString().MakeThousandSeparations();
        }
    }
}
