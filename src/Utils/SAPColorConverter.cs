using System.Drawing;

namespace BelreLio.Utils
{
	/// <summary>
	/// Converts between Color and the client's int RGB, which is R + G * 256 + B * 65536; the
	/// client's -1 (its default colour) is Color.Empty.
	/// </summary>
	public class SAPColorConverter
	{
		/// <summary>
		/// Returns the colour of a client int RGB value.
		/// </summary>
		public static Color FromSAPIntRGB(int rgb)
		{
			if (rgb == -1)
				return Color.Empty;
			return Color.FromArgb(rgb & 0xFF, (rgb >> 8) & 0xFF, (rgb >> 16) & 0xFF);
		}

		/// <summary>
		/// Returns the client int RGB value of a colour; the alpha channel is dropped.
		/// </summary>
		public static int ToSAPIntRGB(Color color)
		{
			if (color.IsEmpty)
				return -1;
			return color.R + color.G * 256 + color.B * 65536;
		}
	}
}
