/*
 * Builds level 0 entirely in code, and the start registers Build as the action Host runs when
 * level 0 loads. Build makes the shared prefabs on its first call only and keeps them in static
 * fields. On every load it then creates the ground, the player, a camera that follows the player,
 * the high-score text, one enemy, nine spawners and the goal. BuildPrefabs must finish before
 * BuildPlayer and the spawners read those fields. Inside it, hitEffect, enemyDeathEffect and
 * styleMaterials are set before Enemy and Melee copy them. Model grows a bone tree under
 * Armature/root from path lists, and later Find calls depend on those paths.
 */
using UnityEngine;

/// <summary>
/// Builds level 0 in code, as a scene would in Unity: the prefabs once, then the ground, camera,
/// player, enemies, spawners and goal each time the level loads. Art is blank: bones are empty
/// objects, clips are blank, materials are plain colours.
/// </summary>
public static class Level
{
	/// <summary>
	/// Each name becomes a blank animation state in Model. The state names that BuildPlayer hands
	/// to PlayerAnimation must appear here, because states are looked up by exactly these strings.
	/// </summary>
	static readonly string[] playerClips = {"look-up", "look-forward", "look-down", "mullet-idle", "run", "idle", "jump", "fall", "dead", "punchdash", "kickflying"};
	static readonly string[] enemyClips = {"move-idle", "move-run", "move-jump", "look-forward", "look-up", "look-down", "attack-idle", "attack-charging"};
	/// <summary>
	/// Bone paths below Armature/root. The last entry must stay, because BuildPlayer finds
	/// spine/spine_001/spine_002/spine_003/head/head_001 to hang the mullet on it.
	/// </summary>
	static readonly string[] playerBones = {"hip-L", "hip-R", "spine/spine_001/spine_002/spine_003/shoulder-L", "spine/spine_001/spine_002/spine_003/shoulder-R", "spine/spine_001/spine_002/spine_003/head/head_001"};
	/// <summary>
	/// Shared leading segments are created only once by Model. For example,
	/// spine/spine_001/spine_003 is reused by seven of these ten paths, while spine_002 appears
	/// only on the head path.
	/// </summary>
	static readonly string[] enemyBones = {"spine/spine_001/spine_003/shoulder-L", "spine/spine_001/spine_003/shoulder-R", "hip-L", "hip-R", "spine/spine_001/spine_002/head", "spine/spine_001/spine_003/head/eye-L", "spine/spine_001/spine_003/head/eye-R", "spine/spine_001/spine_003/head/jaw-upper", "spine/spine_001/spine_003/head/jaw-lower", "spine/spine_001/heliprop_0"};

	/// <summary>
	/// Each of the three arrays has three entries, and index 0 is the colour a part starts with.
	/// Entries 1 and 2 are the same two colours in all three arrays, and only entry 0 differs.
	/// </summary>
	static Material[] shirtMaterials;
	static Material[] mulletMaterials;
	static Material[] styleMaterials;
	static GameObject textPrefab;
	static GameObject hitEffect;
	static GameObject spawnEffect;
	static GameObject playerDeathEffect;
	static GameObject enemyDeathEffect;
	static GameObject shottyPrefab;
	static GameObject laserPrefab;
	static GameObject punchPrefab;
	static GameObject kickPrefab;
	static GameObject shottySuperPrefab;
	static GameObject laserSuperPrefab;
	/// <summary>
	/// The order is shotgun-enemy, laser-enemy, plain-enemy, floater. The numbers in Build's spawn
	/// list index into this array.
	/// </summary>
	static GameObject[] enemyPrefabs;

