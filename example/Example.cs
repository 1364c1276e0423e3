/*
 * Runs a console driver for the weapon screen. Build assembles a shop, a camera feed and a weapon
 * controller with three laser prefabs. Main maps typed commands to controller and webcam methods,
 * choosing between them by whether the prefab selection panel is active. After each line it
 * advances simulated time and prints the weapon, laser, coin and camera state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Example
{
	/// <summary>
	/// Simulated seconds per frame, so Frames(1) runs about 50 steps of this size.
	/// </summary>
	public static float frameTime = 0.02f;
	
	public static void Main()
	{
		WeaponController controller = Build();
		Dictionary<string, Action> weaponScreenButtons = new()
		{
			{ "left", controller.SwitchLeft },
			{ "right", controller.SwitchRight },
			{ "fire", controller.Fire },
			{ "reload", controller.Reload },
			{ "mode", controller.SwitchFireType },
			{ "camera on", WebCamHandler.Instance.StartWebCam },
			{ "camera off", WebCamHandler.Instance.StopWebCam }
		};
		string line;
		while((line = Console.ReadLine()) != null)
		{
			bool selecting = controller.selectPrefabs.activeSelf;
			// Accepted only while selection is showing and only for an index inside modelPrefabs,
			// so with three prefabs "open 3" or "open x" falls through to the help text.
			if(selecting && line.StartsWith("open ") && int.TryParse(line.Substring(5), out int index) && index >= 0 && index < controller.modelPrefabs.Length)
			{
				controller.Open(index);
			}
			else if(!selecting && weaponScreenButtons.ContainsKey(line))
			{
				weaponScreenButtons[line]();
			}
			else if(line == "wait")
			{
				Frames(1);
			}
			else
			{
				Console.WriteLine("commands: open N, left, right, fire, reload, mode, camera on, camera off, wait");
			}
			// Every input, even an unknown one, advances one frame so timers and animations keep
			// moving.
			Frames(frameTime);
			// Null when the weapon is not a Laser, and the status line then reads selection.
			Laser laser = controller.weapon as Laser;
			WebCamTexture camera = WebCamHandler.Instance.GetComponent<Renderer>().material.mainTexture as WebCamTexture;
			Console.WriteLine((laser == null ? "selection" : "weapon " + controller.currentItemIndex + ", laser " + (laser.isOn ? "on" : "off") + ", " + laser.fireType) + ", coins " + ShopController.Instance.currency + ", camera " + (camera != null && camera.isPlaying ? "on" : "off"));
		}
	}
	
	public static void Frames(float seconds)
	{
		// A span of zero or less runs no frames, and Frames(frameTime) runs exactly one.
		for(float passed = 0; passed < seconds; passed += frameTime)
		{
			MonoBehaviour.Frame(frameTime);
		}
	}
	
	public static WeaponController Build()
	{
		// The registry is static, so clearing it keeps behaviours from an earlier Build from
		// receiving later frames.
		MonoBehaviour.all.Clear();
		new GameObject("shop").AddComponent<ShopController>();
		GameObject feed = new GameObject("camera feed");
		feed.AddComponent<Renderer>();
		feed.AddComponent<UITexture>();
		feed.AddComponent<WebCamHandler>();
		WeaponController controller = new GameObject("weapons").AddComponent<WeaponController>();
		controller.mainCamera = new GameObject("main camera");
		controller.dCamera = new GameObject("3d camera");
		controller.modelContainers = new Transform[] { Child(controller.mainCamera, "container", true).transform, Child(controller.dCamera, "container", true).transform };
		controller.selectPrefabs = new GameObject("select");
		controller.reloadButton = new GameObject("reload button");
		GameObject prefabs = new GameObject("prefabs");
		// The inactive root keeps the prefab lasers out of every frame, since Frame skips objects
		// not active in the hierarchy.
		prefabs.SetActive(false);
		controller.modelPrefabs = new GameObject[3];
		for(int i = 0; i < 3; i++)
		{
			controller.modelPrefabs[i] = Model<Laser>("laser " + i).gameObject;
			controller.modelPrefabs[i].transform.parent = prefabs.transform;
		}
		// One frame delivers Awake, Start and Update to the active behaviours, which points
		// ShopController.Instance at this shop before any caller uses it.
		MonoBehaviour.Frame(frameTime);
		return controller;
	}
	
	/// <summary>
	/// Builds one weapon object with named sounds and animation clips. Each clip length, such as 1
	/// s for reload, is how long the stub Animation reports isPlaying after Play. The shot effect
	/// and any laser beam start hidden.
	/// </summary>
	public static T Model<T>(string name) where T : Weapon
	{
		GameObject model = new GameObject(name);
		model.AddComponent<AudioSource>();
		Animation animation = model.AddComponent<Animation>();
		T weapon = model.AddComponent<T>();
		weapon.fireSound = new AudioClip { name = "fire" };
		weapon.dryFireSound = new AudioClip { name = "dry fire" };
		weapon.vzvodSound = new AudioClip { name = "vzvod" };
		weapon.reloadSound = new AudioClip { name = "reload" };
		weapon.reloadClip = Clip(animation, "reload", 1);
		weapon.oneShotClip = Clip(animation, "one shot", 0.2f);
		weapon.semiShotClip = Clip(animation, "semi shot", 0.3f);
		weapon.vzvodSemiClip = Clip(animation, "vzvod semi", 0.5f);
		weapon.vzvodSingleClip = Clip(animation, "vzvod single", 0.5f);
		weapon.shotEffect = Child(model, "shot effect", false).AddComponent<ShotEffect>();
		if(weapon is Laser laser)
		{
			laser.beam = Child(model, "beam", false);
		}
		return weapon;
	}
	
	private static AnimationClip Clip(Animation animation, string name, float length)
	{
		animation.AddClip(new AnimationClip { name = name, length = length }, name);
		return animation.clips[name];
	}
	
	/// <summary>
	/// The flag is the child's own; the child counts as active in the hierarchy only while its
	/// parents are active too.
	/// </summary>
	private static GameObject Child(GameObject parent, string name, bool active)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.SetActive(active);
		return child;
	}
}
