using UnityEngine;
using Xunit;

// A scene change unloads the previous scene's objects; ImmutableObject keeps its object through it.
public class SceneLoadTests
{
	[Fact]
	public void AnImmutableObjectOutlivesTheSceneItCameWith()
	{
		GameObject kept = null, unloaded = null;
		Engine.RegisterScene("First", () => {
			kept = new GameObject("kept");
			kept.AddComponent<ImmutableObject>();
			unloaded = new GameObject("unloaded");
		});
		Engine.RegisterScene("Second", () => new GameObject("second"));

		Application.LoadLevel("First");
		Engine.Step();
		Application.LoadLevel("Second");
		Engine.Step();

		Assert.True(kept != null);
		Assert.True(unloaded == null);
		Assert.Equal("Second", Application.loadedLevelName);
	}
}