	public static void Build ()
	{
		// textPrefab acts as the marker that prefabs exist, so later loads reuse the same prefab
		// objects instead of building new ones.
		if (textPrefab == null)
			BuildPrefabs();

		// Centre (185, -5, -15) with size (430, 10, 50) spans x from -30 to 400, y from -10 to 0
		// and z from -40 to 10. The top face is therefore y = 0, where the player, the enemies and
		// the goal stand.
		GameObject theGround = Make("ground", null, new Vector3(185, -5, -15));
		theGround.AddComponent<BoxCollider>().size = new Vector3(430, 10, 50);
		theGround.AddComponent<Ground>();
		theGround.AddComponent<CamGround>();
		theGround.AddComponent<IsTerrain>();

		// The player is built before the camera because the camera's follow target is the player's
		// transform.
		GameObject thePlayer = BuildPlayer();

		GameObject theCamera = Make("camera", null, new Vector3(0, 6, -30));
		theCamera.AddComponent<Camera>();
		theCamera.AddComponent<GroundFollowCam>().followedTransform = thePlayer.transform;

		GameObject theHighScore = Make("high-score", null, new Vector3(0, 8, 0));
		theHighScore.AddComponent<TextMesh>();
		theHighScore.AddComponent<HighScoreDisplay>();

		// One shotgun-enemy is placed at x = 15 at once. Every other enemy waits for its spawner.
		Object.Instantiate(enemyPrefabs[0], new Vector3(15, 0, 0), Quaternion.identity);
		// These are indices into enemyPrefabs: six shotgun-enemies, then one laser-enemy, one
		// floater and one plain-enemy.
		int[] theSpawns = {0, 0, 0, 0, 0, 0, 1, 3, 2};
		for (int i = 0; i < theSpawns.Length; i++)
		{
			// Spawner i sits at x = 45 + 25·i. For example, i = 0 gives x = 45 and i = 8 gives x =
			// 245, so all nine come before the goal at x = 300.
			PlayerTriggeredSpawner theSpawner = Make("spawner", null, new Vector3(45 + 25 * i, 0, 0)).AddComponent<PlayerTriggeredSpawner>();
			theSpawner.detectionRadius = 20;
			theSpawner.spawnEffects = spawnEffect;
			theSpawner.spawnedObject = enemyPrefabs[theSpawns[i]];
		}

		GameObject theGoal = Make("goal", null, new Vector3(300, 0, 0));
		BoxCollider theGoalBox = theGoal.AddComponent<BoxCollider>();
		theGoalBox.isTrigger = true;
		// With centre y 5 and height 10, the trigger spans y from 0 to 10 and x from 299 to 301,
		// standing on the ground's top face.
		theGoalBox.center = new Vector3(0, 5, 0);
		theGoalBox.size = new Vector3(2, 10, 4);
		theGoal.AddComponent<GameWinner>();
	}

	static GameObject BuildPlayer ()
	{
		// This reads the prefab fields, so it is only valid after BuildPrefabs has run.
		GameObject thePlayer = Make("player", null, Vector3.zero);
		CharacterController theController = thePlayer.AddComponent<CharacterController>();
		// The centre is raised by 1 so the controller's volume sits on the player's origin instead
		// of being centred on it.
		theController.center = new Vector3(0, 1, 0);
		Damageable theDamageable = thePlayer.AddComponent<Damageable>();
		theDamageable.team = Team.ePlayer;
		theDamageable.maxHealth = 5;
		PlayerMovementController theMovement = thePlayer.AddComponent<PlayerMovementController>();
		PlayerAnimation theAnimation = thePlayer.AddComponent<PlayerAnimation>();
		PlayerActionController theActions = thePlayer.AddComponent<PlayerActionController>();
		thePlayer.AddComponent<PlayerGameLogic>();
		PlayerHealthHandler theHealth = thePlayer.AddComponent<PlayerHealthHandler>();
		theHealth.hitEffects = hitEffect;
		theHealth.deathEffects = playerDeathEffect;
		TextSpawner theText = thePlayer.AddComponent<TextSpawner>();
		theText.textMeshObject = textPrefab;
		theText.yOffset = 3;
		PlayerHUD theHud = thePlayer.AddComponent<PlayerHUD>();
		theHud.hudSkin = new GUISkin();
		theHud.orangeSkin = new GUISkin();
		theHud.blueSkin = new GUISkin();

		// The feet object is a child at the player's own origin.
		theMovement.groundDetector = Make("feet", thePlayer, Vector3.zero).AddComponent<GroundDetector>();

		GameObject theModel = Model(thePlayer, playerClips, playerBones);
		theMovement.playerModel = theModel;
		theAnimation.playerModel = theModel;
		// Each name set here must be one of playerClips, or no state with that name exists on the
		// model.
		theAnimation.lookUpAnimName = "look-up";
		theAnimation.lookForwardAnimName = "look-forward";
		theAnimation.lookDownAnimName = "look-down";
		theAnimation.mulletIdleName = "mullet-idle";
		theAnimation.runAnimName = "run";
		theAnimation.legIdleAnimName = "idle";
		theAnimation.jumpAnimName = "jump";
		theAnimation.fallAnimName = "fall";
		theAnimation.deadAnimName = "dead";

		theActions.shirtMaterials = shirtMaterials;
		theActions.mulletMaterials = mulletMaterials;
		theActions.shirtObject = Painted("shirt", theModel, shirtMaterials[0]);
		// The Find path must match one built from playerBones under Armature/root. If it did not,
		// Find would give nothing and .gameObject would fail.
		theActions.mulletObject = Painted("mullet", theModel.transform.Find("Armature/root/spine/spine_001/spine_002/spine_003/head/head_001").gameObject, mulletMaterials[0]);
		theActions.shottyPrefab = shottyPrefab;
		theActions.laserPrefab = laserPrefab;
		theActions.punchPrefab = punchPrefab;
		theActions.kickPrefab = kickPrefab;
		theActions.shottySuperPrefab = shottySuperPrefab;
		theActions.laserSuperPrefab = laserSuperPrefab;
		// These three points are children of the model at local offsets. The fist is 0.3 to the
		// side of the weapon hand, and the foot is low and further forward.
		theActions.weaponHandTransform = Make("weapon-hand", theModel, new Vector3(0, 1.3f, 0.6f)).transform;
		theActions.punchFistTransform = Make("fist", theModel, new Vector3(0.3f, 1.3f, 0.7f)).transform;
		theActions.kickFootTransform = Make("foot", theModel, new Vector3(0, 0.4f, 0.8f)).transform;
		return thePlayer;
	}

