/*
 * Firing toggles the laser and its beam together, playing the fire sound each time.
 */
using UnityEngine;

public class Laser : Weapon 
{
	public GameObject beam;
	
	[HideInInspector] public bool isOn;
	
	public override void Fire()
	{
		isOn = !isOn;
		
		beam.SetActive(isOn);
		
		GetComponent<AudioSource>().PlayOneShot(fireSound);
	}
}
