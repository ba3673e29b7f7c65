/*
 * Builds a custom player texture off screen. The base texture for the chosen gender is blitted
 * into a render texture. Tinted regions of an overlay texture are then drawn over it as quads in a
 * hidden scene, rendered by a disabled orthographic camera, and read back into a new Texture2D.
 * __init loads the resources and builds the camera and scene root once. getTextureFromConfig adds
 * quads through the Add helpers, renders them, removes them and restores the previously active
 * render texture. All state is static and shared by every call.
 */
using UnityEngine;
using System.Collections.Generic;
using SpitNRun;

public class PlayerTextureGenerator {

	/// <summary>
	/// Textures and the combine material are filled by __init from Resources and reused by every
	/// later call.
	/// </summary>
	static Texture2D boyBaseTex;
	static Texture2D boyOverlay;
	
	static Texture2D girlBaseTex;
	static Texture2D girlOverlay;
	
	static Material combineMaterial;
	
	/// <summary>
	/// The hidden scene lives on this layer, and the camera's culling mask sees only this layer, so
	/// nothing else in the game is drawn into the texture.
	/// </summary>
	static int usedLayer = 31;
	/// <summary>
	/// The camera's far clip is farPlane + 1, which is 101, so the overlay depths of 50, 80 and 90
	/// stay inside the view.
	/// </summary>
	static int farPlane = 100;
	
	static Camera renderCamera = null;
	static GameObject overlaySceneObject;
	
	/// <summary>
	/// Rects are in normalised texture coordinates, mostly pixel values divided by 1024. Src picks
	/// a region of the overlay texture and Trg places that region on the result texture.
	/// </summary>
	static Rect _uniWristBandSrc = new Rect(
		0.0f,
		75.0f / 1024,
		235.0f / 1024,
		166.0f / 1024
	);
	
	static Rect _uniWristBandTrg = new Rect(
		0.0f,
		75.0f / 1024,
		235.0f / 1024,
		166.0f / 1024
	);
	
	static Rect _uniShoeSrc = new Rect(
		294.0f / 1024,
		30.0f / 1024,
		316.0f / 1024,
		327.0f / 1024
	);
	
	/// <summary>
	/// The target can differ from the source, so a region can be drawn at a different spot than
	/// where it sits in the overlay texture.
	/// </summary>
	static Rect _uniShoeTrg = new Rect(
		0.2049f,
		0.021f,
		316.0f / 1024,
		327.0f / 1024
	);
	
	static Rect _uniShoeSoleSrc = new Rect(
		658.0f / 1024,
		450.0f / 1024,
		344.0f / 1024,
		142.0f / 512
	);
	
	static Rect _uniShoeSoleTrg = new Rect(
		0.189f,
		0.0f,
		344.0f / 1024,
		142.0f / 512
	);
	
	static Rect _uniShortColorSrc = new Rect(
		34.0f / 1024,
		342.0f / 1024,
		368.0f / 1024,
		165.0f / 512
	);
	
	static Rect _uniShortColorTrg = new Rect(
		-0.005f,
		479.0f / 1024,
		0.36f,
		0.325f
	);
	
	static Rect _uniShortCenterSrc = new Rect(
		178.0f / 1024,
		722.0f / 1024,
		364.0f / 1024,
		302.0f / 1024
	);
	
	static Rect _uniShortCenterTrg = new Rect(
		-0.005f,
		0.512f,
		364.0f / 1024,
		0.297f
	);
	
	static Rect _uniShirtASrc = new Rect(
		662.0f / 1024,
		775.0f / 1024,
		362.0f / 1024,
		249.0f / 1024
	);
	
	static Rect _uniShirtBSrc = new Rect(
		662.0f / 1024,
		163.0f / 1024,
		252.0f / 1024,
		203.0f / 1024
	);
	
    static Rect _uniShirtATrg = new Rect(
		0,
		775.0f / 1024,
		362.0f / 1024,
		249.0f / 1024
	);
	
	static Rect _uniShirtBTrg = new Rect(
		0,
		163.0f / 1024,
		252.0f / 1024,
		203.0f / 1024
	);
	
	static Rect _girlClothASrc = new Rect(
		0,
		479.0f / 1024,
		359.0f / 1024,
		545.0f / 1024
	);
	
	static Rect _girlClothBSrc = new Rect(
		0,
		114.0f / 1024,
		358.0f / 1024,
		365.0f / 1024
	);
	
	static Rect _girlGloveSrc = new Rect(
		50.0f / 1024,
		28.0f / 1024,
		196.0f / 1024,
		82.0f / 1024
	);
	