	static void BuildPrefabs ()
	{
		// Paint takes 0–255 channels. Entry 0 differs per array and entries 1 and 2 are shared.
		shirtMaterials = new[] {Paint(200, 200, 200), Paint(255, 197, 38), Paint(86, 141, 255)};
		mulletMaterials = new[] {Paint(120, 80, 40), Paint(255, 197, 38), Paint(86, 141, 255)};
		styleMaterials = new[] {Paint(160, 160, 160), Paint(255, 197, 38), Paint(86, 141, 255)};

		textPrefab = new GameObject("text");
		textPrefab.AddComponent<TextMesh>();
		// The text prefab gets its own white material. It lives 2 seconds and shrinks.
		textPrefab.AddComponent<Renderer>().material = Paint(255, 255, 255);
		textPrefab.AddComponent<Drifter>();
		SelfDestructor theTextLife = textPrefab.AddComponent<SelfDestructor>();
		theTextLife.lifeSeconds = 2;
		theTextLife.shouldShrink = true;
		Host.Prefab(textPrefab);

		hitEffect = Effect("hit-effect", 0.5f);
		spawnEffect = Effect("spawn-effect", 1);
		playerDeathEffect = Effect("player-death", 1.5f);
		// The muzzle flash is kept only in this local variable and reaches the game only through
		// the two weapon prefabs.
		GameObject theMuzzleEffect = Effect("muzzle-flash", 0.1f);

		enemyDeathEffect = Effect("enemy-death", 1.5f);
		RandomForceGiver theFlinger = enemyDeathEffect.AddComponent<RandomForceGiver>();
		theFlinger.force = 300;
		// Both arrays are sized 4 to match the loop below, which fills slot i of each with debris
		// number i.
		theFlinger.rigidbodies = new Rigidbody[4];
		MaterialsColorChanger thePainter = enemyDeathEffect.AddComponent<MaterialsColorChanger>();
		thePainter.changedRenderers = new Renderer[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject theDebris = Make("debris", enemyDeathEffect, new Vector3(0, 1, 0));
			theFlinger.rigidbodies[i] = theDebris.AddComponent<Rigidbody>();
			thePainter.changedRenderers[i] = theDebris.AddComponent<Renderer>();
			// Debris starts with styleMaterials[0], so styleMaterials must be assigned before this
			// loop.
			thePainter.changedRenderers[i].material = styleMaterials[0];
		}

		Host.Prefab(enemyDeathEffect);

		// The shotgun shot deals 50 damage with a 0.5 s cooldown and no auto-fire. The laser deals
		// 20 with a 0.1 s cooldown and auto-fire. Both share the same muzzle flash.
		shottyPrefab = Weapon("shotgun", Shot("shotgun-shot", Team.ePlayer, 50), 0.5f, false, theMuzzleEffect);
		laserPrefab = Weapon("laser", Shot("laser-shot", Team.ePlayer, 20), 0.1f, true, theMuzzleEffect);
		// Punch is tagged with the shotty style and kick with the laser style. Both use hitEffect,
		// which is already set above.
		punchPrefab = Melee("punch", FightingStyle.eShotty);
		kickPrefab = Melee("kick", FightingStyle.eLaser);
		shottySuperPrefab = Effect("shotgun-super", 1);
		shottySuperPrefab.AddComponent<Nuker>().nukeDelay = 0.4f;
		laserSuperPrefab = Effect("laser-super", 1);
		laserSuperPrefab.AddComponent<Nuker>().nukeDelay = 0.4f;

		// A single enemy shot prefab with team eMonster and damage 1 is shared by all four enemy
		// kinds. The player has maxHealth 5.
		Projectile theEnemyShot = Shot("enemy-shot", Team.eMonster, 1);
		enemyPrefabs = new[] {Enemy("shotgun-enemy", FightingStyle.eShotty, false, theEnemyShot), Enemy("laser-enemy", FightingStyle.eLaser, false, theEnemyShot),
			Enemy("plain-enemy", FightingStyle.eNone, false, theEnemyShot), Enemy("floater", FightingStyle.eShotty, true, theEnemyShot)};
	}

