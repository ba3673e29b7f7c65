/*
 * Builds, once in Awake, a six-vertex lava mesh: a flat top quad of size.x by size.y on the XZ
 * plane at y = 0, plus a front quad hanging from its z = 0 edge down to -depth. A child object
 * gets a solid BoxCollider2D and a DeadZone over that front face, and the gizmos draw the same box
 * in the editor.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
public class LavaSurface : MonoBehaviour {
	public Vector2 size = new Vector2(12, 8);
	public float texRepeatAtSize = 4;
	public float depth = 1;

	private Mesh mesh;
	private Vector3[] vertices;

	protected void DoInits() {
		mesh = new Mesh();
		mesh.subMeshCount = 1;

		GetComponent<MeshFilter>().mesh = mesh;

		// Create a dead zone collider as child
		GameObject deadZone = new GameObject("Collider");
		
		deadZone.layer = 9; //-- Layer "DeathCollider"

		deadZone.transform.parent = this.transform;
		deadZone.transform.localPosition = Vector3.zero;
		deadZone.transform.localScale = Vector3.one;
		deadZone.transform.localEulerAngles = Vector3.zero;
		BoxCollider2D colli = deadZone.AddComponent<BoxCollider2D>();
		colli.isTrigger = false;
		// The box spans x 0..size.x and y -depth..0 in the child's local space, which matches this
		// object's because the child has zero offset and unit scale.
		colli.center = new Vector2(size.x * 0.5f, -depth * 0.5f);
		colli.size = (Vector2)(new Vector3(size.x, depth));
		
		DeadZone dz = deadZone.AddComponent<DeadZone> ();
		dz.instantDead = false;
		
		//-- create vertices
		int vertexCount = 6;
		vertices = new Vector3[vertexCount];
		Vector2[] uvs = new Vector2[vertexCount];
		Vector2[] uvs2 = new Vector2[vertexCount];
		
		vertices [0] = new Vector3 (0, 0, 0);
		vertices [1] = new Vector3 (size.x, 0, 0);
		vertices [2] = new Vector3 (0, 0, size.y);
		vertices [3] = new Vector3 (size.x, 0, size.y);
		vertices [4] = new Vector3 (0, -depth, 0);
		vertices [5] = new Vector3 (size.x, -depth, 0);

		// UVs repeat the texture once every texRepeatAtSize units; with the defaults (12 by 8,
		// repeat 4) the top runs u 0..3 and v 0..2, and texDepth is 1 / 4 * -0.8 = -0.2.
		float texSizeWidth = size.x / texRepeatAtSize;
		float texSizeLength = size.y / texRepeatAtSize;
		float texDepth = depth / texRepeatAtSize * -0.8f;
		uvs[0] = new Vector2(0, 0);
		uvs[1] = new Vector2(texSizeWidth, 0);
		uvs[2] = new Vector2(0, texSizeLength);
		uvs[3] = new Vector2(texSizeWidth, texSizeLength);
		uvs[4] = new Vector2(0 + 0.03f, texDepth);
		uvs[5] = new Vector2(texSizeWidth + 0.03f, texDepth);
		for (int i = 0; i < vertexCount; i++) {
			// The second UV set swaps u and v and scales both by 1.2, so uv (3, 2) becomes (2.4,
			// 3.6).
			uvs2 [i].x = uvs [i].y * 1.2f;
			uvs2 [i].y = uvs [i].x * 1.2f;
		}

		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.uv2 = uvs2;

		// Top quad: 1,0,2 and 2,3,1; front quad: 5,4,0 and 0,1,5.
		int[] triangleIndizex = new int[12] { 1,0,2, 2,3,1
			, 5,4,0, 0,1,5};
		mesh.SetTriangles(triangleIndizex, 0);
		mesh.RecalculateBounds();
	}

	void Awake() {
		DoInits();
	}

	void OnDrawGizmos () {
		Gizmos.color = new Color(1f, 0f, 0f, 1f);
		Matrix4x4 mat = Matrix4x4.TRS(this.transform.position, this.transform.rotation, this.transform.lossyScale);
		Gizmos.matrix = mat;
		Gizmos.DrawCube(new Vector3(size.x * 0.5f, -depth * 0.5f, size.y * 0.5f), new Vector3(size.x, depth, size.y));
		Gizmos.color = new Color(1f, 1f, 1f, 0.25f);
		Gizmos.DrawWireCube(new Vector3(size.x * 0.5f, -depth * 0.5f, size.y * 0.5f), new Vector3(size.x, depth, size.y));
	}
	
	void OnDrawGizmosSelected () {
		Gizmos.color = new Color(1f, 1f, 1f, 1f);
		Matrix4x4 mat = Matrix4x4.TRS(this.transform.position, this.transform.rotation, this.transform.lossyScale);
		Gizmos.matrix = mat;
		Gizmos.DrawCube(new Vector3(size.x * 0.5f, 0.01f, size.y * 0.5f), new Vector3(size.x, 0.01f, size.y));
	}
}
