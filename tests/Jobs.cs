/*
 * Checks the game end to end through Program.Type and Program.Screen, asserting on the screen text
 * and on objects found in Engine.objects. Engine state, Time.timeScale, PlayerPrefs.path,
 * ControlGameplay.cg and PlayerAttack.pa are static and shared by all tests, so the assembly
 * attribute runs them one at a time and the constructor resets what a test could leave behind.
 * Kill and EnemyAtPlayer put enemy copies straight onto the player rather than waiting for
 * spawners. Timings count frames of Engine.frame, .125 seconds, so one second is 8 frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh, with no saved best score, and plays it as the example does.
public class Jobs {
	public Jobs() {
		// GetTempFileName creates an empty file; deleting it leaves an unused path, so PlayerPrefs
		// reads an empty dictionary.
		PlayerPrefs.path = Path.GetTempFileName();
		File.Delete(PlayerPrefs.path);
		Time.timeScale = 1;
		// Object.Destroy ignores the keep flag, so every object is marked dead, kept ones too, and
		// LoadScene in Program.Start then removes them.
		Engine.objects.ForEach(Object.Destroy);
		Program.Start();
	}

	static ControlGameplay cg => ControlGameplay.cg;
	static PlayerAttack pa => PlayerAttack.pa;
	static string Go(string line) => Program.Type(line);
	static GameObject[] Enemies => Engine.objects.Where(o => o.tag == "Enemy" && o.activeSelf).ToArray();
	static Spawner[] Spawners => Engine.objects.Select(o => o.GetComponent<Spawner>()).Where(s => s != null).ToArray();

	/// <summary>
	/// The copy is active, so Instantiate wakes its components, unlike those of the inactive
	/// prefab.
	/// </summary>
	static void EnemyAtPlayer() => Object.Instantiate(Spawners[0].creep[0], new Vector2(0, 0), Quaternion.identity);

	// An attack key, then n enemies at the player.
	static void Kill(int n) {
		Go("A");
		// Each Go runs one frame, and the stub checks overlaps before any Update, so these enemies
		// meet the colliders as the first press left them.
		for (int i = 0; i < n; i++) EnemyAtPlayer();
		Go("A");
	}

	[Fact]
	public void PlayStartsTheGame() {
		Assert.StartsWith("Menu", Program.Screen());
		Assert.StartsWith("score 0 ", Go("Play"));
		Assert.Equal("playing", cg.au.state);
	}

	[Fact]
	public void SpawnersSendEnemiesAfterStartWaitThenEverySpawnWait() {
		Go("Play");
		foreach (var s in Spawners) s.spawnLeastWait = s.spawnMostWait = 1;
		// With startWait 1, none is expected after 7 frames, one per spawner at its position on
		// the 8th, and four more 8 frames later.
		Go("7");
		Assert.Empty(Enemies);
		Assert.EndsWith("enemies (-8.0,0.0) (8.0,0.0) (0.0,6.0) (0.0,-6.0)", Go(""));
		Go("7");
		Assert.Equal(4, Enemies.Length);
		Go("");
		Assert.Equal(8, Enemies.Length);
	}

	[Fact]
	public void OnlyTheFirstCreepUntilTheScorePasses50() {
		Go("Play");
		foreach (var s in Spawners) s.spawnLeastWait = s.spawnMostWait = Engine.frame;
		Go("8");
		Kill(50);
		// An enemy's first MonoBehaviour is its mover, since the collider is only a Behaviour;
		// dynamic reads its speed member whatever the mover's type.
		float[] Speeds() => Enemies.Select(e => (float)((dynamic)e.GetComponent<MonoBehaviour>()).speed).ToArray();
		Assert.All(Speeds(), v => Assert.Equal(2, v));
		Kill(1);
		Go("4");
		Assert.Contains(3, Speeds());
	}

	[Fact]
	public void EnemiesMoveAndVanishAtTheDestroyer() {
		Go("Play 9");
		Assert.EndsWith("enemies (-7.8,0.0) (7.8,0.0) (0.0,5.8) (0.0,-5.8)", Go(""));
		Go("30");
		Assert.True(cg.destroyer.activeSelf);
		Assert.Empty(Enemies);
	}

	[Fact]
	public void AttackKeysSwitchThatSide() {
		Go("Play");
		var keys = "LeftArrow A RightArrow D UpArrow W DownArrow S".Split(' ');
		var sides = new[] { pa.Left, pa.Left, pa.Right, pa.Right, pa.Top, pa.Top, pa.Bot, pa.Bot };
		var anims = "Left Left Right Right Top Top Bottom Bottom".Split(' ');
		for (int i = 0; i < 8; i++) {
			Assert.Contains($"taps {i + 1} ", Go(keys[i]));
			Assert.True(sides[i].enabled);
			Assert.True(pa.GetComponent<Animator>().bools["isAttack" + anims[i]]);
			Go("");
			Assert.False(sides[i].enabled || pa.GetComponent<Animator>().bools["isAttack" + anims[i]]);
		}
	}

	[Fact]
	public void KillingAnEnemyScoresAndChargesPower() {
		Go("Play");
		Kill(1);
		Assert.StartsWith("score 1 taps 2 skills 0 power 5 ", Program.Screen());
		Assert.Equal(1, pa.au.shots);
		Assert.Empty(Enemies);
		Assert.False(pa.fullPower.activeSelf);
		Kill(19);
		Assert.Contains("power 100 ", Program.Screen());
		Assert.True(pa.fullPower.activeSelf);
	}

	[Fact]
	public void AnUnarmedTouchEndsTheGame() {
		Go("Play");
		Kill(3);
		Assert.Contains("music stopped 1 icon on camera (0.00,0.00) | GAME OVER 3 best 3", Go("40"));
		Assert.True(pa == null);
		Assert.Empty(Spawners);
		Go("40");
		Assert.Empty(Enemies);
	}

	[Fact]
	public void PowerSkillNeedsAFullMeterAndLastsOneSecond() {
		Go("Play");
		Kill(19);
		// One kill gives 5 power, so 19 kills give 95 and Space is expected to do nothing; the
		// 20th kill fills it to 100.
		Assert.Contains("skills 0 power 95 ", Go("Space"));
		Kill(1);
		Assert.Contains("skills 1 power 0 ", Go("Space"));
		Assert.True(pa.skillEffect.activeSelf && pa.shaker.activeSelf && pa.Skill.enabled && pa.thunder1[1].bools["Active"]);
		Assert.False(pa.fullPower.activeSelf);
		EnemyAtPlayer();
		Assert.StartsWith("score 21 ", Go(""));
		Go("7");
		Assert.False(pa.skillEffect.activeSelf || pa.shaker.activeSelf || pa.Skill.enabled || pa.thunder1[0].bools["Active"]);
	}

	[Fact]
	public void CameraShakesForOneSecondOnEachSkill() {
		Go("Play");
		for (int i = 0; i < 2; i++) {
			Kill(20);
			Go("Space");
			for (int f = 0; f < 8; f++) {
				var p = pa.shaker.transform.position;
				// The squared offset must be above zero and at most .04, so the camera is expected
				// to move by up to 0.2 units in each of the 8 frames.
				Assert.InRange(p.x * p.x + p.y * p.y + p.z * p.z, 1e-12, .04);
				Go("");
			}
			Assert.Contains("camera (0.00,0.00)", Program.Screen());
			Assert.Equal(0, pa.shaker.transform.position.x);
		}
	}

	[Fact]
	public void BackgroundFollowsTheScore() {
		Go("Play");
		// Kills add up to 99, 100, 200, 300, 499 and 500 in total, with the background expected to
		// change at 100, 200, 300 and 500.
		foreach (var (kills, bg) in new[] { (99, "bg"), (1, "level0"), (100, "level1"), (100, "level2"), (199, "level2"), (1, "level3") }) {
			Kill(kills);
			Assert.Contains(" bg " + bg + " ", Program.Screen());
		}
	}

	[Fact]
	public void PauseHoldsTimeAndResumeUndoesIt() {
		Go("Play 9");
		Kill(20);
		Go("Space");
		// The text after the last bar is the enemy list.
		var enemies = Go("Pause").Split('|')[^1];
		var paused = Go("40");
		Assert.Contains(" music paused 1 ", paused);
		Assert.Contains("| PAUSED | SKILL |", paused);
		Assert.Equal(enemies, paused.Split('|')[^1]);
		var resumed = Go("Resume");
		Assert.Contains(" music playing ", resumed);
		Assert.DoesNotContain("PAUSED", resumed);
		Assert.NotEqual(enemies, resumed.Split('|')[^1]);
		Assert.DoesNotContain("SKILL", Go("7"));
	}

	[Fact]
	public void MenuAndRestartFromTheGameOverPanel() {
		Go("Play");
		Kill(3);
		Go("40");
		Assert.StartsWith("score 0 taps 0 ", Go("Restart"));
		Assert.False(cg.deadPanel.activeSelf);
		Assert.Contains("GAME OVER 0 best 3", Go("40"));
		Assert.Equal("Menu: best 3", Go("Menu"));
	}

	[Fact]
	public void MuteSwapsTheIconAndVolume() {
		Assert.Contains("music playing 1 icon on ", Go("Play"));
		Assert.Contains("music playing 0 icon off ", Go("Mute"));
		Assert.Contains("music playing 1 icon on ", Go("Mute"));
	}

	[Fact]
	public void BestScoreIsKeptAndOnlyRaised() {
		Assert.Equal("Menu: best 0", Program.Screen());
		Assert.True(PlayerPrefs.HasKey("High Score"));
		var first = Score.s;
		Go("Play");
		Kill(2);
		Assert.Contains("GAME OVER 2 best 2", Go("40"));
		Go("Restart");
		Kill(1);
		Assert.Contains("GAME OVER 1 best 2", Go("40"));
		// Though both scene builders add a Score, only one object carrying Score is expected to
		// remain, the same one after Restart.
		Assert.Same(first, Score.s);
		Assert.Single(Engine.objects, o => o.GetComponent<Score>() != null);
		// A fresh start over the same prefs file must still show the best score.
		Engine.objects.ForEach(Object.Destroy);
		Program.Start();
		Assert.Equal("Menu: best 2", Program.Screen());
	}

	[Fact]
	public void TheDestroyerClearsOnlySteps() {
		Go("Play");
		// An untagged collider at the origin, which the destroyer is expected to leave alone while
		// it removes the Step.
		var other = new GameObject();
		other.AddComponent<Collider2D>();
		Assert.Contains("GAME OVER", Go("40"));
		Go("");
		Assert.DoesNotContain(Engine.objects, o => o.tag == "Step");
		Assert.Contains(other, Engine.objects);
	}
}
