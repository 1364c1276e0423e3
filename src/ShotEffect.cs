/*
 * PlayShotEffect shows the object, and Update hides it once showTime seconds elapse.
 */
using UnityEngine;

public class ShotEffect : MonoBehaviour 
{
	public float showTime = 0.05f;
	
	private float timer;
	
	public void PlayShotEffect()
	{
		timer = showTime;
		gameObject.SetActive(true);
	}
	
	void Update () 
	{
		timer -= Time.deltaTime;
		
		if(timer <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}
