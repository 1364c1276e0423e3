// Plain stand-in for the Unity engine: only the members that src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;
	
	/// <summary>
	/// Position and rotation are ignored here, unlike Unity, which places the copy there.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		Dictionary<Object, Object> copies = new();
		GameObject copy = Copy((GameObject)original, copies);
		foreach(KeyValuePair<Object, Object> pair in copies)
		{
			foreach(FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = field.GetValue(pair.Key);
				field.SetValue(pair.Value, value is Object && copies.ContainsKey((Object)value) ? copies[(Object)value] : value);
			}
		}
		return copy;
	}
	
	private static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
	{
		GameObject copy = new GameObject(original.name);
		copies[original] = copy;
		copies[original.transform] = copy.transform;
		foreach(Component component in original.components.Where(component => !(component is Transform)))
		{
			copies[component] = copy.AddComponent(component.GetType());
		}
		foreach(Transform child in original.transform.children)
		{
			Copy(child.gameObject, copies).transform.parent = copy.transform;
		}
		return copy;
	}
	
	/// <summary>
	/// Only detaches and deactivates the object here, while Unity destroys it at once.
	/// </summary>
	public static void DestroyImmediate(Object obj)
	{
		((GameObject)obj).transform.parent = null;
		((GameObject)obj).SetActive(false);
	}
}

public class GameObject : Object
{
	public Transform transform;
	public bool activeSelf = true;
	internal List<Component> components = new();
	
	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
	}
	
	public bool activeInHierarchy
	{
		get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
	}
	
	public void SetActive(bool value)
	{
		activeSelf = value;
	}
	
	public T AddComponent<T>() where T : Component
	{
		return (T)AddComponent(typeof(T));
	}
	
	public Component AddComponent(Type type)
	{
		Component component = (Component)Activator.CreateInstance(type);
		component.gameObject = this;
		components.Add(component);
		// A new behaviour only joins the registry and gets Awake at the next Frame, unlike Unity,
		// where AddComponent on an active object runs Awake immediately.
		if(component is MonoBehaviour behaviour)
		{
			MonoBehaviour.all.Add(behaviour);
		}
		return component;
	}
	
	public T GetComponent<T>()
	{
		return components.OfType<T>().FirstOrDefault();
	}
}

public class Component : Object
{
	public GameObject gameObject;
	
	public Transform transform
	{
		get { return gameObject.transform; }
	}
	
	public T GetComponent<T>()
	{
		return gameObject.GetComponent<T>();
	}
	
	public T GetComponentInChildren<T>()
	{
		return transform.children.Select(child => child.GetComponentInChildren<T>()).Prepend(GetComponent<T>()).FirstOrDefault(found => found != null);
	}
}

public class Transform : Component
{
	public Vector3 position, localPosition;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Quaternion rotation, localRotation;
	internal List<Transform> children = new();
	private Transform parentTransform;
	
	public Transform parent
	{
		get { return parentTransform; }
		set
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}
	}
	
	public Transform Find(string name)
	{
		return children.FirstOrDefault(child => child.gameObject.name == name);
	}
}

public class MonoBehaviour : Component
{
	public static List<MonoBehaviour> all = new();
	
	private int stage;
	
	public static void Frame(float deltaTime)
	{
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		Send("Awake", 0);
		Send("Start", 1);
		Send("Update", 2);
	}
	
	private static void Send(string message, int stage)
	{
		foreach(MonoBehaviour behaviour in all.Where(behaviour => behaviour.gameObject.activeInHierarchy && behaviour.stage == stage).ToList())
		{
			behaviour.stage = Math.Min(stage + 1, 2);
			for(Type type = behaviour.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(method != null)
				{
					method.Invoke(behaviour, null);
					break;
				}
			}
		}
	}
}

public static class Time
{
	public static float deltaTime;
	public static float time;
}

public class AnimationClip : Object
{
	public float length;
}

public class AnimationState
{
	public float speed = 1;
}

public class Animation : Component
{
	public Dictionary<string, AnimationClip> clips = new();
	
	private Dictionary<string, AnimationState> states = new();
	private float end;
	
	public AnimationState this[string name]
	{
		get
		{
			states.TryAdd(name, new AnimationState());
			return states[name];
		}
	}
	
	public bool isPlaying
	{
		get { return Time.time < end; }
	}
	
	public void AddClip(AnimationClip clip, string name)
	{
		clips[name] = clip;
	}
	
	public void Play(string name)
	{
		end = Time.time + clips[name].length / this[name].speed;
	}
	
	public void PlayQueued(string name)
	{
		end = Math.Max(end, Time.time) + clips[name].length / this[name].speed;
	}
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
	public void PlayOneShot(AudioClip clip)
	{
		if(gameObject.activeInHierarchy)
		{
			Console.WriteLine("sound " + clip.name);
		}
	}
}

public static class Handheld
{
	public static void Vibrate()
	{
		Console.WriteLine("vibrate");
	}
}

public class Texture : Object
{
}

public class Material : Object
{
	public Texture mainTexture;
}

public class Renderer : Component
{
	public Material material = new Material();
}

public struct WebCamDevice
{
	public string name;
}

public class WebCamTexture : Texture
{
	public static WebCamDevice[] devices = { new WebCamDevice { name = "camera" } };
	
	public bool isPlaying;
	
	/// <summary>
	/// All arguments are ignored here, unlike Unity, which uses them to pick the device and request
	/// a size and frame rate.
	/// </summary>
	public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
	{
	}
	
	public void Play()
	{
		isPlaying = true;
	}
	
	public void Stop()
	{
		isPlaying = false;
	}
}

public enum UserAuthorization{WebCam}

public static class Application
{
	public static bool refuseWebCam;
	
	/// <summary>
	/// Does nothing here, unlike Unity, which prompts the user; HasUserAuthorization just reports
	/// refuseWebCam.
	/// </summary>
	public static void RequestUserAuthorization(UserAuthorization mode)
	{
	}
	
	public static bool HasUserAuthorization(UserAuthorization mode)
	{
		return !refuseWebCam;
	}
}

public struct Vector3
{
	public float x, y, z;
	
	public Vector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}

public struct Quaternion
{
}

public struct Color32
{
}

public class HideInInspector : Attribute
{
}

public class RequireComponent : Attribute
{
	public RequireComponent(Type type)
	{
	}
}