	static GameObject Enemy (string aName, FightingStyle aStyle, bool aFloats, Projectile aShot)
	{
		GameObject theEnemy = new GameObject(aName);
		BoxCollider theBox = theEnemy.AddComponent<BoxCollider>();
		// With centre y 1 and height 2, the box spans y from 0 to 2, so the enemy's origin is at
		// its feet.
		theBox.center = new Vector3(0, 1, 0);
		theBox.size = new Vector3(1, 2, 1);
		Rigidbody theBody = theEnemy.AddComponent<Rigidbody>();
		// A floating enemy has no gravity and gets floater movement instead of ground movement
		// below.
		theBody.useGravity = !aFloats;
		theBody.drag = 2;
		theBody.freezeRotation = true;
		theEnemy.AddComponent<Damageable>().team = Team.eMonster;
		theEnemy.AddComponent<Knockable>();
		ProjectileLauncher theLauncher = theEnemy.AddComponent<ProjectileLauncher>();
		theLauncher.projectilePrefab = aShot;
		theLauncher.projectileSpeed = 8;
		theLauncher.timeBetweenShots = 2;
		// The enemy muzzle is 1 unit up, at the middle of the box. Shots fly at speed 8, two
		// seconds apart.
		theLauncher.shootingTransform = Make("muzzle", theEnemy, new Vector3(0, 1, 0)).transform;

		GameObject theModel = Model(theEnemy, enemyClips, enemyBones);
		theEnemy.AddComponent<EnemyAttackLogic>().enemyModel = theModel;
		if (aFloats)
			theEnemy.AddComponent<EnemyFloaterMovement>().enemyModel = theModel;
		else
			theEnemy.AddComponent<EnemyGroundMovement>().enemyModel = theModel;
		theEnemy.AddComponent<EnemyLook>().enemyModel = theModel;
		EnemyHealthHandler theHealth = theEnemy.AddComponent<EnemyHealthHandler>();
		theHealth.enemyModel = theModel;
		theHealth.deathEffects = enemyDeathEffect;
		theHealth.hitEffects = hitEffect;
		StyleColorChanger theColors = theEnemy.AddComponent<StyleColorChanger>();
		// The body part starts with styleMaterials[0]. The changer is given the whole array and
		// the style this kind starts in.
		theColors.colorChangingObject = Painted("body", theModel, styleMaterials[0]);
		theColors.styleColorMaterials = styleMaterials;
		theColors.defaultStyle = aStyle;
		theEnemy.AddComponent<RigidBodyMaxSpeed>().maxSpeed = 3;
		Host.Prefab(theEnemy);
		return theEnemy;
	}

