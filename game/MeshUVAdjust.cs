using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class MeshUVAdjust : MonoBehaviour
{
	public float scaleX = 1.0f;
	public float scaleY = 1.0f;
	
	public Vector2 scale = new Vector2(1.0f, 1.0f);

	// The mesh's own uvs, kept so each frame scales them and not the last frame's result.
	private Vector2[] baseUVs;
	
	// Update is called once per frame
	public virtual void Update ()
    {
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;

		if (baseUVs == null)
			baseUVs = mesh.uv;
		Vector2[] uvs = new Vector2[baseUVs.Length];

		for (int i = 0; i < uvs.Length; i++)
		{
            uvs[i] = Vector2.Scale(baseUVs[i], scale);
		}
		
		mesh.uv = uvs;

	}	
}
