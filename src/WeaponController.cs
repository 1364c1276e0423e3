/*
 * Loads the chosen weapon model into every model container, tracks each copy as a Laser and
 * forwards UI actions to them. Open loads the first model and turns on the main camera. SwitchLeft
 * and SwitchRight clear the containers, load the neighbouring prefab with wrap-around and re-pick
 * the weapon from the active container.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class WeaponController : MonoBehaviour 
{
	public static WeaponController Instance;
	
	private string modelName = "model";

	public GameObject background;
	public GameObject mainCamera;
	public GameObject dCamera;
	public GameObject selectPrefabs;
	
	public Transform[] modelContainers;
	
	public Weapon weapon;
	
	public GameObject[] modelPrefabs;
	[HideInInspector] public int currentItemIndex = 0;
	
	private int maxItemIndex;

	/// <summary>
	/// One Laser per container for the loaded model; Fire reads entry 0, so a model must be loaded
	/// first.
	/// </summary>
	private List<Laser> weaponList;
	
	public bool isUnlimitedAmmo = true;
	
	public GameObject reloadButton;

	public GameObject[] switchButtons;
	
	private void Awake () 
	{
		Instance = this;
		
		maxItemIndex = modelPrefabs.Length;
		
		weaponList = new List<Laser>();
		
		// Reloading has no use with unlimited ammo, so its button is hidden.
		if(isUnlimitedAmmo)
		{
			reloadButton.SetActive(false);
		}
		
		// The main camera stays off until Open enables it.
		mainCamera.SetActive(false);
		dCamera.SetActive(false);
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	private void LoadItem(GameObject prefab)
	{
		foreach(Transform container in modelContainers)
		{
			GameObject weaponModel = Instantiate(prefab, container.position, prefab.transform.rotation) as GameObject;
			
			weaponModel.transform.parent = container;
			// The prefab's own position is reused as an offset inside the container.
			weaponModel.transform.localPosition = prefab.transform.position;
			weaponModel.transform.localRotation = prefab.transform.rotation;
			// A fixed name lets ClearContainers find this copy again.
			weaponModel.name = modelName;
			
			weaponList.Add(weaponModel.GetComponent<Laser>());
		}
	}
	
	private void ClearContainers()
	{		
		foreach(Transform container in modelContainers)
		{
			// DestroyImmediate removes the old copy at once, so the GetComponentInChildren in the
			// same frame cannot find it; Destroy would wait until the frame ends.
			DestroyImmediate(container.Find(modelName).gameObject);
		}
		
		weaponList.Clear();
	}
	
	public void ChangeWeaponInstance()
	{
		foreach(Transform container in modelContainers)
		{
			if(container.gameObject.activeInHierarchy)
			{
				// If several containers are active, the last one in the array wins.
				weapon = container.GetComponentInChildren<Laser>();
			}
		}
	}
	
	public void SwitchLeft()
	{
		if(currentItemIndex == 0)
		{
			// Wraps around: with four prefabs, index 0 goes to 3.
			currentItemIndex = maxItemIndex - 1;
		}
		else
		{
			currentItemIndex--;
		}

		ClearContainers();
		
		LoadItem(modelPrefabs[currentItemIndex]);	
		
		ChangeWeaponInstance();
	}
	
	public void SwitchRight()
	{
		// With four prefabs, index 3 wraps to 0.
		if(currentItemIndex == maxItemIndex - 1)
		{
			currentItemIndex = 0;
		}
		else
		{
			currentItemIndex++;
		}
		
		ClearContainers();
		
		LoadItem(modelPrefabs[currentItemIndex]);	
		
		ChangeWeaponInstance();		
	}
	
	public void Fire()
	{
		// The first copy's isOn state decides whether this tap earns one currency unit.
		if(!weaponList[0].isOn)
		{
			ShopController.Instance.AddCurrency(1);
		}
		
		foreach(Laser weapon in weaponList)
		{
			weapon.Fire();
		}
	}
	
	public void Reload()
	{
		weapon.Reload();
	}
	
	public void SwitchFireType()
	{
		weapon.ChangeFireType();
	}
	
	public void Open(int index)
	{
		currentItemIndex = index;
		// Activating the prefab asset makes the instantiated copies start active.
		modelPrefabs[index].SetActive(true);
		LoadItem(modelPrefabs[index]);
		
		mainCamera.SetActive(true);
		ChangeWeaponInstance();
		selectPrefabs.SetActive(false);
	}
}
