using System;
using SpitNRun;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The level select, one placeholder level under every level name, the intro and the outro,
	/// and the Resources the level code loads by name. Objects are set up before they wake, as a
	/// scene's objects hold their fields before Awake.
	/// </summary>
	public static partial class Scenes
	{
		static readonly string[] playerTextures = { "pTex_boy_base", "pTex_boy_overlay", "pTex_girl_base", "pTex_girl_overlay" };
		static readonly string[] blankEffects = { "GetPowerupEffect", "EnemyDead", "PlayerDead", "PlayerHit", "ShotHit", "WaterSplash",
			"WaterSplashBarrel", "WaterSplashSmall", "WaterCheckpoint", "CannonBallExplosion", "IceCrack" };
		static readonly string[] playerBones = { "rootHead", "rootShoulder", "rootBreast", "rootLeftArm", "rootRightArm", "rootUpperJar", "rootLowerJar", "animationRoot" };
		static readonly string[] playerClips = { "PlayerWalkCycle", "PlayerPushCycle", "PlayerPullCycle", "PlayerJumpUpCycle", "PlayerJumpDownCycle",
			"PlayerIdle", "PlayerDamage", "PlayerDead", "PlayerDeadBack", "PlayerWalkCycleWater", "PlayerSpit", "PlayerSpitCollect", "PlayerIdleQuestion",
			"PlayerIdleImpatient", "PlayerLanding", "PlayerPrepareLanding", "PlayerIdleQuestionRight", "PlayerIdleImpatientRight", "PlayerIdleStretch" };
		static readonly string[] skeletonClips = { "skWalk", "skAttack", "skDeath", "skIdle", "skLaugh", "skRun", "skScare", "skScream" };

		/// <summary>The pickups of a level in a row, from x = 4 every 2 units, each with its own id.</summary>
		static readonly Type[] levelPickups = { typeof(StarPowerup), typeof(KeyPowerup), typeof(LifePowerup), typeof(EnergyPowerup), typeof(DrinkPowerup), typeof(SkillPowerup) };
		static readonly LevelType[] selectPortals = { LevelType.LevelForrest_A, LevelType.LevelForrest_B };
		static GatePanel __gatePanel;

		static partial void RegisterLevels()
		{
			__gatePanel = null;
			foreach (string texture in playerTextures)
			{
				EngineDriver.RegisterResource(texture, new Texture2D(1, 1, TextureFormat.RGB24, false, false) { name = texture });
			}
			EngineDriver.RegisterResource("PlayerCombineMat", Blank());
			Resource("PlayerBreathe", typeof(ParticleSystem));
			Resource("KillPosMarker", typeof(ParticleSystem));
			foreach (string effect in blankEffects)
			{
				Resource(effect);
			}
			MeshModel(Resource("PlayerShot", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ParticleSystem), typeof(Shot)).transform);
			MeshModel(Resource("CannonBall", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(CannonBall)).transform);
			// the spit's collider is off until its clip's event turns it on
			CircleCollider2D spit = Resource("SpiderSpit", typeof(ParticleSystem), typeof(CircleCollider2D), typeof(DeadZone), typeof(SpiderSpit)).GetComponent<CircleCollider2D>();
			spit.isTrigger = true;
			spit.enabled = false;

			EngineDriver.RegisterScene(LevelData.getSceneName(LevelType.SelectLevel), BuildSelectLevel);
			for (LevelType t = LevelType.LevelForrest_A; t <= LevelType.LevelEnd_A; t++)
			{
				LevelType level = t;
				EngineDriver.RegisterScene(LevelData.getSceneName(t), () => BuildLevel(level));
			}
			EngineDriver.RegisterScene(GameManager.introSceneName, BuildIntro);
			EngineDriver.RegisterScene(GameManager.outroSceneName, BuildOutro);
		}

		/// <summary>The map: two portals, the tutorial blocker between them, a key, a start and one more checkpoint.</summary>
		static void BuildSelectLevel()
		{
			AddWorld();
			AddCheckpoint(CheckpointType.Start, 0f);
			AddCheckpoint(CheckpointType.Default, 20f);
			AddPickup(typeof(KeyPowerup), 3f, 1);

			Canvas canvas = Build.Add<Canvas>("InGameCanvas");
			if (!__gatePanel) __gatePanel = GatePanelPrefab();
			for (int i = 0; i < selectPortals.Length; i++)
			{
				GameObject portal = Dormant("Portal" + selectPortals[i], new Vector3(6f + 6f * i, 0f, 0f));
				Trigger(portal, new Vector2(2f, 3f));
				LevelPortal p = portal.AddComponent<LevelPortal>();
				p.targetLevel = selectPortals[i];
				p.gatePanelPrefab = __gatePanel;
				p.inGameCanvas = canvas;
				p.gateObject = Build.Object("Gate", portal.transform);
				p.openEffect = Build.Add<ParticleSystem>("OpenEffect", portal.transform);
				portal.SetActive(true);
			}

			GameObject blocker = Dormant("SelectLevelInitializer", new Vector3(9f, 0f, 0f));
			SelectLevelInitializer init = blocker.AddComponent<SelectLevelInitializer>();
			init.blockerGfx = Build.Object("BlockerGfx", blocker.transform);
			init.blockerCollider = Build.Add<BoxCollider2D>("BlockerCollider", blocker.transform).gameObject;
			init.blockerCollider.GetComponent<BoxCollider2D>().size = new Vector2(1f, 6f);
			blocker.SetActive(true);
		}

		/// <summary>
		/// The placeholder level along the floor: start (x 0), a crate (1.2), the pickups (4 to 14),
		/// a checkpoint (20), a skeleton (30), a deadly pit (50) and the end (60). The skill pickup
		/// holds the four skills in turn from level to level (Refill in the first, Health in the second).
		/// </summary>
		static void BuildLevel(LevelType level)
		{
			AddWorld();
			AddCheckpoint(CheckpointType.Start, 0f);
			AddCheckpoint(CheckpointType.Default, 20f);
			AddCheckpoint(CheckpointType.End, 60f);
			for (int i = 0; i < levelPickups.Length; i++)
			{
				AddPickup(levelPickups[i], 4f + 2f * i, i + 1, (SkillType)(((int)level + 1) % 4));
			}

			GameObject crate = Dormant("Crate", new Vector3(1.2f, 0.5f, 0f), typeof(Rigidbody2D), typeof(BoxCollider2D));
			crate.layer = 16;
			crate.AddComponent<Crate>().shadowTransform = Build.Object("Shadow", crate.transform).transform;
			crate.SetActive(true);

			GameObject skeleton = Dormant("Skeleton", new Vector3(30f, 0f, 0f), typeof(Rigidbody2D));
			Build.Clips(skeleton, skeletonClips);
			skeleton.AddComponent<SkeletonAnimation>();
			MeshModel(skeleton.transform);
			CircleColliderController body = skeleton.AddComponent<CircleColliderController>();
			body.center = Build.Object("Center", skeleton.transform).transform;
			body.center.localPosition = new Vector3(0f, 1f, 0f);
			body.isKillZone = true;
			skeleton.AddComponent<SkeletonWalker>().actionAreaSize = new Vector2(6f, 2f);
			skeleton.SetActive(true);

			GameObject pit = Dormant("Pit", new Vector3(50f, -1f, 0f), typeof(DeadZone));
			pit.GetComponent<DeadZone>().instantDead = true;
			Trigger(pit, new Vector2(4f, 1f));
			pit.SetActive(true);
		}

		/// <summary>The hero and a figure of the other gender, dressed by the intro, and its camera.</summary>
		static void BuildIntro()
		{
			AddMenu();
			Build.Add<IntroManager>("IntroManager");
			foreach (bool hero in new[] { true, false })
			{
				IntroPlayerSet set = Build.Add<IntroPlayerSet>(hero ? "Hero" : "Other");
				set.isHero = hero;
				Model<PlayerCustomizer>("Figure", set.transform);
			}
			Build.Add<IntroCamera>("IntroCamera");
		}

		static void BuildOutro()
		{
			AddMenu();
			Build.Add<OutroManager>("OutroManager");
		}

		/// <summary>What every map and level holds: the menu, the light, the floor, the player and the camera with the sky.</summary>
		static void AddWorld()
		{
			AddMenu();
			Build.Add<BaseDynamicLight>("Light");
			BoxCollider2D floor = Build.Add<BoxCollider2D>("Floor");
			floor.transform.position = new Vector3(30f, -0.5f, 0f);
			floor.size = new Vector2(200f, 1f);

			Player p = Model<Player>("Player");
			GameObject player = p.gameObject;
			player.AddComponent<Rigidbody2D>();
			Build.Clips(player, playerClips);
			player.AddComponent<PlayerAnimation>();
			foreach (string bone in playerBones)
			{
				Transform t = Build.Object(bone, player.transform).transform;
				t.localPosition = new Vector3(0f, 1.5f, 0f);
				typeof(Player).GetField(bone).SetValue(p, t);
			}
			BoxCollider2D body = Build.Add<BoxCollider2D>("Collider", player.transform);
			body.gameObject.layer = 8;
			body.size = new Vector2(0.8f, 1.8f);
			body.center = new Vector2(0f, 0.9f);
			p.shotIndicator = Build.Add<ParticleSystem>("ShotIndicator", player.transform);
			player.SetActive(true);

			GameObject camera = Dormant("LevelCamera", Vector3.zero, typeof(Camera));
			camera.AddComponent<LevelCamera>().envEffects = new ParticleSystem[0];
			Build.Object("Background", camera.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(Background));
			camera.SetActive(true);
		}

		static Checkpoint AddCheckpoint(CheckpointType type, float x)
		{
			GameObject go = Dormant(type + "Checkpoint", new Vector3(x, 0f, 0f));
			Trigger(go, new Vector2(1f, 3f));
			Checkpoint c = go.AddComponent<Checkpoint>();
			c.type = type;
			c.waterPosition = new Vector3(x, 3f, 0f);
			go.SetActive(true);
			return c;
		}

		static void AddPickup(Type type, float x, int id, SkillType skill = SkillType.Health)
		{
			GameObject go = Dormant(type.Name, new Vector3(x, 1f, 0f));
			MeshModel(go.transform);
			Trigger(go, Vector2.one);
			Powerup pickup = (Powerup)go.AddComponent(type);
			pickup.uniqueId = id;
			if (pickup is SkillPowerup skillPickup) skillPickup.skillType = skill;
			go.SetActive(true);
		}

		/// <summary>The panel a portal shows: texts, the unlock, enter and door buttons, faded through its canvas group.</summary>
		static GatePanel GatePanelPrefab()
		{
			GameObject go = Dormant("GatePanel", Vector3.zero, typeof(CanvasGroup));
			GatePanel panel = go.AddComponent<GatePanel>();
			panel.canvas = go.GetComponent<CanvasGroup>();
			panel.infoText = Build.Text("InfoText", go.transform);
			panel.nameText = Build.Text("NameText", go.transform);
			panel.unlockButton = IconButton("Unlock", go.transform);
			panel.enterButton = IconButton("Enter", go.transform);
			panel.additionalButton = IconButton("Door", go.transform);
			return Build.Prefab(panel);
		}

		static UnityEngine.UI.Button IconButton(string icon, Transform parent)
		{
			UnityEngine.UI.Button button = Build.Button(icon + "Button", parent);
			button.gameObject.AddComponent<UnityEngine.UI.Image>().sprite = Icon(icon);
			return button;
		}

		/// <summary>A Resources prefab under its name, its components awake only in its copies.</summary>
		static GameObject Resource(string name, params Type[] components)
		{
			return Build.Prefab(Dormant(name, Vector3.zero, components), name);
		}

		/// <summary>An inactive object in place: its components wake when it is activated.</summary>
		static GameObject Dormant(string name, Vector3 at, params Type[] components)
		{
			GameObject go = Build.Inactive(name);
			go.transform.position = at;
			foreach (Type t in components)
			{
				go.AddComponent(t);
			}
			return go;
		}

		static void Trigger(GameObject go, Vector2 size)
		{
			BoxCollider2D box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
			box.isTrigger = true;
			box.size = size;
		}

		/// <summary>The model a script turns or tints: a mesh renderer child with its own material.</summary>
		static void MeshModel(Transform parent)
		{
			Build.Add<MeshRenderer>("Model", parent).sharedMaterial = Blank();
		}

		static Material Blank()
		{
			return new Material((Shader)null);
		}
	}
}
