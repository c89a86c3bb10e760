using System;

/// <summary>
/// 3D simplex noise: a sum of falloff kernels at the four corners of the tetrahedron holding the
/// point, each with a hashed edge gradient. Smooth, in [0,1].
/// </summary>
public static class Simplex
{
	const float F3 = 1f / 3f, G3 = 1f / 6f;

	public static float Noise(float x, float y, float z)
	{
		// Skew into the lattice of cubes, each split into six tetrahedra.
		float s = (x + y + z) * F3;
		int i = (int)Math.Floor(x + s), j = (int)Math.Floor(y + s), k = (int)Math.Floor(z + s);
		float t = (i + j + k) * G3;
		float x0 = x - i + t, y0 = y - j + t, z0 = z - k + t;
		// The order of the offsets picks the tetrahedron: its second and third corners.
		int i1 = 0, j1 = 0, k1 = 0, i2 = 1, j2 = 1, k2 = 1;
		if (x0 >= y0 && x0 >= z0)
		{
			i1 = 1;
			if (y0 >= z0) k2 = 0; else j2 = 0;
		}
		else if (y0 >= z0)
		{
			j1 = 1;
			if (x0 >= z0) k2 = 0; else i2 = 0;
		}
		else
		{
			k1 = 1;
			if (x0 >= y0) j2 = 0; else i2 = 0;
		}
		float n = Corner(i, j, k, x0, y0, z0)
			+ Corner(i + i1, j + j1, k + k1, x0 - i1 + G3, y0 - j1 + G3, z0 - k1 + G3)
			+ Corner(i + i2, j + j2, k + k2, x0 - i2 + 2f * G3, y0 - j2 + 2f * G3, z0 - k2 + 2f * G3)
			+ Corner(i + 1, j + 1, k + 1, x0 - 1f + 3f * G3, y0 - 1f + 3f * G3, z0 - 1f + 3f * G3);
		// The kernel sum stays within about +-1/32.
		return Math.Max(0f, Math.Min(1f, 0.5f + 16f * n));
	}

	static float Corner(int i, int j, int k, float x, float y, float z)
	{
		float t = 0.6f - x * x - y * y - z * z;
		if (t <= 0f)
		{
			return 0f;
		}
		int h = Hash(i, j, k) % 12;
		// One of the twelve cube-edge gradients: a zero axis (h / 4) and two signs.
		float u = h < 8 ? x : y, v = h < 4 ? y : z;
		t *= t;
		return t * t * (((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v));
	}

	static int Hash(int i, int j, int k)
	{
		unchecked
		{
			uint h = (uint)i * 0x8da6b343u ^ (uint)j * 0xd8163841u ^ (uint)k * 0xcb1ab31fu;
			h ^= h >> 15;
			h *= 0x2c1b3c6du;
			h ^= h >> 12;
			return (int)(h & 0x7fffffff);
		}
	}
}