	static Rect _uniHairASrc = new Rect(
		0.0f / 512 + 361.0f / 1024,
		318.0f / 1024,
		663.0f / 1024,
		706.0f / 1024
	);
		
	static Rect _uniHairBSrc = new Rect(
		796.0f / 1024,
		0.0f,
		228.0f / 1024,
		223.0f / 1024
	);
	
	static Rect _girlKnotASrc = new Rect(
		535.0f / 1024,
		0.0f,
		255.0f / 1024,
		315.0f / 1024
	);
	
	static Rect _girlKnotBSrc = new Rect(
		0.0f / 512 + 343.0f / 1024,
		22.0f / 1024,
		194.0f / 1024,
		280.0f / 1024
	);
		
	static Rect _girlClothATrg = new Rect(
		0,
		479.0f / 1024,
		359.0f / 1024,
		545.0f / 1024
	);
	
	static Rect _girlClothBTrg = new Rect(
		0,
		528.0f / 1024,
		358.0f / 1024,
		365.0f / 1024
	);
	
	static Rect _girlGloveTrg = new Rect(
		50.0f / 1024,
		28.0f / 1024,
		196.0f / 1024,
		82.0f / 1024
	);
	
	static Rect _uniHairATrg = new Rect(
		0.0f / 512 + 361.0f / 1024,
		318.0f / 1024,
		663.0f / 1024,
		706.0f / 1024
	);
		
	static Rect _uniHairBTrg = new Rect(
		796.0f / 1024,
		0.0f,
		228.0f / 1024,
		223.0f / 1024
	);
	
	static Rect _girlKnotATrg = new Rect(
		595.0f / 1024,
		0.0f,
		255.0f / 1024,
		315.0f / 1024
	);
	
	static Rect _girlKnotBTrg = new Rect(
		563.0f / 1024,
		22.0f / 1024,
		194.0f / 1024,
		280.0f / 1024
	);
	
	
	/// <summary>
	/// Each overlay gets its own clone of the combine material, so its texture and _HSVOffset are
	/// set without changing the shared material.
	/// </summary>
	private static Material createMaterial(Texture2D tex, Vector3 hsvOffset)
	{
		Material newMaterial = new Material(combineMaterial);
		newMaterial.mainTexture = tex;
		newMaterial.SetVector("_HSVOffset", hsvOffset);
		
		return newMaterial;
	}
	
	private static void AddBoyWristBand(Vector3 hsvOffset)
	{
		addOverlay(_uniWristBandSrc, _uniWristBandTrg, 90.0f, createMaterial (boyOverlay, hsvOffset));
	}
	
	private static void AddUniShoe(Vector3 hsvOffset)
	{
		// A zero offset adds no quad and leaves the base texture's pixels in that region. This
		// holds for shoe, sole, shorts, hair, tail and girl cloth. Wristband, glove, shirt and
		// knots are drawn with any offset.
		if (hsvOffset != Vector3.zero)
			addOverlay(_uniShoeSrc, _uniShoeTrg, 90.0f, createMaterial (boyOverlay, hsvOffset));
	}
	
	private static void AddUniSole(Vector3 hsvOffset)
	{
		if (hsvOffset != Vector3.zero)
			addOverlay(_uniShoeSoleSrc, _uniShoeSoleTrg, 80.0f, createMaterial (boyOverlay, hsvOffset));
	}
	
	private static void AddBoyShortColor(Vector3 hsvOffset)
	{
		if (hsvOffset != Vector3.zero)
			addOverlay(_uniShortColorSrc, _uniShortColorTrg, 90.0f, createMaterial (boyOverlay, hsvOffset));
	}
	
	private static void AddBoyShortCenter(Vector3 hsvOffset)
	{
		if (hsvOffset != Vector3.zero)
			addOverlay(_uniShortCenterSrc, _uniShortCenterTrg, 80.0f, createMaterial (boyOverlay, hsvOffset));
	}
	
	private static void AddBoyShirt(Vector3 hsvA, Vector3 hsvB)
	{
		addOverlay(_uniShirtASrc, _uniShirtATrg, 50.0f, createMaterial (boyOverlay, hsvA));
		addOverlay(_uniShirtBSrc, _uniShirtBTrg, 50.0f, createMaterial (boyOverlay, hsvB));
	}
	
	private static void AddUniHair(Vector3 hsvOffset)
	{
		// Hair and tail sample girlOverlay for either gender.
		if (hsvOffset != Vector3.zero)
			addOverlay(_uniHairASrc, _uniHairATrg, 90.0f, createMaterial (girlOverlay, hsvOffset));
	}
	
