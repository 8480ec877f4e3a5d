/*
 * Checks small camera and display components in the NovaPrime_Ranger_L1 level, which the
 * constructor loads after registering every scene: the frame rate counter and its scroll control
 * of game speed, the fake skybox, the device metrics text, and SRC_EnableChild.
 */
using Host;
using UnityEngine;
using Xunit;

public class CameraRigTests : EngineTest
{
	public CameraRigTests()
	{
		Scenes.RegisterAll();
		Application.LoadLevel("NovaPrime_Ranger_L1");
		Frames(2);
	}

	[Fact]
	public void FpsShowsTheMeanRateEveryIntervalAndScrollChangesTheSpeed()
	{
		Wait(0.6f);
		// After a 0.6 wait the counter has finished a measuring interval and shows the mean rate
		// with two decimals.
		Assert.Equal("30.00", GameObject.Find("FPS").guiText.text);

		Engine.SetAxis("Mouse ScrollWheel", 1f);
		Frames(1);
		Engine.SetAxis("Mouse ScrollWheel", 0f);
		// One frame with the scroll axis at 1 raises timeScale to 1.3; the same frame sets the
		// cull distances for layers 8 and 9 to 46 and 47.
		Assert.Equal(1.3f, Time.timeScale, 3);
		Assert.Equal(46f, Camera.main.layerCullDistances[8]);
		Assert.Equal(47f, Camera.main.layerCullDistances[9]);
	}

	[Fact]
	public void FpsWithoutGUITextSaysSoAndDisablesItself()
	{
		fps counter = null;
		string strLog = CaptureLog(() =>
		{
			counter = new GameObject("Counter").AddComponent<fps>();
			Frames(1);
		});
		Assert.Contains("FramesPerSecond needs a GUIText component!", strLog);
		Assert.False(counter.enabled);
	}

	[Fact]
	public void SkyboxTakesTheMainCameraRotationAndTheSkyboxCameraPosition()
	{
		Transform mainCamera = Camera.main.transform;
		mainCamera.position = new Vector3(5f, 6f, 7f);
		mainCamera.rotation = Quaternion.Euler(10f, 20f, 30f);
		GameObject.Find("Skybox Camera").transform.position = new Vector3(1f, 2f, 3f);
		GameObject skybox = GameObject.Find("Skybox_HUD");
		skybox.GetComponent<FakeSkybox>().offset = new Vector3(0f, 10f, 0f);
		Frames(1);

		// The skybox sits at the skybox camera's position plus its offset: (1, 2, 3) + (0, 10, 0)
		// = (1, 12, 3), while its rotation copies the main camera's.
		Assert.Equal(new Vector3(1f, 12f, 3f), skybox.transform.position);
		Assert.Equal(mainCamera.rotation.eulerAngles, skybox.transform.rotation.eulerAngles);
	}

	[Fact]
	public void DisplayInfoListsTheDeviceMetrics()
	{
		string strText = GameObject.Find("DisplayInfo").guiText.text;
		Assert.StartsWith("android.util.DisplayMetrics\nDensity: 2\nDensityDPI: 320\nHeightPixels: 1280\nWidthPixels: 720\n", strText);
		Assert.EndsWith("\n.", strText);
	}

	[Fact]
	public void EnableChildShowsOneChildAndOutOfRangeHidesAll()
	{
		SRC_EnableChild parent = new GameObject("Parent").AddComponent<SRC_EnableChild>();
		parent.children = new GameObject[] { new GameObject("A"), new GameObject("B") };
		parent.EnableChild(1);
		Assert.False(parent.children[0].activeSelf);
		Assert.True(parent.children[1].activeSelf);
		// Index 2 is past the end of the two children, so every child is hidden.
		parent.EnableChild(2);
		Assert.False(parent.children[1].activeSelf);
	}
}
