/*
 * Builds a four-vertex quad mesh as a background that fills the camera, colored by a bottom-to-top
 * gradient of vertex colors. Start places it one unit inside the parent camera's far clip plane
 * and sizes it to the view there. The static SetColors, SetDefaultColors and StopFading calls set
 * up a timed blend from the current colors to new ones. Update advances that blend with BbTime and
 * writes it to the mesh. The fade state is static and shared, while __instance holds the object
 * last woken, which supplies the default colors.
 */
using UnityEngine;

namespace SpitNRun
{
	[RequireComponent(typeof(MeshFilter))]
	public class Background : MonoBehaviour
	{
		Mesh mesh;
		public float width = 1f;
		public float height = 1f;
		public Vector2 topLeftTexCoord = new Vector2(0f, 0f);
		public Vector2 sizeTexCoord = new Vector2(1f, 1f);
		
		// needed for proper starsky fitting without skewing under device rotations
		// and screen resolution changes...
		Camera cam;
		
		// color things
		public bool isDynamic = true;
		static Background __instance;
		public Color32 defaultTopColor;
		public Color32 defaultBottomColor;
		/// <summary>
		/// Source is where a fade starts, Target where it ends, and Active the color last computed;
		/// Active stays the default Color32 until the first fade runs.
		/// </summary>
		static Color32 _topColorSource;
		static Color32 _topColorTarget;
		static Color32 _topColorActive;
		static Color32 _bottomColorSource;
		static Color32 _bottomColorTarget;
		static Color32 _bottomColorActive;
		
		/// <summary>
		/// -1 means no fade is in progress; 0..1 is the blend position.
		/// </summary>
		static float _colorChangePhase = -1f;
		static float _colorChangeFactor;
		
		
		/// <summary>
		/// Vertices 0 and 1 form the bottom edge and 2 and 3 the top, matching setSize.
		/// </summary>
		void __SetColors(Color32 top, Color32 bottom) {
			
			Color32[] colors = new Color32[4];
			colors[0] = bottom;
			colors[1] = bottom; 
			colors[2] = top; 
			colors[3] = top;
			mesh.colors32 = colors;
		}
		
		/// <summary>
		/// Starts from the colors last shown, so a fade begun in the middle of another one carries
		/// on from there. A time of 0 or less gives factor 0, which makes Update jump to the
		/// target.
		/// </summary>
		public static void SetColors(Color32 top, Color32 bottom, float time=0) {
			
			_topColorSource = _topColorActive;
			_bottomColorSource = _bottomColorActive;
			
			_topColorTarget = top;
			_bottomColorTarget = bottom;
			
			_colorChangePhase = 0f;
			_colorChangeFactor = time > 0f ? (1f / time) : 0f;
			
		}
		
		public static void SetDefaultColors(float time=0) {
			_topColorSource = _topColorActive;
			_bottomColorSource = _bottomColorActive;
			
			// Reads the defaults from __instance, the object last set in Awake.
			_topColorTarget = __instance.defaultTopColor;
			_bottomColorTarget = __instance.defaultBottomColor;
			
			_colorChangePhase = 0f;
			_colorChangeFactor = time > 0f ? (1f / time) : 0f;
		}
		
		public static void StopFading() {
			_colorChangePhase = -1f;
		}
		
		#region Monobehvaiour
		void Awake() {
			__instance = this;
		}
		
		void OnDestroy() {
			__instance = null;
		}
		
		void Start() {
			
			DoInits();
			
			// The parent is expected to carry the camera.
			cam = transform.parent.camera;
			
			transform.localPosition = new Vector3(0, 0, cam.farClipPlane - 1);
			
			float dist = transform.localPosition.z;
			
			float fov = (cam.fieldOfView * Mathf.Deg2Rad);
			// The frustum height at distance d is 2·d·tan(fov/2); e.g. a far plane of 1000 and fov
			// 40 give d 999, height about 727.2 and width about 1090.8 at aspect 1.5, set as 729
			// by 1092.
			float newHeight = dist * Mathf.Tan(fov * 0.5f) * 2f;
			float newWidth = newHeight * cam.aspect;
			setSize(Mathf.Ceil(newWidth) + 1f, Mathf.Ceil(newHeight) + 1f);
			
			// A zero-time fade to the defaults, applied on the first Update.
			SetDefaultColors();
		}
		