	private static void AddUniTail(Vector3 hsvOffset)
	{
		if (hsvOffset != Vector3.zero)
			addOverlay(_uniHairBSrc, _uniHairBTrg, 80.0f, createMaterial (girlOverlay, hsvOffset));
	}
	
	private static void AddGirlGlove(Vector3 hsvOffset)
	{
		addOverlay(_girlGloveSrc, _girlGloveTrg, 90.0f, createMaterial (girlOverlay, hsvOffset));
	}
	
	private static void AddGirlClothA(Vector3 hsvOffset)
	{
		if (hsvOffset != Vector3.zero)
			addOverlay(_girlClothASrc, _girlClothATrg, 90.0f, createMaterial (girlOverlay, hsvOffset));
	}
	
	private static void AddGirlClothB(Vector3 hsvOffset)
	{
		if (hsvOffset != Vector3.zero)
			addOverlay(_girlClothBSrc, _girlClothBTrg, 80.0f, createMaterial (girlOverlay, hsvOffset));
	}
	
	private static void AddGirlKnotA(Vector3 hsvOffset)
	{
		addOverlay(_girlKnotASrc, _girlKnotATrg, 90.0f, createMaterial (girlOverlay, hsvOffset));
	}
	
	private static void AddGirlKnotB(Vector3 hsvOffset)
	{
		addOverlay(_girlKnotBSrc, _girlKnotBTrg, 80.0f, createMaterial (girlOverlay, hsvOffset));
	}
	
	/// <summary>
	/// Runs once, using the existing camera (Unity's null check) as the marker. DontDestroyOnLoad
	/// keeps the scene root and its camera across scene loads.
	/// </summary>
	static void __init ()
	{
		if (renderCamera)
			return;
		
		overlaySceneObject = new GameObject("X_PlayerTexGenerator");
		overlaySceneObject.layer = usedLayer;
		Object.DontDestroyOnLoad(overlaySceneObject);
		
		boyBaseTex = (Texture2D)Resources.Load("pTex_boy_base", typeof(Texture2D));
		boyOverlay = (Texture2D)Resources.Load("pTex_boy_overlay", typeof(Texture2D));
		
		
		girlBaseTex = (Texture2D)Resources.Load("pTex_girl_base", typeof(Texture2D));
		girlOverlay = (Texture2D)Resources.Load("pTex_girl_overlay", typeof(Texture2D));
		
		// The textures must be loaded before the camera is set up, because the renderTexture
		// getter returns null until boyBaseTex exists.
		combineMaterial = Resources.Load<Material>("PlayerCombineMat");
		
		renderCamera = overlaySceneObject.AddComponent<Camera>();
		renderCamera.targetTexture = renderTexture;
		// The camera doesn't clear, so the blitted base texture stays under the overlays and the
		// background colour is never used.
		renderCamera.clearFlags = CameraClearFlags.Nothing;
		renderCamera.backgroundColor = Color.green;
		// The camera is disabled so it renders only on the explicit Render call in
		// getTextureFromConfig.
		renderCamera.enabled = false;
		renderCamera.depth = -100.0f;
		renderCamera.cullingMask = 1 << usedLayer;
		renderCamera.orthographic = true;
		// Size 1 gives a view from -1 to 1 vertically. This matches the x*2-1 mapping in
		// addOverlay when the render texture is square.
		renderCamera.orthographicSize = 1.0f;
		renderCamera.nearClipPlane = 0.0f;
		renderCamera.farClipPlane = farPlane + 1.0f;
	}
	
	private static void clearRenderScene()
	{
		List<GameObject> gameObjects = new List<GameObject>();
	
		// Children are collected first, because destroying them while iterating the transform
		// would change the collection being walked.
		foreach (Transform child in overlaySceneObject.transform)
		{
			gameObjects.Add(child.gameObject);
		}
		
		// DestroyImmediate removes the quads before the next call adds its own, so overlays from
		// one config never show up in the next texture.
		gameObjects.ForEach(child => GameObject.DestroyImmediate(child));
	}
	
