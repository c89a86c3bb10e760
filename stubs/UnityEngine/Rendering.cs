// Stand-in for Unity's rendering assets and components: they hold the values set on them and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Cubemap : Texture { }
	public class Sprite : Object { }

	public class Texture2D : Texture
	{
		public int width, height;
		public byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		// Keeps the encoded bytes; nothing is decoded.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			// Unlike Unity, which decodes PNG or JPG data and resizes the texture to match, width
			// and height keep their constructor values here and any non-empty bytes count as
			// success.
			this.data = data;
			return true;
		}
	}

	public class Material : Object
	{
		internal object owner;
		public Color color = Color.white;
		public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; textures = new Dictionary<string, Texture>(source.textures); }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// First access gives this renderer its own copy, which then is also its sharedMaterial.
		public Material material
		{
			get
			{
				Material m = sharedMaterial;
				if (m is null || m.owner != (object)this) { sharedMaterial = m = m is null ? new Material() : new Material(m); m.owner = this; }
				return m;
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[4];
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1, endWidth = 1;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10;
		public int emitted; // particles emitted so far
		public void Emit(int count) { emitted += count; }
	}

	public class Mesh : Object
	{
		internal object owner;
		Vector3[] v = new Vector3[0];
		public Color[] colors;
		public Mesh() { }
		internal Mesh(Mesh source) { v = source.v; colors = (Color[])source.colors?.Clone(); }
		public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = (Vector3[])value.Clone(); } }
		public int vertexCount { get { return v.Length; } }
		// Unit box as two bands of 8 corners; 4-7 and 12-15 are the top corners.
		internal static Mesh Box()
		{
			Mesh m = new Mesh { v = new Vector3[16] };
			for (int i = 0; i < 16; i++) m.v[i] = new Vector3((i & 1) - .5f, (i >> 2 & 1) - .5f, (i >> 1 & 1) - .5f);
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh
		{
			get
			{
				// With no mesh assigned, this stub hands out the 16-corner box, where Unity
				// creates a new empty mesh.
				if (m is null || m.owner != (object)this) { m = m is null ? Mesh.Box() : new Mesh(m); m.owner = this; }
				return m;
			}
		}
	}
}