		static Color32 InterpolateColor32(Color32 a, Color32 b, float factor) {
			factor = Mathf.Clamp01(factor);
			Color32 r;
			// Linear blend per channel in float, truncated by the byte cast; e.g. 0 to 255 at 0.5
			// gives 127.
			r.r = (byte)((float)a.r + factor * ((float)b.r - (float)a.r));
			r.g = (byte)((float)a.g + factor * ((float)b.g - (float)a.g));
			r.b = (byte)((float)a.b + factor * ((float)b.b - (float)a.b));
			// Alpha is set to 1 out of 255 on every blended color.
			r.a = 1;
			return r;
		}
		
		void Update() {
			// Non-dynamic backgrounds never blend here and keep the colors DoInits set.
			if (!isDynamic || _colorChangePhase < 0f) return;
			
			if (_colorChangeFactor > 0f) {
				_colorChangePhase += _colorChangeFactor * BbTime.deltaTime();
			}
			else {
				// Factor 0 stands for an instant change, reaching the end in one frame.
				_colorChangePhase = 1f;
			}
			
			_topColorActive = InterpolateColor32(_topColorSource, _topColorTarget, _colorChangePhase);
			_bottomColorActive = InterpolateColor32(_bottomColorSource, _bottomColorTarget, _colorChangePhase);
			
			__SetColors(_topColorActive, _bottomColorActive);
			
			// The phase may pass 1, but the blends above are clamped, so the target colors are
			// exact.
			if (_colorChangePhase >= 1f) {
				_colorChangePhase = -1f;
			}
		}
		#endregion
		
		#region Initialization
		protected void DoInits() {
			mesh = new Mesh();
			// The mesh must exist before setSize, which returns early without it; vertices are set
			// before the triangles that index them.
			gameObject.GetComponent<MeshFilter>().mesh = mesh;
			setSize(width, height);
			//--------------------------------------------
			// triangles
			int[] tri = new int[6];
			// Two triangles, (1,0,2) and (1,2,3), split the quad along the diagonal from vertex 1
			// to vertex 2.
			tri[0] = 1;
			tri[1] = 0;
			tri[2] = 2;
			tri[3] = 1;
			tri[4] = 2;
			tri[5] = 3;
			mesh.triangles = tri;
			
			//--------------------------------------------
			// normals
			Vector3[] norms = new Vector3[4];
			norms[0] = Vector3.forward;
			norms[1] = Vector3.forward;
			norms[2] = Vector3.forward;
			norms[3] = Vector3.forward;
			mesh.normals = norms;
			
			//--------------------------------------------
			// UVs
			Vector2[] uv = new Vector2[4];
			// Vertex 0 gets topLeftTexCoord and vertex 3 sizeTexCoord as corner coordinates; the
			// other two mix their x and y.
			uv[0] = new Vector2(topLeftTexCoord.x, topLeftTexCoord.y);
			uv[1] = new Vector2(sizeTexCoord.x, topLeftTexCoord.y);
			uv[2] = new Vector2(topLeftTexCoord.x, sizeTexCoord.y);
			uv[3] = new Vector2(sizeTexCoord.x, sizeTexCoord.y);
			mesh.uv = uv;		
			
			//---------------------------------------------
			// colors
			__SetColors(defaultTopColor, defaultBottomColor);
		}
		
		/// <summary>
		/// Centers the corners on the origin; e.g. w 4 and h 2 give x ±2 and y ±1. Before DoInits
		/// has made the mesh, width and height are not stored either.
		/// </summary>
		public void setSize(float w, float h) {
			if (!mesh) return;
			Vector3[] newVerts = new Vector3[4];
			width = w;
			height = h;
			float halfHeight = height * 0.5f;
			float halfWidth = width * 0.5f;
			newVerts[0] = new Vector3(-halfWidth, -halfHeight, 0);
			newVerts[1] = new Vector3(halfWidth, -halfHeight, 0);
			newVerts[2] = new Vector3(-halfWidth, halfHeight, 0);
			newVerts[3] = new Vector3(halfWidth, halfHeight, 0);
			mesh.vertices = newVerts;
		}
		#endregion
		
		#region Boundaries Debug Gizmo
		void OnDrawGizmosSelected()
		{
		    Gizmos.color = new Color(1,1,1,1);
		    Matrix4x4 rotationMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
			
		    Gizmos.matrix = rotationMatrix;
		    // At least a 1×1 box is drawn, so a zero size still shows when selected.
		    Gizmos.DrawCube(new Vector3(0,0,0), new Vector3(Mathf.Max(width, 1),Mathf.Max(height, 1),0.01f));
			
		}
		#endregion
	}
}