	private static void addOverlay(Rect srcRect, Rect trgRect, float depth, Material mat)
	{
		GameObject overlay = new GameObject();
		overlay.transform.parent = overlaySceneObject.transform;
		overlay.layer = usedLayer;
		
		MeshRenderer meshRend = overlay.AddComponent<MeshRenderer>();
		meshRend.sharedMaterial = mat;
		
		MeshFilter meshFilter = overlay.AddComponent<MeshFilter>();
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[4];
		// Maps the target rect from 0..1 to -1..1 camera space; for example, xMin 0.25 becomes
		// -0.5. Corners go bottom-left, top-left, top-right, bottom-right.
		vertices[0] = new Vector3(trgRect.xMin * 2 - 1, trgRect.yMin * 2 - 1, depth);
		vertices[1] = new Vector3(trgRect.xMin * 2 - 1, trgRect.yMax * 2 - 1, depth);
		vertices[2] = new Vector3(trgRect.xMax * 2 - 1, trgRect.yMax * 2 - 1, depth);
		vertices[3] = new Vector3(trgRect.xMax * 2 - 1, trgRect.yMin * 2 - 1, depth);
		
		Vector2[] uv = new Vector2[4];
		// UVs use the same corner order, so the source region lands on the target unflipped.
		uv[0] = new Vector2(srcRect.xMin, srcRect.yMin);
		uv[1] = new Vector2(srcRect.xMin, srcRect.yMax);
		uv[2] = new Vector2(srcRect.xMax, srcRect.yMax);
		uv[3] = new Vector2(srcRect.xMax, srcRect.yMin);
		
		// Both triangles wind clockwise as seen by a camera looking along +z, which Unity treats
		// as the front face.
		int[] triangles = {0, 1, 2, 0, 2, 3};
		
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.SetTriangles(triangles, 0);
		mesh.Optimize();
		
		meshFilter.mesh = mesh;
	}
	
	static RenderTexture __renderTexture = null;
	static RenderTexture renderTexture 
	{
		get 
		{	
			// Returns null until __init has loaded boyBaseTex.
			if (boyBaseTex == null) return null;
			if (__renderTexture == null)
			{
				// Sized from the boy base texture for both genders, with no depth buffer.
				__renderTexture = new RenderTexture(boyBaseTex.width, boyBaseTex.height, 0, RenderTextureFormat.ARGB32);
				__renderTexture.Create();
			} else if (!__renderTexture.IsCreated())
			{
				__renderTexture.Create();
			}
			
			return __renderTexture;
		}
	}
	
	public static Texture2D getTextureFromConfig(PlayerCustomization cust)
	{
		__init ();
		
		// The caller's active render texture is saved here and restored at the end, so its
		// rendering state is unchanged.
		RenderTexture oldRenderTexture = RenderTexture.active;
		// ReadPixels below reads from the active render texture, so this one must be active when
		// it runs.
		RenderTexture.active = renderTexture;
		
		Texture2D baseTex = cust.gender == Gender.Boy ? boyBaseTex : girlBaseTex;
		Graphics.Blit(baseTex, renderTexture);
		
		// A null config section is skipped, and its parts keep the base texture's colours.
		if (cust.hairConfig != null)
		{
			AddUniHair(cust.hairConfig.hsvHair);
			AddUniTail(cust.hairConfig.hsvHair);
		}
		
		if (cust.shortConfig != null)
		{
			if (cust.gender == Gender.Boy)
			{
				AddBoyShortColor(cust.shortConfig.hsvShortA);
				AddBoyShortCenter(cust.shortConfig.hsvShortB);
			}
			else
			{
				AddGirlClothA(cust.shortConfig.hsvShortA);
				AddGirlClothB(cust.shortConfig.hsvShortB);
			}
		}
		
		if (cust.handConfig != null)
		{
			if (cust.gender == Gender.Boy)
				AddBoyWristBand(cust.handConfig.hsvHand);
			else
				AddGirlGlove(cust.handConfig.hsvHand);
		}
		
		if (cust.shoeConfig != null)
		{
			AddUniShoe(cust.shoeConfig.hsvShoeA);
			AddUniSole(cust.shoeConfig.hsvShoeB);
		}
		
		
		renderCamera.Render();
		clearRenderScene();
		
		// RGB24 drops alpha; the texture is linear and has no mipmaps. Each call returns a new
		// texture that the caller owns.
		Texture2D resultTex = new Texture2D(baseTex.width, baseTex.height, TextureFormat.RGB24, false, true);
		resultTex.ReadPixels(new Rect(0, 0, baseTex.width, baseTex.height), 0, 0);
		resultTex.anisoLevel = 5;
		resultTex.filterMode = FilterMode.Bilinear;
		resultTex.wrapMode = TextureWrapMode.Clamp;
		resultTex.Apply();
		
		// The contents are no longer needed, and the next call blits the base texture again
		// anyway.
		renderTexture.DiscardContents();
		RenderTexture.active = oldRenderTexture;
		
		return resultTex;
	}
}
