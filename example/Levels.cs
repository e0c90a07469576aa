/*
 * Registers three level builders under the names Boot, Game and Pools, and each builds its level
 * from plain objects made by the helpers Obj, Solid and Text, then wires the new components'
 * fields by hand. Register must run before Engine.Load, which looks the name up in Engine.levels,
 * so an unregistered name throws KeyNotFoundException. The builders run while Engine.Load holds
 * back Awake, so every field set after AddComponent is in place before any Awake runs. Obstacle,
 * Ground and AdWindow hand their finished trees to Engine.Prefab, which takes them out of the
 * level so that only copies made by Instantiate act in play.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Builds the game's levels in code, as Unity would load its scenes; the start and the tests share
/// it. There is no art.
/// </summary>
public static class Levels
{
	public static void Register()
	{
		// Keys must match the names passed to Engine.Load or Application.LoadLevel; assigning
		// again replaces a builder rather than adding a second one.
		Engine.levels["Boot"] = BuildBoot;
		Engine.levels["Game"] = BuildGame;
		Engine.levels["Pools"] = BuildPools;
	}

	static GameObject Obj(string name, string tag = "Untagged", Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.tag = tag;
		// The parent is set while the new object still sits at the origin, so x and y below end up
		// relative to that parent, as with pipeTop at y 260 inside its obstacle.
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3(x, y, 0);
		// An object built inactive is passed over when Load wakes the level, and its behaviours
		// get Awake only once SetActive(true) is called later.
		gameObject.SetActive(active);
		return gameObject;
	}

	static GameObject Solid(string name, string tag, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject gameObject = Obj(name, tag, parent, x, y);
		// Engine.Touch hands each side the other's Collider, so an object without one would
		// receive null in its trigger message.
		gameObject.AddComponent<Collider>();
		return gameObject;
	}

	static tk2dTextMesh Text(string name, Transform parent = null, bool active = true)
	{
		return Obj(name, parent: parent, active: active).AddComponent<tk2dTextMesh>();
	}

	static void BuildBoot()
	{
		Obj("Boot").AddComponent<Boot>().TapMsg = Obj("TapMsg", active: false);
	}

	static void BuildGame()
	{
		// With this gravity, each frame adds -800/60, about -13.3, to the y velocity of every
		// active non-kinematic body that uses gravity.
		Physics.gravity = new Vector3(0, -800, 0);
		// The pool's name is left empty, so SpawnPool.Awake takes the object's name, AssetsPool,
		// as the key in PoolManager.Pools.
		Obj("AssetsPool").AddComponent<SpawnPool>();
		GameObject manager = Obj("GameManager");
		WorldGenerator world = manager.AddComponent<WorldGenerator>();
		world.CenterAnchor = Obj("CenterAnchor").transform;
		world.obstaclePrefab = new[] { Obstacle() };
		// The three ground prefabs differ only in their names, ground0 to ground2.
		world.groundPrefab = new[] { Ground(0), Ground(1), Ground(2) };
		GameManager game = manager.AddComponent<GameManager>();
		game.CenterCam = Obj("CenterCam");
		game.CenterCam.AddComponent<tk2dCameraAnchor>();
		game.textScore = Text("textScore", active: false);
		game.tapToStart = Obj("tapToStart", active: false);
		game.GameOver = Obj("GameOver", active: false);
		game.textGameOverScore = Text("textGameOverScore", game.GameOver.transform);
		game.textGameOverBestScore = Text("textGameOverBestScore", game.GameOver.transform);
		game.centerObject = Obj("centerObject").transform;
		game.mainMenu = Obj("mainMenu");
		game.shareMenu = Obj("shareMenu", active: false);
		manager.AddComponent<InputScript>().gameManager = game;
		GameObject player = Solid("Player", "Player", x: -65);
		// Solid already placed the player at x -65; this adds z -1 and leaves x and y unchanged.
		player.transform.localPosition += new Vector3(0, 0, -1);
		// Being kinematic keeps the player out of Engine.Frame's gravity and velocity step.
		player.AddComponent<Rigidbody>().isKinematic = true;
		player.AddComponent<Player>();
		Solid("DeleteSensor", "Untagged", x: -480).AddComponent<DeleteSensor>();
		AdWindow();
	}

	static Transform Obstacle()
	{
		GameObject obstacle = Solid("obstacle", "sensorObstacle");
		obstacle.AddComponent<HurdleMovement>();
		GameObject scoreZone = Solid("scoreZone", "scoreZone", obstacle.transform);
		Obj("CollectObj", parent: scoreZone.transform);
		// This reference points inside the prefab; Instantiate redirects it to the copy's own
		// scoreZone.
		obstacle.AddComponent<CollectObj>().obj = scoreZone;
		Solid("pipeTop", "obstacle", obstacle.transform, 0, 260);
		Solid("pipeBottom", "obstacle", obstacle.transform, 0, -260);
		// After this, GameObject.Find no longer sees the obstacle and Load does not wake it.
		Engine.Prefab(obstacle);
		return obstacle.transform;
	}

	static Transform Ground(int type)
	{
		GameObject ground = Solid("ground" + type, "sensorGround");
		ground.AddComponent<HurdleMovement>();
		Solid("ground", "ground", ground.transform, 0, -240);
		Engine.Prefab(ground);
		return ground.transform;
	}

	// The promo window; its position and insets are in screen fractions and pixels.
	static void AdWindow()
	{
		GameObject window = Obj("AdWindow");
		WelcomeWindow welcome = window.AddComponent<WelcomeWindow>();
		welcome.bg = Obj("bg", parent: window.transform);
		welcome.bg.AddComponent<GUITexture>();
		welcome.centerObject = Obj("centerObject", parent: window.transform);
		// These are screen fractions. With the 640 by 960 screen and the inset below, HitTest
		// accepts x from 224 to 288 and y from 256 to 320, since 0.4·640−32=224 and
		// 0.3·960−32=256.
		welcome.btnClose = Obj("btnClose", parent: window.transform, x: 0.4f, y: 0.3f);
		GUITexture close = welcome.btnClose.AddComponent<GUITexture>();
		close.pixelInset = new Rect(-32, -32, 64, 64);
		close.enabled = false;
		// Registering the window under AdWindow lets Resources.Load return it; nothing of it stays
		// in the level.
		Engine.Prefab(window, "AdWindow");
	}

	static void BuildPools()
	{
		Obj("OnCreatedDelegateExample").AddComponent<OnCreatedDelegateExample>();
		GameObject audio = Obj("Audio");
		audio.AddComponent<SpawnPool>();
		GameObject sound = Obj("sound");
		sound.AddComponent<OnSpawnedExample>();
		// The pool's prefab is the AudioSource component, and SpawnPool.Spawn takes that
		// component's transform to make or reuse a copy.
		audio.AddComponent<ReallySimpleAudioSpawner>().prefab = sound.AddComponent<AudioSource>();
		Engine.Prefab(sound);
		GameObject particles = Obj("Particles");
		particles.AddComponent<SpawnPool>();
		GameObject emitter = Obj("emitter");
		emitter.AddComponent<OnSpawnedExample>();
		ParticleSystem prefab = emitter.AddComponent<ParticleSystem>();
		Engine.Prefab(emitter);
		ReallySimpleParticleSpawner spawner = particles.AddComponent<ReallySimpleParticleSpawner>();
		// This must equal the pool's name, which SpawnPool.Awake takes from the object named
		// Particles.
		spawner.poolName = "Particles";
		spawner.prefab = prefab;
		ParticleWaitTest waitTest = particles.AddComponent<ParticleWaitTest>();
		waitTest.particlesPoolName = "Particles";
		waitTest.particleSystemPrefab = prefab;
	}
}
