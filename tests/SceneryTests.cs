/*
 * Two classes check the scenery and platform choice. SceneryTests climbs quickly with three head
 * starts and checks that streams and background pieces are replaced or moved up and that the
 * surface texture scrolls; it also relaunches to check that the first background pieces stack
 * without gaps. GeneratorTests calls Generator's private FetchPrefab by reflection with a chosen
 * previous Move and DifficultyLevel, and writes its private lastMovable, so platform choice is
 * tested apart from a run. Named keeps only active objects, so inactive copies are not counted.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SceneryTests
{
	static GameObject[] Named(string name)
	{
		return Host.objects.Where(o => o.name == name && o.activeInHierarchy).ToArray();
	}

	[Fact]
	public void TheSceneryScrollsAndRecyclesAsTheCameraClimbs()
	{
		using (var play = Play.With(info => info.SetInt("highscore", 40)))
		{
			play.Wait(1f);
			Renderer shadow = Host.Find("Shadow").GetComponent<Renderer>();
			Assert.Equal(0.01f, shadow.transform.position.y, 3);
			Assert.Equal(0.5f, shadow.material.color.a, 2);
			// The lowest-z stream is the first one. After the climb, Unity's overloaded == reports
			// it null once it has been destroyed.
			GameObject firstStream = Named("Stream(Clone)").OrderBy(o => o.transform.position.z).First();
			// The highest enabled rock or ice piece before the climb; after it, the top piece must
			// sit more than 3 higher.
			float background = Named("Rocks(Clone)").Concat(Named("Ice(Clone)")).Where(o => o.GetComponent<Renderer>().enabled).Max(o => o.transform.position.y);
			play.Tap();
			play.HeadStarts(3);
			play.Wait(8f);

			Assert.True(firstStream == null);
			Assert.Equal(4, Named("Stream(Clone)").Length);
			Assert.True(Named("Rocks(Clone)").Concat(Named("Ice(Clone)")).Where(o => o.GetComponent<Renderer>().enabled).Max(o => o.transform.position.y) > background + 3f);
			Assert.NotEqual(0f, Host.Find("Surface").GetComponent<Renderer>().material.mainTextureOffset.y);
		}
	}

	static float HalfHeight(GameObject piece)
	{
		// Takes the mesh bounds' z extent times the object's y scale, the half size the pieces
		// stack by.
		return piece.GetComponent<MeshFilter>().sharedMesh.bounds.extents.z * piece.transform.localScale.y;
	}

	[Fact]
	public void TheFirstBackgroundPiecesAbutWhateverTheirHeights()
	{
		using (var play = new Play())
		{
			// Each relaunch on the same save rebuilds the scenery, so the abutment is checked over
			// three builds.
			for (int launch = 0; launch < 3; launch++)
			{
				play.Relaunch();
				GameObject[] pieces = Named("Rocks(Clone)").Concat(Named("Ice(Clone)")).Where(o => o.GetComponent<Renderer>().enabled).OrderBy(o => o.transform.position.y).ToArray();
				Assert.Equal(4, pieces.Length);
				// Neighbours must touch exactly, to three decimals: half heights of 2 and 3 put
				// the centres 5 apart.
				for (int i = 1; i < pieces.Length; i++)
					Assert.Equal(HalfHeight(pieces[i - 1]) + HalfHeight(pieces[i]), pieces[i].transform.position.y - pieces[i - 1].transform.position.y, 3);
			}
		}
	}
}

public class GeneratorTests
{
	static Generator Generator { get { return Host.Find("Generator").GetComponent<Generator>(); } }

	static GameObject Fetch(Move last, Generator.DifficultyLevel level)
	{
		MethodInfo fetch = typeof(Generator).GetMethod("FetchPrefab", BindingFlags.Instance | BindingFlags.NonPublic);
		// Invokes the private FetchPrefab(last, level) on the Generator found in the scene.
		return (GameObject)fetch.Invoke(Generator, new object[] { last, level });
	}

	[Fact]
	public void LevelsRunByPriorityAndHeadStartsSkipTheEasyOnes()
	{
		using (var play = Play.With(info => info.SetInt("highscore", 40)))
		{
			play.Wait(1f);
			Assert.Equal(new[] { "easy", "medium", "hard" }, Generator.difficulty.Select(d => d.name));

			play.Tap();
			play.HeadStarts(3);
			play.Wait(6f);
			// After three head starts and 6 s, the easy and medium levels have no count left and
			// hard has fewer than 10.
			Assert.Equal(0, Generator.difficulty[0].count);
			Assert.Equal(0, Generator.difficulty[1].count);
			Assert.True(Generator.difficulty[2].count < 10);
		}
	}

	[Fact]
	public void APlatformNeverFollowsOneThatForbidsIt()
	{
		using (var play = new Play())
		{
			play.Wait(1f);
			Generator.DifficultyLevel hard = Generator.difficulty[2];
			FieldInfo last = typeof(Generator).GetField("lastMovable", BindingFlags.Instance | BindingFlags.NonPublic);
			// A bare Move named "Rotate" stands as the previous platform; its name matches the
			// prefab name checked below.
			var rotate = new GameObject("Rotate").AddComponent<Move>();

			// With no forbidden names, 60 draws from hard must include Rotate at least once.
			var picked = Enumerable.Range(0, 60).Select(i => Fetch(rotate, hard).name).ToList();
			Assert.Contains("Rotate", picked);

			rotate.forbidden = new[] { "Rotate" };
			// lastMovable is set to the same Move, so both the argument and the field name Rotate
			// as the last platform.
			last.SetValue(Generator, rotate);
			picked = Enumerable.Range(0, 60).Select(i => Fetch(rotate, hard).name).ToList();
			Assert.DoesNotContain("Rotate", picked);
			Assert.Contains("SlideLeft", picked);
			Assert.Contains("SlideRight", picked);

			// A sequence set of hard's first two prefabs with one spawn left, made current.
			// Fetching must skip Rotate and use up that spawn, leaving spawnNumber at 0.
			var sequence = new Generator.Set { name = "sequence", inSequence = true, prefabs = new[] { hard.sets[0].prefabs[0], hard.sets[0].prefabs[1] }, spawnNumber = 1 };
			var level = new Generator.DifficultyLevel { sets = new[] { sequence, Generator.difficulty[0].sets[0] }, currentSet = sequence };
			Assert.NotEqual("Rotate", Fetch(rotate, level).name);
			Assert.Equal(0, sequence.spawnNumber);
		}
	}

	[Fact]
	public void WhenEverySetIsCoolingDownOneIsStillPicked()
	{
		using (var play = new Play())
		{
			play.Wait(1f);
			Generator.DifficultyLevel medium = Generator.difficulty[1];
			foreach (Generator.Set set in medium.sets)
				set.recycleIn = 2;
			for (int i = 0; i < 20; i++)
				Assert.NotNull(Fetch(null, medium));
		}
	}
}
