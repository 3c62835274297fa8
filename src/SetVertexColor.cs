/*
 * In edit and play mode, whenever the serialized color changes, writes it to every vertex color of
 * the MeshFilter's shared mesh, so all users of that mesh change.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetVertexColor : MonoBehaviour {
	
	MeshFilter		meshFilter;
	[SerializeField] Color color = Color.white;
	/// <summary>
	/// Starting equal to the default color means white is not applied until the color changes at
	/// least once.
	/// </summary>
	Color oldColor = Color.white;
	
	void Awake()
	{
		meshFilter = GetComponent<MeshFilter>();
	}
	
	void Update()
	{
		if (oldColor != color)
		{
			oldColor = color;
		
			if ((bool)meshFilter)
			{
				Mesh		mesh = meshFilter.sharedMesh;
				Color[]		colors = mesh.colors;
				// A mesh with no vertex colors gets a new array, one entry per vertex.
				if (colors.Length == 0)
					colors = new Color[mesh.vertices.Length];
				for (int i = 0; i < colors.Length; i++)
					colors[i] = color;
				
				mesh.colors = colors;
			}
		}
	}
}
