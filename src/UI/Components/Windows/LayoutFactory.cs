/*
 * Static source of the default look for the Windows components: colors, font name and size, input
 * field height, border and flat style, and button, grid and lead line colors. Each getter returns
 * a fixed value, so every call gives the same result, and callers apply these values to their
 * controls themselves.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BelreLio.UI.Components.Windows
{
    public class LayoutFactory
    {
        public static Color getDefaultFgColor()
        {
            return Color.FromArgb(74, 77, 74);   
        }

        public static Color getDefaultBgColor()
        {
            return Color.FromArgb(222, 223, 206);
        }
        public static string getDefaultFontName()
        {
            return "Tahoma";
        }
        public static float getDefaultFontSize()
        {
            // Returned as a float to match the font size type; the value is a whole 8.
            return 8;
        }
        public static Color getDefaultInputFieldFgColor()
        {
            return Color.Black;
        }
        public static Color getDefaultInputFieldBgColor()
        {
            return Color.White;
        }
        public static Color getDefaultInputFieldSelectedBgColor()
        {
            // Same RGB as getDefaultDataGridRowSelectedBgColor, but it is a separate literal, so
            // changing one leaves the other as it is.
            return Color.FromArgb(255, 243, 156);
        }
        public static Color getDefaultInputFieldHooverBgColor()
        {
            return Color.FromArgb(255, 207, 49);
        }
        public static Color getDefaultInputFieldDisabledBgColor()
        {
            return Color.FromArgb(239, 235, 222);
        }
        public static int getDefaultInputFieldHeight()
        {
            return 16;
        }
        public static BorderStyle getDefaultInputFieldBorderStyle()
        {
            return BorderStyle.None;
        }
        public static FlatStyle getDefaultInputFieldFlatStyle()
        {
            return FlatStyle.Flat;
        }
        public static Color getDefaultButtonFgColor()
        {
            return Color.FromArgb(33, 33, 33);            
        }
        public static Color getDefaultButtonDisabledFgColor()
        {
            return Color.FromArgb(128, 128, 128);
        }
        public static Color getDefaultDataGridRowSelectedBgColor()
        {
            return Color.FromArgb(255, 243, 156);
        }

        public static Color getDefaultLeadLineBgColor()
        {
            return Color.FromArgb(247, 247, 247);
        }
    }
}
