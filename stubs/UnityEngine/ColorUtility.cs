// Stand-in for UnityEngine.ColorUtility (Unity engine): parses HTML colour strings (#RGB, #RGBA, #RRGGBB, #RRGGBBAA, named colours).
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(htmlString)) return false;
            if (htmlString[0] != '#') return TryNamed(htmlString.ToLowerInvariant(), out color);
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                string full = "";
                foreach (char ch in hex) full += new string(ch, 2);
                hex = full;
            }
            uint v;
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v)) return false;
            if (hex.Length == 6) v = (v << 8) | 0xFF;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }

        static bool TryNamed(string name, out Color color)
        {
            // Only these names are recognised here; Unity also accepts others, such as lime,
            // silver, brown, maroon, navy, olive and teal, which return false in this stub.
            switch (name)
            {
                case "red": color = new Color32(255, 0, 0, 255); return true;
                case "cyan": case "aqua": color = new Color32(0, 255, 255, 255); return true;
                case "blue": color = new Color32(0, 0, 255, 255); return true;
                case "purple": color = new Color32(128, 0, 128, 255); return true;
                case "yellow": color = new Color32(255, 255, 0, 255); return true;
                case "fuchsia": case "magenta": color = new Color32(255, 0, 255, 255); return true;
                case "white": color = new Color32(255, 255, 255, 255); return true;
                case "grey": case "gray": color = new Color32(128, 128, 128, 255); return true;
                case "black": color = new Color32(0, 0, 0, 255); return true;
                case "orange": color = new Color32(255, 165, 0, 255); return true;
                case "green": color = new Color32(0, 128, 0, 255); return true;
            }
            color = new Color(0f, 0f, 0f, 1f);
            return false;
        }
    }
}
