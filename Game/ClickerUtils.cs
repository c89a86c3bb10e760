using System;
using System.Globalization;

public static class ClickerUtils
{
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	// Short-scale names from a million (10^6) up, one per power of a thousand.
	static readonly string[] SUFFIXES = new string[] { "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc", "UDc", "DDc", "TDc", "QaDc", "QiDc", "SxDc", "SpDc", "OcDc", "NoDc", "Vg" };

	/// <summary>
	/// Below a million with separators ("999,999"); above, three significant digits with a suffix
	/// ("1.50M", "25.3B"), or mantissa and exponent ("1.50e6") with the ScientificNotation setting
	/// or past the last suffix.
	/// </summary>
	public static string FormatValue(double value)
	{
		double abs = Math.Abs(value);
		if (abs < 1e6 || double.IsNaN(value) || double.IsInfinity(value))
		{
			return value.ToString("#,##0", inv);
		}
		int exponent = (int)Math.Floor(Math.Log10(abs));
		if (Math.Pow(10, exponent + 1) <= abs)
		{
			exponent++;
		}
		if (Settings.GetToggleValue(Settings.Setting_Toggle.ScientificNotation) || exponent / 3 - 2 >= SUFFIXES.Length)
		{
			return Truncate(value / Math.Pow(10, exponent), 2).ToString("0.00", inv) + "e" + exponent;
		}
		int group = exponent / 3;
		double mantissa = value / Math.Pow(1000, group);
		int decimals = 2 - exponent % 3;
		return Truncate(mantissa, decimals).ToString(decimals == 2 ? "0.00" : decimals == 1 ? "0.0" : "0", inv) + SUFFIXES[group - 2];
	}

	// Cuts instead of rounding, so 999.999M never shows as 1000M.
	static double Truncate(double value, int decimals)
	{
		double scale = Math.Pow(10, decimals);
		return Math.Truncate(value * scale + 1e-9 * Math.Sign(value)) / scale;
	}

	/// <summary>
	/// "h:mm:ss" from an hour up, else "m:ss".
	/// </summary>
	public static string FormatSeconds(int seconds)
	{
		int h = seconds / 3600, m = seconds / 60 % 60, s = seconds % 60;
		return h > 0 ? string.Format(inv, "{0}:{1:00}:{2:00}", h, m, s) : string.Format(inv, "{0}:{1:00}", m, s);
	}

	public static string FormatULong(ulong value)
	{
		return value.ToString("#,##0", inv);
	}
}
