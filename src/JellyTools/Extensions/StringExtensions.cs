/*
 * Adds string helpers as extension methods, mainly parsing hex color text into a Unity Color.
 * ToRgbColor strips leading hash signs, requires exactly six hex digits and splits the parsed
 * integer into three byte channels.
 */
using System.Globalization;
using UnityEngine;

namespace JellyTools.Extensions
{
    public static class StringExtensions
    {
        private const char HEX_PREFIX = '#';
        private const int RGB_HEX_LENGTH = 6;
        private const float MAX_CHANNEL_VALUE = 255f;

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Reads an "RRGGBB" or "#RRGGBB" hex string; null when the string is not such a color.
        /// </summary>
        public static Color? ToRgbColor(this string hex)
        {
            if (string.IsNullOrEmpty(hex))
                return null;

            // TrimStart removes every leading '#', so "##FF8000" is accepted too.
            string digits = hex.TrimStart(HEX_PREFIX);
            int rgb;

            if (digits.Length != RGB_HEX_LENGTH ||
                !int.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
            {
                return null;
            }

            // Example: "FF8000" parses to 0xFF8000, giving red 0xFF/255 = 1, green 0x80/255 ≈
            // 0.502 and blue 0; alpha is always 1.
            float red = ((rgb >> 16) & 0xFF) / MAX_CHANNEL_VALUE;
            float green = ((rgb >> 8) & 0xFF) / MAX_CHANNEL_VALUE;
            float blue = (rgb & 0xFF) / MAX_CHANNEL_VALUE;

            return new Color(red, green, blue, 1f);
        }
    }
}
