using Garvibex;
using UnityEngine;
using Xunit;

/// <summary>UV scrolling and rotation run on the frame loop.</summary>
public class EffectsTests : GameTest
{
	[Fact]
	public void MaterialUVAnimationScrollsTheOffsetEachFrame()
	{
		GameObject go = new GameObject("River");
		Material water = new Material { name = "water" };
		go.AddComponent<Renderer>().sharedMaterials = new[] { water };
		MaterialUVAnimation uv = go.AddComponent<MaterialUVAnimation>();
		uv.m_XSpeed = 0.4f;
		uv.m_YSpeed = -0.25f;

		Player.Wait(1f);
		// The last frame ran one frame time before the clock's present reading.
		float last = Time.time - Engine.FrameTime;
		Assert.Equal(last * 0.4f % 1, water.mainTextureOffset.x, 3);
		Assert.Equal(last * -0.25f % 1, water.mainTextureOffset.y, 3);
		Assert.True(water.mainTextureOffset.x > 0.3f);

		// Past one texture repeat the offset wraps round.
		Player.Wait(2f);
		Assert.InRange(water.mainTextureOffset.x, 0f, 1f);
		Assert.InRange(water.mainTextureOffset.y, -1f, 0f);
	}

	[Fact]
	public void RoationUtilityTurnsItsObjectAndStopsWhenDisabled()
	{
		GameObject go = new GameObject("Wheel");
		go.SetActive(false);
		RoationUtility rotation = go.AddComponent<RoationUtility>();
		rotation.m_RotSpeed = 2f;
		rotation.m_IsCW = true;
		go.SetActive(true);

		Player.Wait(1f);
		// Clockwise: half of -180 degrees after half the loop's time.
		Assert.Equal(270f, go.transform.localEulerAngles.z, 0);
		Player.Wait(2f);
		Assert.Equal(180f - 90f, go.transform.localEulerAngles.z, 0);

		go.SetActive(false);
		float z = go.transform.localEulerAngles.z;
		Player.Wait(1f);
		Assert.Equal(z, go.transform.localEulerAngles.z);
	}
}
