// The host's part, done in the game by Unity and its scene files: builds the scenes "Menu" and
// "Gameplay", turns typed lines into key presses and button clicks, runs the frames and prints the screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Set by the Menu scene builder; Button routes Play to it while ControlGameplay.cg is null.
	/// </summary>
	public static ControlGameScene menu;
	public static ControlSound sound;

	public static void Main() {
		Start();
		Console.WriteLine("Each line: a key (A, LeftArrow, Space, ...), a button (Play, Pause, Resume, Menu, Restart, Mute), a number of frames.");
		Console.WriteLine(Screen());
		// The loop ends when ReadLine returns null at the end of input, and each line is answered
		// by the screen after its frames have run.
		for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Type(line));
	}

	public static void Start() {
		// The builders must be registered before LoadScene, which looks the name up in
		// Engine.scenes and throws KeyNotFoundException for an unknown one.
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Gameplay"] = Gameplay;
		SceneManager.LoadScene("Menu");
	}

	/// <summary>
	/// Words act in order: a number sets the frame count (the last wins, so "2 5" runs 5), a
	/// KeyCode name queues a press and a button name clicks at once. Keys are cleared after each
	/// frame, so "A 3" shows A to the first of three frames; an empty line steps one frame, and 0
	/// or a negative number steps none.
	/// </summary>
	public static string Type(string line) {
		int frames = 1;
		foreach (var w in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			if (int.TryParse(w, out int n)) frames = n;
			else if (Enum.TryParse(w, out KeyCode k)) Engine.Press(k);
			else if (Button(w) is Action click) click();
			else Console.WriteLine("unknown: " + w);
		Engine.Step(frames);
		return Screen();
	}

	static Action Button(string w) {
		var cg = ControlGameplay.cg;
		// Matching is case-sensitive, and a null result makes Type print "unknown".
		if (cg == null) return w == "Play" ? menu.Play : null;
		return w switch { "Pause" => cg.Pause, "Resume" => cg.Resume, "Menu" => cg.Menu, "Restart" => cg.RestartGame, "Mute" => sound.OnClick, _ => null };
	}

	/// <summary>
	/// Gives the menu line while ControlGameplay.cg is null, otherwise one line of readings; Up
	/// adds a section only for an active panel, and the enemy list leaves out inactive objects such
	/// as the creep prefabs.
	/// </summary>
	public static string Screen() {
		var cg = ControlGameplay.cg;
		if (cg == null) return "Menu: best " + Score.s.GetHighScore();
		var pa = PlayerAttack.pa;
		var cam = pa.shaker.transform.position;
		string Up(GameObject panel, string text) => panel.activeSelf ? " | " + text : "";
		return $"score {cg.scoreText.text} taps {cg.countingText.text} skills {cg.skillText.text} power {pa.slider.value} bg {cg.bg.sprite.name}"
			+ $" music {cg.au.state} {cg.au.volume} icon {sound.GetComponent<Image>().sprite.name} camera ({cam.x:0.00},{cam.y:0.00})"
			+ Up(cg.pausePanel, "PAUSED") + Up(cg.deadPanel, $"GAME OVER {cg.endScoreText.text} best {cg.HighScoreText.text}")
			+ Up(pa.skillEffect, "SKILL") + Up(pa.fullPower, "FULL POWER") + " | enemies"
			+ string.Concat(Engine.objects.Where(o => o.tag == "Enemy" && o.activeSelf).Select(o => $" ({o.transform.position.x:0.0},{o.transform.position.y:0.0})"));
	}

	/// <summary>
	/// The stub GameObject adds itself to Engine.objects when constructed, and components added
	/// after SetActive(false) are not woken until the object is activated.
	/// </summary>
	static GameObject New(string tag = "Untagged", float x = 0, float y = 0, bool on = true) {
		var g = new GameObject { tag = tag };
		g.transform.position = new Vector3(x, y);
		g.SetActive(on);
		return g;
	}

	/// <summary>
	/// With isTrigger set, the stub reports this circle's overlaps with any other enabled collider,
	/// trigger or not.
	/// </summary>
	static Collider2D Trigger(GameObject g, float radius) {
		var c = g.AddComponent<Collider2D>();
		c.isTrigger = true;
		c.radius = radius;
		return c;
	}

	static Text Label(GameObject g) {
		var t = g.AddComponent<Text>();
		t.text = "0";
		return t;
	}

	static void Menu() {
		New().AddComponent<Score>();
		menu = New().AddComponent<ControlGameScene>();
	}

	static void Gameplay() {
		New().AddComponent<Score>();
		var ui = New();
		var cg = ui.AddComponent<ControlGameplay>();
		cg.scoreText = Label(ui);
		cg.countingText = Label(ui);
		cg.endScoreText = Label(ui);
		cg.HighScoreText = Label(ui);
		cg.skillText = Label(ui);
		cg.deadPanel = New(on: false);
		cg.pausePanel = New(on: false);
		cg.au = ui.AddComponent<AudioSource>();
		cg.bg = ui.AddComponent<SpriteRenderer>();
		cg.bg.sprite = new Sprite { name = "bg" };
		cg.level = Enumerable.Range(0, 4).Select(i => new Sprite { name = "level" + i }).ToArray();
		cg.destroyer = New("Destroyer", on: false);
		cg.destroyer.AddComponent<Destroyer>();
		// With radius 100 it overlaps, once activated, every collider built here, all of which
		// start within a few units of the origin.
		Trigger(cg.destroyer, 100);

		var button = New();
		sound = button.AddComponent<ControlSound>();
		sound.au = cg.au;
		// The same Sprite instance goes to the Image and to sound.on, so the screen starts with
		// icon on.
		sound.on = button.AddComponent<Image>().sprite = new Sprite { name = "on" };
		sound.off = new Sprite { name = "off" };
		New("Step", 3, 3).AddComponent<Collider2D>();

		// The body collider is the one that enemies reach; the attack colliders are smaller.
		var pa = (cg.player = New("Player")).AddComponent<PlayerAttack>();
		cg.player.AddComponent<Animator>();
		Trigger(cg.player, 1);
		pa.Left = Trigger(cg.player, .1f);
		pa.Right = Trigger(cg.player, .1f);
		pa.Top = Trigger(cg.player, .1f);
		pa.Bot = Trigger(cg.player, .1f);
		pa.Skill = Trigger(cg.player, .1f);
		pa.au = cg.player.AddComponent<AudioSource>();
		pa.au.clip = new AudioClip { name = "hit" };
		pa.cg = cg;
		pa.slider = cg.player.AddComponent<Slider>();
		pa.slider.maxValue = 100;
		pa.skillEffect = New(on: false);
		pa.fullPower = New(on: false);
		pa.thunder1 = new[] { New().AddComponent<Animator>(), New().AddComponent<Animator>() };
		pa.shaker = New(on: false);
		pa.shaker.AddComponent<CameraShaker>();
		pa.spawner = New();
		// Each spawner is made a child of this object, so destroying it destroys them too through
		// the stub's recursive Destroy.
		Side<MoveToRight>(pa.spawner, -8, 0, (m, speed) => m.speed = speed);
		Side<MoveToLeft>(pa.spawner, 8, 0, (m, speed) => m.speed = speed);
		Side<MoveToBottom>(pa.spawner, 0, 6, (m, speed) => m.speed = speed);
		Side<MoveToTop>(pa.spawner, 0, -6, (m, speed) => m.SetSpeed(speed));
	}

	// A spawner and its two creep prefabs, kept inactive as prefabs are, that move toward the player.
	static void Side<T>(GameObject parent, float x, float y, Action<T, float> setSpeed) where T : MonoBehaviour, new() {
		var s = New(x: x, y: y).AddComponent<Spawner>();
		s.transform.parent = parent.transform;
		s.startWait = 1;
		s.spawnLeastWait = 1;
		s.spawnMostWait = 3;
		s.creep = new[] { 2f, 3f }.Select(speed => {
			// The prefab is inactive before its components are added, so they get no Awake and the
			// frame step skips them; Instantiate wakes the active copies.
			var e = New("Enemy", on: false);
			Trigger(e, .5f);
			setSpeed(e.AddComponent<T>(), speed);
			return e;
		}).ToArray();
	}
}
