using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class MeshUVAdjust : MonoBehaviour
{
	public float scaleX = 1.0f;
	public float scaleY = 1.0f;
	
	public Vector2 scale = new Vector2(1.0f, 1.0f);
	
	// Update is called once per frame
	public virtual void Update ()
    {
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;

		Vector2[] uvs = mesh.uv;

		for (int i = 0; i < uvs.Length; i++)
		{
            uvs[i] = uvs[i] * scale.x;
		}
		
		mesh.uv = uvs;

	}	
}
