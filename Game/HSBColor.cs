using UnityEngine;

/// <summary>
/// A colour as hue, saturation, brightness and alpha, each 0..1.
/// </summary>
public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor(Color color)
	{
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float d = max - Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		h = 0f;
		if (d > 0f)
		{
			// Which channel is largest picks the sixth of the hue circle.
			if (max == color.r) h = (color.g - color.b) / d + (color.g < color.b ? 6f : 0f);
			else if (max == color.g) h = (color.b - color.r) / d + 2f;
			else h = (color.r - color.g) / d + 4f;
			h /= 6f;
		}
		s = max > 0f ? d / max : 0f;
		b = max;
		a = color.a;
	}

	public Color ToColor()
	{
		float hue = (h - Mathf.FloorToInt(h)) * 6f;
		int sector = (int)hue;
		float f = hue - sector;
		float p = b * (1f - s), q = b * (1f - s * f), t = b * (1f - s * (1f - f));
		switch (sector)
		{
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}
}
