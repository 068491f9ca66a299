/*
 * Checks the engine's object model: Instantiate copies a prefab with references to it pointing at
 * the copy, a coroutine runs up to its first yield at once, Start runs once, and Destroy takes
 * effect at frame end. Tests run one at a time because the engine's state is static.
 */
using System.Collections;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
	class Counter : MonoBehaviour
	{
		public GameObject self;
		public int starts, updates;
		public string log = "";
		void Start() { starts++; }
		void Update() { updates++; }
		IEnumerator Run() { log += "a"; yield return new WaitForSeconds(0.1f); log += "b"; }
	}

	[Fact]
	public void InstantiateCopiesTreeAndDestroyWaitsForFrameEnd()
	{
		GameObject prefab = PlayerLoop.Prefab("p");
		Counter c = prefab.AddComponent<Counter>();
		c.self = prefab;
		Counter copy = ((GameObject)Object.Instantiate(prefab)).GetComponent<Counter>();
		Assert.Same(copy.gameObject, copy.self);
		Assert.Null(GameObject.Find("p"));
		Assert.NotNull(GameObject.Find("p(Clone)"));
		copy.StartCoroutine("Run");
		Assert.Equal("a", copy.log);
		// Ten frames of 0.02 s give 0.2 s, past the coroutine's 0.1 s wait.
		for (int i = 0; i < 10; i++) PlayerLoop.Frame(0.02f);
		Assert.Equal("ab", copy.log);
		Assert.Equal(1, copy.starts);
		Object.Destroy(copy.gameObject);
		Assert.True(copy.gameObject);
		PlayerLoop.Frame(0.02f);
		Assert.True(copy.gameObject == null);
		// The prefab itself is not in the scene, so its Update never runs.
		Assert.Equal(0, c.updates);
	}
}
