using System.Text;

namespace PirateKings.Utils
{
    /// <summary>
    /// Text helpers for localized strings.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// UI text is drawn left to right: a text in a right-to-left script (Hebrew, Arabic) is reversed so it reads right.
        /// Other texts are returned as they are.
        /// </summary>
        public static string FixRightToLeft(string text)
        {
            if (string.IsNullOrEmpty(text) || !HasRightToLeftCharacters(text))
            {
                return text;
            }

            var builder = new StringBuilder(text.Length);
            for (int i = text.Length - 1; i >= 0; i--)
            {
                builder.Append(text[i]);
            }
            return builder.ToString();
        }

        private static bool HasRightToLeftCharacters(string text)
        {
            foreach (char c in text)
            {
                if ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF'))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
