/*
 * Drives one hand-held weapon: firing, ammo counting, reloading and switching fire mode, all
 * through its Animation and AudioSource components. In Single mode Fire shoots at once. In Semi
 * mode it only arms a burst, which Update then releases shot by shot through ApplySemiShot. Reload
 * likewise only raises a flag, and Update turns it into queued clips. While any clip is playing,
 * new actions are refused, so the animations double as a lock. Ammo rules come from the
 * WeaponController singleton, whose Awake runs before this Start reads it.
 */
using UnityEngine;

public enum FireType{Single, Semi}

public class Weapon : MonoBehaviour 
{
	public FireType fireType = FireType.Single;
	
	public int semiShotCnt = 3;
	public float semiShotDelay = 0.1f;
	
	/// <summary>
	/// Shots left in the current burst; refilled from semiShotCnt in Awake and when a burst ends.
	/// </summary>
	private int currentSemiShot;
	[HideInInspector] public float semiShotTimer;
	private bool canSemiShot;
	/// <summary>
	/// With maxShots 30 this climbs from 1 to 30 while firing, then stops at 31, after which every
	/// shot is a dry fire.
	/// </summary>
	[HideInInspector] public int currentShot = 0;
	public int maxShots = 30;
	
	public ShotEffect shotEffect;
	
	public AudioClip fireSound;
	public AudioClip dryFireSound;
	public AudioClip vzvodSound;
	public AudioClip reloadSound;
	public AnimationClip reloadClip;
	public float reloadClipSpeed = 1.0f;
	public AnimationClip oneShotClip;
	public float oneShotClipSpeed = 1.0f;
	public AnimationClip semiShotClip;
	public float semiShotClipSpeed = 1.0f;
	public AnimationClip vzvodSemiClip;
	public float vzvodSemiClipSpeed = 1.0f;
	public AnimationClip vzvodSingleClip;
	public float vzvodSingleClipSpeed = 1.0f;
	
	private WeaponController weaponController;
	private bool isReloading;
	
	private void Awake () 
	{
		currentSemiShot = semiShotCnt;
	}
	
	public virtual void Start()
	{
		weaponController = WeaponController.Instance;
		// Overide animations speed
		GetComponent<Animation>() [reloadClip.name].speed = reloadClipSpeed;
		GetComponent<Animation>() [oneShotClip.name].speed = oneShotClipSpeed;
		GetComponent<Animation>() [semiShotClip.name].speed = semiShotClipSpeed;
		GetComponent<Animation>() [vzvodSingleClip.name].speed = vzvodSingleClipSpeed;
		GetComponent<Animation>() [vzvodSemiClip.name].speed = vzvodSemiClipSpeed;
	}
	
	public virtual void Update()
	{
		ApplySemiShot();
		ReloadAnimation();
	}
	
	public virtual void Fire()
	{
		// Any playing clip, including a burst shot or a reload, blocks the new input.
		if(!GetComponent<Animation>().isPlaying)
		{
			if(fireType == FireType.Single)
			{
				OneShot();
			}
			else if(fireType == FireType.Semi)
			{
				canSemiShot = true;
			}
		}
	}
	
	public void Reload()
	{
		if(!GetComponent<Animation>().isPlaying)
		{
			currentShot = 0;
			
			GetComponent<AudioSource>().PlayOneShot(reloadSound);
			
			isReloading = true;
			
			Handheld.Vibrate();
		}
	}
	
	private void ReloadAnimation()
	{
		if(isReloading)
		{
			// PlayQueued waits for whatever is playing, then runs the reload clip, then the lever
			// clip for the current mode.
			GetComponent<Animation>().PlayQueued(reloadClip.name);
			GetComponent<Animation>().PlayQueued(GetVzvodAnimation().name);
			isReloading = false;
		}
	}
	
	public void ResetAmmoCounter()
	{
		currentShot = 0;
	}
	
	public void ChangeFireType()
	{
		if(!GetComponent<Animation>().isPlaying)
		{
			if(fireType == FireType.Semi)
			{
				fireType = FireType.Single;
			}
			else if(fireType == FireType.Single)
			{
				fireType = FireType.Semi;
			}
		
			GetComponent<AudioSource>().PlayOneShot(vzvodSound);	
			
			// GetVzvodAnimation reads the already toggled mode, so the clip matches the new
			// setting.
			GetComponent<Animation>().Play(GetVzvodAnimation().name);
		}
	}
	
	private AnimationClip GetVzvodAnimation()
	{
		if(fireType == FireType.Semi)
		{
			return vzvodSemiClip;
		}
		else if(fireType == FireType.Single)
		{
			return vzvodSingleClip;
		}
		
		return null;
	}
	
	private void OneShot()
	{
		if(!weaponController.isUnlimitedAmmo)
		{
			// Incrementing only while at or below maxShots stops the counter at maxShots plus one
			// during dry fire.
			if(currentShot <= maxShots)
			{
				currentShot++;
			}
		}
		
		if(currentShot <= maxShots || weaponController.isUnlimitedAmmo)
		{	
			ShopController.Instance.AddCurrency(1);
			
			GetComponent<AudioSource>().PlayOneShot(fireSound);
			
			shotEffect.PlayShotEffect();
			
			if(fireType == FireType.Single)
			{
				GetComponent<Animation>().Play(oneShotClip.name);
			}
			else if(fireType == FireType.Semi)
			{
				// This overrides the burst clip speed set in Start.
				GetComponent<Animation>() [semiShotClip.name].speed = 3;
				GetComponent<Animation>().Play(semiShotClip.name);
			}
			
			Handheld.Vibrate();
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(dryFireSound);
		}
	}
	
	private void ApplySemiShot()
	{
		if(canSemiShot)
		{
			// A spent burst refills its count and clears the flag, so Fire must be called again to
			// start the next burst.
			if(currentSemiShot <= 0)
			{
				canSemiShot = false;
				currentSemiShot = semiShotCnt;
			}
			
			// Frame time accumulates up to semiShotDelay; with 0.1 at 60 fps that is about six
			// frames between shots.
			semiShotTimer += Time.deltaTime;
			
			if(semiShotTimer >= semiShotDelay)
			{
				OneShot();
				
				currentSemiShot--;
				
				semiShotTimer = 0;
			}
		}
	}
}
