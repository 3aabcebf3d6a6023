/*
 * Builds a unit hexagon mesh, a center plus six corners at radius 1, with matching UVs. It gives
 * the mesh to the object's MeshFilter and MeshCollider along with a new diffuse material. Rebuild
 * runs on Start, OnEnable and OnValidate, and whenever FlatTopped changes. Each call creates a new
 * Mesh and a new Material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Hexagon : MonoBehaviour
{

	public bool m_flatTopped;
	public bool FlatTopped {
		get {
			return m_flatTopped;
		}
		set {
			// Assigning the current value does not rebuild.
			if(value != m_flatTopped)
			{
				m_flatTopped = value;
				Rebuild();				
			}
		}
	}
	
	/// <summary>
	/// Index 0 is the center and indices 1 to 6 are corners. Six triangles of three indices fill
	/// the 18-entry array.
	/// </summary>
	Vector3[] m_vertices = new Vector3[7];
	Vector2[] m_UV = new Vector2[7];
	int[] m_triangles = new int[18];
	
	// Use this for initialization
	void Start ()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null) 
		{
			meshFilter = gameObject.AddComponent<MeshFilter>();
		}

		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (meshRenderer == null) 
		{
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}

		MeshCollider meshCollider = gameObject.GetComponent<MeshCollider>();
		if (meshCollider == null)
		{
			meshCollider = gameObject.AddComponent<MeshCollider>();
		}

		Rebuild();
	}
	
	void SetupMeshInfo ()
	{
		// Start values that any corner coordinate replaces.
		float minX = System.Int32.MaxValue;
		float minY = System.Int32.MaxValue;
		float maxX = System.Int32.MinValue;
		float maxY = System.Int32.MinValue;

		m_vertices[0] = Vector3.zero;
		for(int i = 0; i < 6; i++)
		{
			float ang = i * Mathf.PI / 3.0f;
			// A flat-topped hexagon starts at angle 0, which puts corners at left and right.
			// Otherwise the 30-degree shift puts a corner at the top.
			if(FlatTopped == false)
				ang += Mathf.PI / 6.0f;
			float x = Mathf.Cos(ang);
			float y = Mathf.Sin(ang);
			// Corners are stored in reverse, so indices 1 to 6 run clockwise in the xy plane and
			// index 6 sits at angle 0.
			m_vertices[6-i] = new Vector3(x, y, 0);
			
			minX = Mathf.Min (minX, x);
			minY = Mathf.Min (minY, y);
			maxX = Mathf.Max (maxX, x);
			maxY = Mathf.Max (maxY, y);
		}

		for(int i = 0, j = 1; i < 18 && j <= 6; i+=3, j++)
		{
			m_triangles[i] = 0;
			m_triangles[i + 1] = j;
			// j % 6 + 1 wraps the last triangle back to corner 1, giving (0, 6, 1).
			m_triangles[i + 2] = j % 6 + 1;
		}

		m_UV[0] = new Vector2(0.5f, 0.5f);
		for(int i = 1; i <= 6; i++) {
			// Maps each corner into the 0 to 1 bounding box. A flat-topped corner at (1, 0) gets
			// UV (1, 0.5).
			float u = (m_vertices[i].x - minX) / (maxX - minX);
			float v = (m_vertices[i].y - minY) / (maxY - minY);
			m_UV[i] = new Vector2(u, v);
		}
	}
	
	void Rebuild()
	{
		SetupMeshInfo ();

		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if(meshFilter == null) {
			meshFilter = gameObject.AddComponent<MeshFilter>();
		}
		Mesh mesh = CreateMesh();
		meshFilter.mesh = mesh;

		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (meshRenderer == null) 
		{
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		meshRenderer.sharedMaterial = new Material (Shader.Find("Diffuse"));
		meshRenderer.sharedMaterial.name = "Default-Diffuse";
		
		meshRenderer.material = meshRenderer.sharedMaterial;

		MeshCollider meshCollider = gameObject.GetComponent<MeshCollider>();
		if (meshCollider == null)
		{
			meshCollider = gameObject.AddComponent<MeshCollider>();
		}
		meshCollider.sharedMesh = mesh;
	}

	void OnValidate()
	{
		Rebuild ();
	}

	void OnEnable()
	{
		Rebuild ();
	}

	Mesh CreateMesh()
	{
		Mesh mesh = new Mesh();
		mesh.name = "Hexagon";
		mesh.vertices = m_vertices;
		mesh.triangles = m_triangles;
		mesh.uv = m_UV;
		mesh.RecalculateBounds ();
		mesh.RecalculateNormals ();
		
		return mesh;
	}
}
