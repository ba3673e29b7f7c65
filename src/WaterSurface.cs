/*
 * Builds in Awake a wave-animated water body: a child "Model" holds a grid mesh whose first
 * submesh is the surface (waterMaterial) and whose second is a front strip down to -depth
 * (waterFrontMaterial), and this object gets a trigger BoxCollider2D over that front area. Update
 * raises and lowers the grid in steps of at least 0.03333 time units, only while the mesh is
 * visible. Trigger callbacks throttle splashes, notify shots, keep the optional ripple particles
 * under the player and set player.isInWater.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
public class WaterSurface : MonoBehaviour {
	public Material waterMaterial;
	public Material waterFrontMaterial;
	public GameObject waterRipplePrefab;

	public Vector2 size = new Vector2(12, 8);
	public float gridDistance = 1f;
	public int texRepeatAtGridPoint = 4;
	public float strength = 0.06f;
	public float depth = 1;

	private int widthVertexCount;
	private int depthVertexCount;
	private Mesh mesh;
	private Vector3[] vertices;
	private float _phase;
	private float simCounter;
	private const float simShouldDeltaTime = 0.03333f;

	public ParticleSystem waterRipples {get; private set;}

	private float nextSplashIn;

	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;

	protected void DoInits() {
		// Create particle system
		this.waterRipples = null;
		if(waterRipplePrefab != null) {
			// Instantiated at the world origin and then parented; the ripples stay there until a
			// player enters and the trigger callbacks move them.
			GameObject waterRippleObj = Instantiate(waterRipplePrefab, Vector3.zero, Quaternion.identity) as GameObject;
			this.waterRipples = waterRippleObj.GetComponent<ParticleSystem>();
			waterRipples.transform.parent = this.transform;
		}

		BoxCollider2D colli = gameObject.AddComponent<BoxCollider2D>();
		colli.isTrigger = true;
		// Covers x 0..size.x and y -depth..0 in local space, matching the mesh's front face.
		colli.center = new Vector2(size.x * 0.5f, -depth * 0.5f);
		colli.size = (Vector2)(new Vector3(size.x, depth));

		// Create water mesh
		GameObject model = new GameObject("Model");
		model.transform.parent = this.transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localEulerAngles = Vector3.zero;
		model.transform.localScale = Vector3.one;
		model.layer = 20;	// Set to Foreground
		model.AddComponent<SortingLayerForeground>();
		meshFilter = model.AddComponent<MeshFilter>();
		meshRenderer = model.AddComponent<MeshRenderer>();
		meshRenderer.sharedMaterials = new Material[2]{waterMaterial, waterFrontMaterial};
		meshRenderer.castShadows = false;
		meshRenderer.receiveShadows= false;
		mesh = new Mesh();
		mesh.subMeshCount = 2;
		meshFilter.mesh = mesh;

		// plane size distance between vertices
		if(gridDistance < 0.1f) {
			gridDistance = 1;
		}

		// Columns and rows round up, so the grid can overshoot size: size.x 12 with spacing 1
		// gives 13 columns, but 12.5 gives 14, the last at x = 13.
		widthVertexCount = Mathf.CeilToInt(size.x / gridDistance) + 1;
		depthVertexCount = Mathf.CeilToInt(size.y / gridDistance) + 1;

		// One extra row of widthVertexCount holds the bottom edge of the front strip; the defaults
		// give 13 * 9 + 13 = 130 vertices.
		int vertexCount = (widthVertexCount * depthVertexCount) + widthVertexCount;
		vertices = new Vector3[vertexCount];
		Vector2[] uvs = new Vector2[vertexCount];
		Vector3[] normals = new Vector3[vertexCount];

		float uvGridDist = 1 / (float)texRepeatAtGridPoint;

		int i;
		for (int z = 0; z < depthVertexCount; z++) {
			for(int x = 0; x < widthVertexCount; x++) {
				i = x + z * widthVertexCount;
				vertices[i] = new Vector3(x * gridDistance, 0, z * gridDistance);
				uvs[i] = new Vector2(x * uvGridDist, z * uvGridDist);
				normals[i] = Vector3.up;
			}
		}
		// create back-face
		for(int x = 0; x < widthVertexCount; x++) {
			i = x + depthVertexCount * widthVertexCount;
			// These sit directly below the z = 0 surface row at -depth and face forward.
			vertices[i] = new Vector3(x * gridDistance, -depth, 0);
			uvs[i] = new Vector2(0, 0);
			normals[i] = Vector3.forward;
		}
		// now we got our mesh
		// normals on y
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.normals = normals;

		// triangles
		int triangleCount = (widthVertexCount - 1) * (depthVertexCount - 1);
		int[] triangleIndizes = new int[triangleCount * 6];
		for (int z = 0; z < depthVertexCount - 1; z++) {
			for (int x = 0; x < widthVertexCount - 1; x++) {
				// Six indices per grid cell; for x = 0, z = 0 and 13 columns the cell becomes
				// triangles (1, 0, 13) and (13, 14, 1).
				i = (x + z * (widthVertexCount - 1)) * 6;
				triangleIndizes[i + 0] = x + 1 + z * widthVertexCount;		// topright
				triangleIndizes[i + 1] = triangleIndizes[i + 0] - 1;		// bottomleft
				triangleIndizes[i + 2] = x + (z + 1) * widthVertexCount;	// bottomright
				triangleIndizes[i + 3] = triangleIndizes[i + 2];
				triangleIndizes[i + 4] = triangleIndizes[i + 3] + 1;
				triangleIndizes[i + 5] = triangleIndizes[i + 0];
			}
		}
		mesh.SetTriangles(triangleIndizes, 0);

		// front face
		triangleCount = (widthVertexCount - 1);
		triangleIndizes = new int[triangleCount * 6];
		// The strip joins surface row z = 0 to the extra row; with the defaults that row starts at
		// 117, so cell 0 gives (0, 1, 117) and (118, 117, 1).
		int vertexBaseOffs = widthVertexCount * depthVertexCount;
		for (int x = 0; x < widthVertexCount-1; x++) {
			i = x * 6;
			triangleIndizes[i+0] = x;
			triangleIndizes[i+1] = x+1;
			triangleIndizes[i+2] = vertexBaseOffs + x;
			triangleIndizes[i+3] = vertexBaseOffs + x + 1;
			triangleIndizes[i+4] = vertexBaseOffs + x;
			triangleIndizes[i+5] = x + 1;
		}
		mesh.SetTriangles(triangleIndizes, 1);

		// Calculate tangents
		calculateMeshTangents (mesh);

		mesh.RecalculateBounds();
	}

	/// <summary>
	/// Accumulates per-vertex tangent and bitangent directions from each triangle's position and UV
	/// deltas, then makes each tangent perpendicular to its normal and stores handedness in w.
	/// </summary>
	public static void calculateMeshTangents(Mesh mesh)
	{
		//speed up math by copying the mesh arrays
		int[] triangles = mesh.triangles;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv = mesh.uv;
		Vector3[] normals = mesh.normals;
		
		//variable definitions
		int triangleCount = triangles.Length;
		int vertexCount = vertices.Length;
		
		Vector3[] tan1 = new Vector3[vertexCount];
		Vector3[] tan2 = new Vector3[vertexCount];
		
		Vector4[] tangents = new Vector4[vertexCount];
		
		for (long a = 0; a < triangleCount; a += 3)
		{
			long i1 = triangles[a + 0];
			long i2 = triangles[a + 1];
			long i3 = triangles[a + 2];
			
			Vector3 v1 = vertices[i1];
			Vector3 v2 = vertices[i2];
			Vector3 v3 = vertices[i3];
			
			Vector2 w1 = uv[i1];
			Vector2 w2 = uv[i2];
			Vector2 w3 = uv[i3];
			
			float x1 = v2.x - v1.x;
			float x2 = v3.x - v1.x;
			float y1 = v2.y - v1.y;
			float y2 = v3.y - v1.y;
			float z1 = v2.z - v1.z;
			float z2 = v3.z - v1.z;
			
			float s1 = w2.x - w1.x;
			float s2 = w3.x - w1.x;
			float t1 = w2.y - w1.y;
			float t2 = w3.y - w1.y;
			
			// The back-row vertices all share UV (0,0), so front-face triangles can have zero UV
			// area; those contribute no tangent direction.
			float uvArea = s1 * t2 - s2 * t1;
			float r = (uvArea == 0.0f) ? 0.0f : 1.0f / uvArea;
			
			Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
			Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
			
			tan1[i1] += sdir;
			tan1[i2] += sdir;
			tan1[i3] += sdir;
			
			tan2[i1] += tdir;
			tan2[i2] += tdir;
			tan2[i3] += tdir;
		}
		
		for (long a = 0; a < vertexCount; a++)
		{
			Vector3 n = normals[a];
			Vector3 t = tan1[a];
			
			Vector3.OrthoNormalize(ref n, ref t);
			tangents[a].x = t.x;
			tangents[a].y = t.y;
			tangents[a].z = t.z;
			
			// w is -1 when the cross product of n and t points away from the accumulated
			// bitangent, otherwise 1.
			tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
		}
		
		mesh.tangents = tangents;
	}

	void Awake() {
		DoInits();
		// Ripples start stopped. waterRipples stays null if waterRipplePrefab is unset.
		if (waterRipples != null) {
			waterRipples.Stop(true);
		}
	}

	void Update () {
		// The splash cooldown runs down even while the water is off-screen.
		if(nextSplashIn > 0) {
			nextSplashIn -= BbTime.deltaTime();
		}

		// When no camera renders the mesh the wave simulation is skipped entirely.
		if (!meshRenderer.isVisible) {
			return;
		}

		simCounter += BbTime.deltaTime();
		if(simCounter >= simShouldDeltaTime) {
			
			// Phase advances at 5 per time unit of accumulated time and wraps after a full cycle.
			_phase += simCounter * 5;
			if(_phase > MyHelper.Pi2) {
				_phase -= MyHelper.Pi2;
			}
			int i = 0;
			for (int z = 0; z < depthVertexCount; z++) {
				for(int x = 0; x < widthVertexCount; x++) {
					i = x + z * widthVertexCount;
					// Only surface rows move, and the extra bottom row stays at -depth. Sin and
					// cos each lie in -1..1, so with strength 0.06 heights stay within ±0.12.
					vertices[i].y = (Mathf.Sin(_phase + x * 1.5f + z * 0.2f) + Mathf.Cos(_phase + z * 1.5f)) * strength;
				}
			}
			
			mesh.vertices = vertices;
			// Leaves simCounter at 0.03333 minus the elapsed time: after 0.04 it becomes about
			// -0.0067, so the next step waits for roughly 0.04 more.
			simCounter = simShouldDeltaTime - simCounter;
		}
	}

	/// <summary>
	/// Ripples go to the player's x and z, half the wave strength above the surface (0.03 by
	/// default).
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		_triggerAction(other);
		SpitNRun.Player player = other.GetComponentInParent<SpitNRun.Player>();
		if (player && this.waterRipples != null) {
			Vector3 pos = player.transform.position;
			pos.y = this.transform.position.y + strength * 0.5f;
			this.waterRipples.transform.position = pos;
			if (!this.waterRipples.isPlaying) {
				this.waterRipples.Play(true);
			}
		}
	}

	/// <summary>
	/// Called on both enter and exit. One 0.25 cooldown is shared by all bodies, SwimmingEnemy
	/// bodies never splash, and the cooldown restarts even when the body is too light for any
	/// splash.
	/// </summary>
	private void _triggerAction(Collider2D other) {
		// Create splash effect
		if(nextSplashIn <= 0) {
			SwimmingEnemy swimmer = other.GetComponentInParent<SwimmingEnemy>();
			if (!swimmer) {
				Rigidbody2D rb2d = other.GetComponentInParent<Rigidbody2D>();
				if(rb2d != null) {
					Vector3 pos = new Vector3(other.transform.position.x, this.transform.position.y + 0.02f, 0);
					// A large splash needs mass above 0.99 and vertical speed above 9 either way;
					// mass 1 moving at 10 gets it, at 8 only the small one.
					if (rb2d.mass > 0.99f &&
					    Mathf.Abs(rb2d.velocity.y) > 9f) {
						GameManager.createWaterSplashAtPosition(pos);
					} else if (rb2d.mass > 0.001f) {
						GameManager.createWaterSplashSmallAtPosition(pos);
					}
					nextSplashIn = 0.25f;
				}
			}
		}
		// Notify shots entering the water
		SpitNRun.Shot shot = other.GetComponent<SpitNRun.Shot>();
		if(shot) {
			shot.enteredWaterSurface();
		}
	}

	void OnTriggerStay2D (Collider2D other) {
		SpitNRun.Player player = other.GetComponentInParent<SpitNRun.Player>();
		if (player) {
			Vector3 pos = player.transform.position;
			pos.y = this.transform.position.y + strength * 0.5f;
			if (this.waterRipples != null) {
				this.waterRipples.transform.position = pos;
				if (!this.waterRipples.isPlaying) {
					this.waterRipples.Play(true);
				}
			}
			player.isInWater = true;
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		_triggerAction(other);
		SpitNRun.Player player = other.GetComponentInParent<SpitNRun.Player>();
		if (player) {
			if (this.waterRipples != null) {
				this.waterRipples.Stop(true);
				this.waterRipples.Clear();
			}
			player.isInWater = false;
		}
	}

	void OnDrawGizmos () {
		Gizmos.color = new Color(0f, 1f, 1f, 0.25f);
		Matrix4x4 mat = Matrix4x4.TRS(this.transform.position, this.transform.rotation, this.transform.lossyScale);
		Gizmos.matrix = mat;
		Gizmos.DrawCube(new Vector3(size.x * 0.5f, -depth * 0.5f, size.y * 0.5f), new Vector3(size.x, depth, size.y));
		Gizmos.color = new Color(1f, 1f, 1f, 0.25f);
		Gizmos.DrawWireCube(new Vector3(size.x * 0.5f, -depth * 0.5f, size.y * 0.5f), new Vector3(size.x, depth, size.y));
	}
	
	void OnDrawGizmosSelected () {
		Gizmos.color = new Color(1f, 1f, 1f, 0.9f);
		Matrix4x4 mat = Matrix4x4.TRS(this.transform.position, this.transform.rotation, this.transform.lossyScale);
		Gizmos.matrix = mat;
		Gizmos.DrawCube(new Vector3(size.x * 0.5f, 0.01f, size.y * 0.5f), new Vector3(size.x, 0.01f, size.y));

		Gizmos.color = new Color(1f, 1f, 1f, 1f);
		Gizmos.DrawCube(new Vector3(gridDistance * 0.5f, 0.01f, gridDistance * 0.5f), new Vector3(gridDistance, 0.01f, gridDistance));
	}
}
