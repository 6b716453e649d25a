// The engine's part, and no more: loads Bootup, runs frames and hands the game the player's
// typed input (see README); Scenes.cs builds what each scene holds.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads one command per line from standard input and runs ten frames after each, so the game has
/// reacted before the next line is read.
/// </summary>
static class Program
{
	static void Main(string[] _args)
	{
		// The first argument wins over GAME_DATA_PATH; with neither, Host keeps its own persistent
		// data path.
		string path = _args.Length > 0 ? _args[0] : Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		if (path != null)
			Host.PersistentDataPath = path;
		// The scenes must be registered before LoadScene can build Bootup from them.
		Scenes.Register();
		Host.LoadScene("Bootup");
		Host.Frames(10);
		Console.WriteLine("commands: click NAME [N], press NAME, release NAME, swipe left|right, key, wait SECONDS, look, quit");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Piped input is echoed so a transcript shows each command beside the output it
			// caused.
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line);
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			if (w[0] == "quit")
				break;
			try
			{
				command(w);
				Host.Frames(10);
			}
			catch (ArgumentException e)
			{
				// Unknown commands and missing buttons arrive here and print only their message; a
				// malformed number or a missing argument throws another exception type and goes to
				// the handler below.
				Console.WriteLine(e.Message);
			}
			catch (Exception e)
			{
				// The engine logs a script's exception and goes on with the next frame.
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + "\n " + e.StackTrace?.Split('\n')[0].Trim());
			}
		}
		Host.Quit();
	}

	/// <summary>
	/// Instantiated copies carry (Clone) in their names; stripping it lets a command use the name
	/// Scenes.cs gave the object.
	/// </summary>
	static string plain(string _name) => _name.Replace("(Clone)", "");

	// The N-th (from 1) active button of that name.
	static Button button(string[] _w, bool _interactable)
	{
		// With _interactable false, press and release also reach disabled buttons. N picks among
		// matches: "click Aura 3" skips two and takes the third, and an N of 0 or less skips none.
		Button b = UnityEngine.Object.FindObjectsOfType<Button>().Where(x => plain(x.name) == _w[1] && (!_interactable || x.IsInteractable()))
			.Skip(_w.Length > 2 ? int.Parse(_w[2]) - 1 : 0).FirstOrDefault();
		if (b == null)
			throw new ArgumentException("no button " + _w[1]);
		return b;
	}

	static void command(string[] _w)
	{
		switch (_w[0])
		{
			case "click": Host.Click(button(_w, true).gameObject); break;
			case "press": Host.Press(button(_w, false).gameObject); break;
			case "release": Host.Release(button(_w, false).gameObject); break;
			case "key":
				// Space goes down, one frame passes, then it goes up, so the game sees both the
				// press and the release.
				Host.KeyDown(KeyCode.Space);
				Host.Frame();
				Host.KeyUp(KeyCode.Space);
				break;
			case "wait": Host.Run(float.Parse(_w[1], CultureInfo.InvariantCulture)); break;
			case "swipe":
				// For left the pointer starts at x 1500, moves to 1000 and lifts at 500; for
				// anything else it runs 500, 1000, 1500. The 0.8 seconds run afterwards let the
				// swipe play out.
				float from = _w[1] == "left" ? 1500f : 500f;
				Host.PointerDown(new Vector2(from, 500f));
				Host.Frame();
				Host.PointerMove(new Vector2(1000f, 500f));
				Host.Frame();
				Host.PointerUp(new Vector2(2000f - from, 500f));
				Host.Run(0.8f);
				break;
			case "look": look(); break;
			default: throw new ArgumentException("unknown command " + _w[0]);
		}
	}

	static void look()
	{
		string scene = Host.ActiveScene;
		// Only the Title scene has the battle state and the map room to report.
		if (scene == "Title")
			scene += ", " + BattleManager.CurrentGameState + ", " + BWorldMapDragger.Instance.CurrentRoom.name;
		Console.WriteLine("scene: " + scene);
		Console.WriteLine("overlays: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
			.Where(m => m is BBaseOverlay || m is BDialogOverlay || m is BUpgradeOverlay || m is BUpgradeConfirm).Select(m => m.name)));
		// Only graphics with nonzero alpha count; graphics that are not text give an empty string
		// and are dropped.
		Console.WriteLine("texts: " + string.Join(" | ", UnityEngine.Object.FindObjectsOfType<Graphic>().Where(g => g.color.a > 0f)
			.Select(g => g is TMP_Text t ? t.text : g is Text x ? x.text : "").Where(s => s != "")));
		// Interactable buttons with the same name collapse into one entry, so ten Aura buttons
		// show as "Aura x10".
		Console.WriteLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.IsInteractable())
			.GroupBy(b => plain(b.name)).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
		BAgent girl = BattleManager.PlayerPartyLead, enemy = BattleManager.EnemyPartyLead;
		// Health and stamina print only while both party leads exist, rounded to one decimal by
		// "0.#".
		if (girl != null && enemy != null)
		{
			foreach (BAgent a in new[] { girl, enemy })
				Console.WriteLine(plain(a.name) + ": health " + a.Health.ToString("0.#") + "/" + a.MaxHealth.ToString("0.#") + ", stamina " + a.Stamina.ToString("0.#"));
		}
	}
}