	static GameObject Weapon (string aName, Projectile aShot, float aCooldown, bool aAutoFire, GameObject aFlash)
	{
		GameObject theWeapon = new GameObject(aName);
		ProjectileLauncher theLauncher = theWeapon.AddComponent<ProjectileLauncher>();
		// The muzzle sits 0.4 ahead along local z and also serves as the point where the flash
		// appears.
		theLauncher.shootingTransform = Make("muzzle", theWeapon, new Vector3(0, 0, 0.4f)).transform;
		theLauncher.effectsTransform = theLauncher.shootingTransform;
		theLauncher.shootingEffects = aFlash;
		theLauncher.projectilePrefab = aShot;
		theLauncher.projectileSpeed = 25;
		theLauncher.timeBetweenShots = aCooldown;
		theLauncher.autoFire = aAutoFire;
		Host.Prefab(theWeapon);
		return theWeapon;
	}

	static Projectile Shot (string aName, Team aTeam, int aDamage)
	{
		// A shot is built on Effect, so it self-destructs 3 seconds after being made unless
		// something removes it sooner.
		GameObject theShot = Effect(aName, 3);
		SphereCollider theSphere = theShot.AddComponent<SphereCollider>();
		theSphere.isTrigger = true;
		// The trigger sphere has radius 0.25 and gravity is off, so the shot keeps the launch
		// velocity.
		theSphere.radius = 0.25f;
		theShot.AddComponent<Rigidbody>().useGravity = false;
		Projectile theProjectile = theShot.AddComponent<Projectile>();
		theProjectile.team = aTeam;
		theProjectile.damage = aDamage;
		return theProjectile;
	}

	static GameObject Melee (string aName, FightingStyle aStyle)
	{
		GameObject theMelee = new GameObject(aName);
		EnemyDetector theDetector = theMelee.AddComponent<EnemyDetector>();
		theDetector.team = Team.ePlayer;
		// The detector is for team ePlayer and has a radius of 1.2.
		theDetector.detectionRadius = 1.2f;
		MeleeAttackInfo theInfo = theMelee.AddComponent<MeleeAttackInfo>();
		theInfo.style = aStyle;
		theInfo.hitPrefab = hitEffect;
		Host.Prefab(theMelee);
		return theMelee;
	}

	static GameObject Effect (string aName, float aLife)
	{
		GameObject theEffect = new GameObject(aName);
		// Every prefab made through here, including the shots and the super effects, destroys
		// itself after aLife seconds.
		theEffect.AddComponent<SelfDestructor>().lifeSeconds = aLife;
		Host.Prefab(theEffect);
		return theEffect;
	}

	static GameObject Model (GameObject aOwner, string[] aClips, string[] aBones)
	{
		GameObject theModel = Make("model", aOwner, Vector3.zero);
		Animation theAnimation = theModel.AddComponent<Animation>();
		// Clips are blank, so only the state names matter.
		foreach (string aClip in aClips)
			theAnimation.AddClip(new AnimationClip(), aClip);
		foreach (string aBone in aBones)
		{
			// Each path is walked from the model down "Armature/root/…". An existing child is
			// reused, and a missing one is made at the parent's origin. For example, "hip-L"
			// creates Armature, root and hip-L, and the next path "hip-R" finds Armature and root
			// and adds only hip-R.
			Transform theParent = theModel.transform;
			foreach (string aName in ("Armature/root/" + aBone).Split('/'))
				theParent = theParent.Find(aName) ?? Make(aName, theParent.gameObject, Vector3.zero).transform;
		}
		return theModel;
	}

	static GameObject Painted (string aName, GameObject aParent, Material aMaterial)
	{
		// The new part is placed at its parent's origin and carries a renderer with the given
		// material.
		GameObject thePart = Make(aName, aParent, Vector3.zero);
		thePart.AddComponent<Renderer>().material = aMaterial;
		return thePart;
	}

	static GameObject Make (string aName, GameObject aParent, Vector3 aPosition)
	{
		GameObject theObject = new GameObject(aName);
		// The parent is set before localPosition, so aPosition is relative to the parent. Without
		// a parent, it is the world position.
		if (aParent != null)
			theObject.transform.parent = aParent.transform;
		theObject.transform.localPosition = aPosition;
		return theObject;
	}

	static Material Paint (float aRed, float aGreen, float aBlue)
	{
		// Channels are divided by 255 with alpha 1. For example, (255, 197, 38) becomes about (1,
		// 0.773, 0.149, 1).
		return new Material {color = new Color(aRed / 255, aGreen / 255, aBlue / 255, 1)};
	}
}
