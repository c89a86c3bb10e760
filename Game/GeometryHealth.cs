/*
 * Colours and reshapes a mesh so that part of it acts as a health bar. Vertices 0–7 get the
 * indicator colour, 8–15 the body colour and the rest transparent black, and SetHealthNormalized
 * moves the y of vertices 4–7 and 12–15.
 */
using UnityEngine;

public class GeometryHealth : MonoBehaviour {

	public Color bodyColor;
	public Color healthIndicatorColor;

	Mesh m;
	
	void Awake () 
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		m = meshFilter.mesh;

		SetupBodyColor ();
	}

	public void SetupBodyColor()
	{
		Color[] newColors = new Color[m.vertexCount];
		for (int i = 0; i < m.vertexCount; i++)
		{
			if(i < 8)
			{
				newColors[i] = healthIndicatorColor;
			}
			else if(i < 16)
			{
				newColors[i] = bodyColor;
			}
			else
			{
				newColors[i] = new Color(0f,0f,0f,0f);
			}
		}
		m.colors = newColors;
	}
		
	public void SetHealthNormalized (float healthNormalized)
	{
		// Maps health 0..1 to a height of -0.4..0.4; e.g. 0.75 becomes (0.75 − 0.5) × 0.8 = 0.2.
		healthNormalized -= 0.5f;
		healthNormalized *= 0.8f;

		Vector3[] vertices = m.vertices;
		vertices[4].y = vertices[5].y = vertices[6].y = vertices[7].y = healthNormalized;
		vertices[12].y = vertices[13].y = vertices[14].y = vertices[15].y = healthNormalized;

		m.vertices = vertices;
	}
}
