/*
 * xUnit makes a new Tests instance per test, so each test gets a fresh scene from Example.Build
 * through the field initializer, with coins starting at the new shop's zero. The tests call
 * controller and weapon methods directly and advance time with Example.Frames or
 * MonoBehaviour.Frame.
 */
using UnityEngine;
using Xunit;

public class Tests
{
	private WeaponController controller = Example.Build();
	
	[Fact]
	public void OpenShowsTheMainCameraWithItsLaser()
	{
		Assert.False(controller.reloadButton.activeSelf);
		controller.Open(1);
		Assert.Same(controller.modelContainers[0].GetComponentInChildren<Laser>(), controller.weapon);
		Assert.True(controller.mainCamera.activeInHierarchy);
		Assert.False(controller.selectPrefabs.activeSelf);
	}
	
	[Fact]
	public void SwitchingWrapsAroundAndReplacesTheModels()
	{
		controller.Open(0);
		Weapon first = controller.weapon;
		controller.SwitchLeft();
		// Left from index 0 wraps to 2, the last of three prefabs, and right wraps back to 0.
		Assert.Equal(2, controller.currentItemIndex);
		// The replaced model has lost its parent, and the container's child named model holds the
		// new weapon.
		Assert.Null(first.transform.parent);
		Assert.Same(controller.modelContainers[0].Find("model").GetComponent<Laser>(), controller.weapon);
		controller.SwitchRight();
		Assert.Equal(0, controller.currentItemIndex);
	}
	
	[Fact]
	public void FireSwitchesTheLaserAndPaysOnlyWhenSwitchingOn()
	{
		controller.Open(0);
		Laser laser = (Laser)controller.weapon;
		controller.Fire();
		Assert.True(laser.isOn && laser.beam.activeSelf);
		// The copy in the 3D camera's container is switched on as well.
		Assert.True(controller.modelContainers[1].GetComponentInChildren<Laser>().isOn);
		controller.Fire();
		Assert.False(laser.isOn || laser.beam.activeSelf);
		Assert.Equal(1, ShopController.Instance.currency);
	}
	
	[Fact]
	public void ReloadAndModeAreIgnoredWhileAnAnimationPlays()
	{
		controller.Open(0);
		controller.weapon.currentShot = 5;
		controller.SwitchFireType();
		controller.SwitchFireType();
		controller.Reload();
		Assert.Equal(FireType.Semi, controller.weapon.fireType);
		Assert.Equal(5, controller.weapon.currentShot);
		// So far the reload has left currentShot at 5. A second of frames outlasts Model's longest
		// clip, so this reload resets it.
		Example.Frames(1);
		controller.Reload();
		Assert.Equal(0, controller.weapon.currentShot);
		Example.Frames(1);
		controller.SwitchFireType();
		Assert.Equal(FireType.Semi, controller.weapon.fireType);
	}
	
	[Fact]
	public void AGunFiresSingleShotsAndBurstsAndRunsDry()
	{
		Weapon gun = Example.Model<Weapon>("gun");
		controller.isUnlimitedAmmo = false;
		// Leaves room for one single shot plus one full burst, so the third Fire finds no shots
		// left.
		gun.maxShots = 1 + gun.semiShotCnt;
		// The gun sits outside the inactive prefab root, so this frame wakes it like any active
		// behaviour.
		MonoBehaviour.Frame(Example.frameTime);
		gun.Fire();
		Assert.True(gun.shotEffect.gameObject.activeSelf);
		// showTime plus one frame lets the effect's Update see its timer at or below zero.
		Example.Frames(gun.shotEffect.showTime + Example.frameTime);
		Assert.False(gun.shotEffect.gameObject.activeSelf);
		Example.Frames(1);
		gun.fireType = FireType.Semi;
		gun.Fire();
		Example.Frames(gun.semiShotDelay / 2);
		Assert.Equal(1, gun.currentShot);
		Example.Frames(gun.semiShotDelay);
		Assert.Equal(2, gun.currentShot);
		Example.Frames(1);
		Assert.Equal(gun.maxShots, ShopController.Instance.currency);
		gun.Fire();
		Example.Frames(1);
		// Firing with no shots left adds no coins.
		Assert.Equal(gun.maxShots, ShopController.Instance.currency);
	}
	
	[Fact]
	public void TheCameraPlaysOnStartAndItsButtonsStopAndPlayIt()
	{
		WebCamTexture camera = (WebCamTexture)WebCamHandler.Instance.GetComponent<Renderer>().material.mainTexture;
		Assert.True(camera.isPlaying);
		WebCamHandler.Instance.StopWebCam();
		Assert.False(camera.isPlaying);
		WebCamHandler.Instance.StartWebCam();
		Assert.True(camera.isPlaying);
	}
	
	[Fact]
	public void ARefusedCameraShowsNothingAndIosFixFlipsThePicture()
	{
		GameObject feed = new GameObject("feed");
		feed.AddComponent<Renderer>();
		feed.AddComponent<WebCamHandler>().iosFix = true;
		// Refusal holds for just the frame that wakes the new handler. It is cleared again because
		// Application is static and shared with later tests.
		Application.refuseWebCam = true;
		MonoBehaviour.Frame(Example.frameTime);
		Application.refuseWebCam = false;
		Assert.Null(feed.GetComponent<Renderer>().material.mainTexture);
		Assert.Equal(-1, feed.transform.localScale.y);
		WebCamHandler.Instance.StartWebCam();
	}
}
