using UnityEngine;

public class WebCamHandler : MonoBehaviour
{
	public static WebCamHandler Instance;
	
	public int requestWidth = 320;
	public int requestHeight = 240;
	
	public bool iosFix = false;
	
	private WebCamTexture webcam;
	
	private UITexture texture;
	private Renderer renderer;
	
	private WebCamDevice[] devices;
	private string deviceName;
	private WebCamTexture wct;
	private string resultString;
	private bool update;
	
	private Color32[] data;
	
	private Quaternion baseRotation;
	
	private void Awake()
	{
		Instance = this;
		
		texture = GetComponent<UITexture>();
		renderer = GetComponent<Renderer>();
		
		IOSFix();	
		SwitchOffIfWP8();
	}
	
	// Use this for initialization
	void Start ()
	{
		Application.RequestUserAuthorization(UserAuthorization.WebCam);
		
		if (Application.HasUserAuthorization(UserAuthorization.WebCam))
		{
			devices = WebCamTexture.devices;
			deviceName = devices[0].name;
			wct = new WebCamTexture(deviceName, requestWidth, requestHeight, 24);
			renderer.material.mainTexture = wct;
			baseRotation = transform.rotation;
			wct.Play();
			resultString = "no problems";
		}
		else
		{
			resultString = "no permission!";
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void StartWebCam()
	{
		if(wct != null && !wct.isPlaying)
		{
			wct.Play();
		}	
	}
	
	public void StopWebCam()
	{
		if(wct != null && wct.isPlaying)
		{
			wct.Stop();
		}	
	}
	
	private void IOSFix()
	{
		if(iosFix)
		{
			transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);
		}
	}
	
	private void SwitchOffIfWP8()
	{
		#if UNITY_WP8
		gameObject.SetActive(false);
		#endif
	}
}
