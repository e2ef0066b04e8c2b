/*
 * Turns player input into melee dashes, gun fire and style supers, and swaps the held weapon and
 * outfit materials when the fighting style changes. A punch or kick spawns a hit object on the
 * fist or foot whose EnemyDetector is given this object as listener. TouchedEnemyObject then
 * applies the hit object's MeleeAttackInfo to the touched enemy. A super spends the style meter,
 * heals, grants two seconds of invincibility and switches to the other style.
 * StyleColorChangerDied picks a new style from a reported one and returns whether the change
 * counts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerActionController : MonoBehaviour
{

	/// <summary>
	/// Both arrays are indexed by IndexForFightingStyle (0 none, 1 shotty, 2 laser), so each needs
	/// at least three entries.
	/// </summary>
	public Material[] shirtMaterials;

	public Material[] mulletMaterials;

	public GameObject shirtObject;

	public GameObject mulletObject;


	public GameObject shottyPrefab;
	
	public GameObject laserPrefab;
	
	public GameObject punchPrefab;
	
	public GameObject kickPrefab;
	
	public GameObject shottySuperPrefab;
	
	public GameObject laserSuperPrefab;
	
	
	public Transform weaponHandTransform;
	
	public Transform punchFistTransform;
	
	public Transform kickFootTransform;
	
	
	/// <summary>
	/// While set, new melee and gun fire are blocked, for the 0.5 s of a dash.
	/// </summary>
	bool isMeleeing = false;
	
	/// <summary>
	/// Set for the first half second of a super; StyleColorChangerDied returns false without
	/// changing style during it.
	/// </summary>
	bool isFiringSuper = false;
	
	/// <summary>
	/// eNone still carries the shotgun but uses material index 0.
	/// </summary>
	FightingStyle fightingStyle = FightingStyle.eNone;
	
	GameObject currentWeaponObject;
	
	GameObject currentMeleeAttackObject;
	
	ProjectileLauncher currentWeapon;
	
	PlayerMovementController playerMovement;
	
	PlayerAnimation playerAnim;
	
	PlayerGameLogic gameLogic;
	
	PlayerHealthHandler healthHandler;
	
	TextSpawner textSpawner;
	
	/// <summary>
	/// Caches sibling components that Update and the attacks call without null checks, and equips
	/// the shotgun so that currentWeapon is set before the first Update.
	/// </summary>
	public virtual void Start()
	{
		playerMovement = (PlayerMovementController) GetComponent(typeof(PlayerMovementController));
		playerAnim = (PlayerAnimation) GetComponent(typeof(PlayerAnimation));
		healthHandler = (PlayerHealthHandler) GetComponent(typeof(PlayerHealthHandler));
		textSpawner = (TextSpawner) GetComponent(typeof(TextSpawner));
		gameLogic = (PlayerGameLogic) GetComponent(typeof(PlayerGameLogic));
				
		currentWeaponObject = (GameObject) Instantiate(shottyPrefab, weaponHandTransform.position, weaponHandTransform.rotation);
		
		currentWeaponObject.transform.parent = weaponHandTransform;
		
		currentWeapon = (ProjectileLauncher) currentWeaponObject.GetComponent(typeof(ProjectileLauncher));
	}
	
	public virtual void Update()
	{
		// A dead player takes no input at all.
		if (healthHandler.IsDead())
			return;
		
		HandleActionInput();
	}
	
	void HandleActionInput()
	{
		// Laser style kicks; shotty and none punch.
		if (!isMeleeing && Input.GetButtonDown("Melee"))
		{
			if (fightingStyle == FightingStyle.eLaser)
				StartCoroutine(StartKickAttack());
			else
				StartCoroutine(StartPunchAttack());
		}
		
		if (!isMeleeing && currentWeapon.CanShoot())
		{
			// A single press fires; holding the button also fires when the weapon is autoFire,
			// whenever CanShoot allows.
			if (Input.GetButtonDown("Fire Gun") || (currentWeapon.autoFire && Input.GetButton("Fire Gun")))
				currentWeapon.ShootAtPos(playerMovement.LookPos());
		}
		
		
		// The super starts with the current style, and the meter for that style is spent right
		// away, before the coroutine's style swap.
		if (gameLogic.PercentForStyle(fightingStyle) >= 100 && Input.GetButtonDown("Super"))
		{
			StartCoroutine(StartSuperAttack(fightingStyle));
			
			gameLogic.SpentSuperForStyle(fightingStyle);
		}
	}
	
	IEnumerator StartPunchAttack()
	{
		isMeleeing = true;
		
		// Removes any hit object still alive before spawning a new one.
		if (currentMeleeAttackObject)
			Destroy(currentMeleeAttackObject);
		
		float theDashTime = 0.5f;
		
		playerAnim.StartCoroutine(playerAnim.PlayOverrideAnimForSecs("punchdash", theDashTime, 0.2f));
		
		currentMeleeAttackObject = (GameObject) Instantiate(punchPrefab, punchFistTransform.position, punchFistTransform.rotation);
		
		currentMeleeAttackObject.transform.parent = punchFistTransform;
		
		((EnemyDetector) currentMeleeAttackObject.GetComponent(typeof(EnemyDetector))).listener = gameObject;
		
		// The dash runs on the movement component for the same 0.5 s as the override animation;
		// the kick passes 15 instead of 30.
		playerMovement.StartCoroutine(playerMovement.DashInLookDir(theDashTime, 30));
		
		yield return new WaitForSeconds(theDashTime);
		
		// Unity's null check skips an object that is already destroyed.
		if (currentMeleeAttackObject)
			Destroy(currentMeleeAttackObject);
		
		isMeleeing = false;
	}
	
	IEnumerator StartKickAttack()
	{
		isMeleeing = true;
		
		if (currentMeleeAttackObject)
			Destroy(currentMeleeAttackObject);
		
		float theDashTime = 0.5f;
		
		playerAnim.StartCoroutine(playerAnim.PlayOverrideAnimForSecs("kickflying", theDashTime, 0.2f));
		
		
		currentMeleeAttackObject = (GameObject) Instantiate(kickPrefab, kickFootTransform.position, kickFootTransform.rotation);

		currentMeleeAttackObject.transform.parent = kickFootTransform;
		
		((EnemyDetector) currentMeleeAttackObject.GetComponent(typeof(EnemyDetector))).listener = gameObject;
		
		playerMovement.StartCoroutine(playerMovement.DashInLookDir(theDashTime, 15));
		
		yield return new WaitForSeconds(theDashTime);
		
		if (currentMeleeAttackObject)
			Destroy(currentMeleeAttackObject);
		
		isMeleeing = false;
	}
	
	IEnumerator StartSuperAttack(FightingStyle aStyle)
	{
		isFiringSuper = true;
		
		Damageable theDamageable = (Damageable) GetComponent(typeof(Damageable));
		
		theDamageable.RestoreHealth();
		
		theDamageable.MakeInvincible();
		
		textSpawner.DisplayText("health restored!");
			
		// The super prefab spawns 2 units above the player, unrotated.
		Vector3 superPos = transform.position;

		superPos.y += 2;
		
		if (aStyle == FightingStyle.eLaser)
			Instantiate(laserSuperPrefab, superPos, Quaternion.identity);
		else
			Instantiate(shottySuperPrefab, superPos, Quaternion.identity);

		yield return new WaitForSeconds(0.5f);
		
		// Reads the field, not aStyle: shotty goes to laser, and laser or none go to shotty.
		if (fightingStyle == FightingStyle.eShotty)
			SetFightingStyle(FightingStyle.eLaser);
		else
			SetFightingStyle(FightingStyle.eShotty);

		isFiringSuper = false;

		// Invincibility ends 2 s after the super began.
		yield return new WaitForSeconds(1.5f);
		
		theDamageable.MakeVincible();
	}
	
	/// <summary>
	/// Acts only while a melee hit object exists. If it carries MeleeAttackInfo, it spawns the hit
	/// effect, then applies non-lethal damage, knockback from the hit object's position and a style
	/// hit, each only when the enemy has that component. Finally it sets the detector's listener to
	/// null.
	/// </summary>
	public virtual void TouchedEnemyObject(GameObject aEnemyObject)
	{
		if (currentMeleeAttackObject)
		{
			MeleeAttackInfo aMeleeInfo = (MeleeAttackInfo) currentMeleeAttackObject.GetComponent(typeof(MeleeAttackInfo));
			
			if (aMeleeInfo)
			{
				aMeleeInfo.SpawnHitPrefab();
				
				Damageable anEnemyDamageable = (Damageable) aEnemyObject.GetComponent(typeof(Damageable));
				
				if (anEnemyDamageable)
					anEnemyDamageable.TakeNonLethalDamage((int) aMeleeInfo.damage, currentMeleeAttackObject.transform.position);

				Knockable anEnemyKnockable = (Knockable) aEnemyObject.GetComponent(typeof(Knockable));
				
				if (anEnemyKnockable)
					anEnemyKnockable.StartCoroutine(anEnemyKnockable.KnockbackFromPos(currentMeleeAttackObject.transform.position, aMeleeInfo.knockback, aMeleeInfo.knockdownTime));

				StyleColorChanger anEnemyScc = (StyleColorChanger) aEnemyObject.GetComponent(typeof(StyleColorChanger));

				if (anEnemyScc)
					anEnemyScc.HitByStyle(aMeleeInfo.style);
			}

			((EnemyDetector) currentMeleeAttackObject.GetComponent(typeof(EnemyDetector))).listener = null;
		}
	}
	
	/// <summary>
	/// Destroys the held weapon and spawns the new style's weapon parented to the hand. It re-reads
	/// currentWeapon from the new weapon and swaps the shirt and mullet materials by style index.
	/// Only shotty and laser announce the change with colored text.
	/// </summary>
	public virtual void SetFightingStyle(FightingStyle aStyle)
	{
		int theIndex = IndexForFightingStyle(aStyle);
		
		Destroy(currentWeaponObject);
		
		if (aStyle == FightingStyle.eNone)
		{
			currentWeaponObject = (GameObject) Instantiate(shottyPrefab, weaponHandTransform.position, weaponHandTransform.rotation);
			
			currentWeaponObject.transform.parent = weaponHandTransform;
		}
		else if (aStyle == FightingStyle.eShotty)
		{
			currentWeaponObject = (GameObject) Instantiate(shottyPrefab, weaponHandTransform.position, weaponHandTransform.rotation);
			
			currentWeaponObject.transform.parent = weaponHandTransform;
			
			textSpawner.DisplayText("SHOT GUN DO", new Color( 255f/255f, 197f/255f, 38f/255f, 1));
		}
		else if (aStyle == FightingStyle.eLaser)
		{
			currentWeaponObject = (GameObject) Instantiate(laserPrefab, weaponHandTransform.position, weaponHandTransform.rotation);
			
			currentWeaponObject.transform.parent = weaponHandTransform;

			textSpawner.DisplayText("LASER FU", new Color(86f/255f, 141f/255f, 1, 1));
		}
		else
			Debug.Log("WARNING: unhandled fighting style: " + aStyle);
		
		currentWeapon = (ProjectileLauncher) currentWeaponObject.GetComponent(typeof(ProjectileLauncher));


		shirtObject.renderer.material = shirtMaterials[theIndex];
		
		mulletObject.renderer.material = mulletMaterials[theIndex];
		
		fightingStyle = aStyle;
	}

	
	/// <summary>
	/// Returns false when aStyle matches the current style. For eNone, shotty switches to laser and
	/// laser switches to shotty, both true, while none becomes shotty and returns false. Any other
	/// style is equipped, but shotty reported while holding none returns false. For example,
	/// holding laser with eNone reported gives shotty and true.
	/// </summary>
	public virtual bool StyleColorChangerDied(FightingStyle aStyle)
	{
		if (isFiringSuper)
			return false;
		
		bool theShouldChange = true;
		
		if (aStyle == fightingStyle)
			theShouldChange = false;
		else if (aStyle == FightingStyle.eNone)
		{
			if (fightingStyle == FightingStyle.eShotty)
				SetFightingStyle(FightingStyle.eLaser);
			else
			{
				if (fightingStyle == FightingStyle.eNone)
					theShouldChange = false;
				
				SetFightingStyle(FightingStyle.eShotty);
			}
		}
		else
		{
			if (aStyle == FightingStyle.eShotty && fightingStyle == FightingStyle.eNone)
				theShouldChange = false;
			
			SetFightingStyle(aStyle);
		}
		
		return theShouldChange;
	}
	
	public virtual FightingStyle FightStyle()
	{
		return fightingStyle;
	}
	
	public virtual bool IsFiringSuper()
	{
		return isFiringSuper;
	}
	
	int IndexForFightingStyle(FightingStyle aStyle)
	{
		// An unhandled style is logged and falls back to index 0.
		int theIndex = 0;
		
		if (aStyle == FightingStyle.eNone)
			theIndex = 0;
		else if (aStyle == FightingStyle.eShotty)
			theIndex = 1;
		else if (aStyle == FightingStyle.eLaser)
			theIndex = 2;
		else
			Debug.Log("WARNING: unhandled fighting style: " + aStyle);
		
		return theIndex;
	}
}
