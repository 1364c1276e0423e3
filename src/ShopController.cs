/*
 * Coin total, reachable through the static Instance only after Awake runs.
 */
using UnityEngine;

public class ShopController : MonoBehaviour 
{
	public static ShopController Instance;
	
	public int currency = 0;
	
	private void Awake () 
	{
		Instance = this;
	}
	
	public void AddCurrency(int amount)
	{
		currency += amount;
	}
}
