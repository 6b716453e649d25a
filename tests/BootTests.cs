/*
 * Drives the boot sequence, the story movie, the language menu and the away-time reminders, and
 * checks what each leaves behind. Each test registers scene builders with Host.Scene and then
 * loads one, so the objects exist before the scene wakes. GameTest's constructor has already given
 * the test a fresh save folder and a newly loaded game. Time passes only through Host.Run,
 * Host.Frame and Host.Frames, so each assertion is tied to a point in simulated seconds.
 */
using System;
using System.Linq;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
	/// <summary>
	/// The first scene: the flow object and the opening movie that hands its end to it.
	/// </summary>
	private static void bootup()
	{
		// The movie callback reaches the flow manager through its BFManager field and is given a
		// length of 2 seconds, which is why the boot test runs 2.5 seconds before it expects
		// StoryMovie.
		Host.Scene("Bootup", () =>
		{
			BBootupFlowManager flow = Add<BBootupFlowManager>();
			Add<BCNMoviePlayerCallback>().Set("BFManager", flow).Length = 2f;
		});
		// StoryMovie is registered empty so that the flow has a scene to load.
		Host.Scene("StoryMovie", () => { });
		Host.LoadScene("Bootup");
		Host.Frame();
	}

	[Fact]
	public void BootLoadsTheSaveAndTheOpeningMovieLeadsToTheStory()
	{
		// Gold is saved at 5 and then raised to 105 without saving. Reading 5 after bootup shows
		// that the boot scene reloaded the save file and dropped the unsaved 100.
		PlayerManager.Instance.AddCurrency(CurrencyType.Gold, 5);
		SaveLoadManager.Save();
		PlayerManager.Instance.AddCurrency(CurrencyType.Gold, 100);
		bootup();
		Assert.Equal(5, PlayerManager.Instance.GetBalance(CurrencyType.Gold));
		Assert.Equal("Bootup", Host.ActiveScene);
		// 2.5 seconds passes the movie's 2-second length with half a second to spare.
		Host.Run(2.5f);
		Assert.Equal("StoryMovie", Host.ActiveScene);
		// The flow manager is still found after the scene changes, so it outlives the Bootup
		// scene.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<BBootupFlowManager>());
	}

	/// <summary>
	/// Start and End, in seconds, bound the window in which the subtitle's Term is shown.
	/// </summary>
	private static Subtitle line(string _term, float _start, float _end)
	{
		Subtitle s = ScriptableObject.CreateInstance<Subtitle>();
		s.Term = _term;
		s.Start = _start;
		s.End = _end;
		return s;
	}

	[Fact]
	public void StoryShowsEachSubtitleInItsWindowAndAKeyGoesToTitle()
	{
		TextMeshProUGUI text = null;
		Host.Scene("Title", () => { });
		Load(() =>
		{
			text = Add<TextMeshProUGUI>();
			Add<BStoryMoviePlayer>().Set("MediaPlayerCtrl", Add<MediaPlayerCtrl>()).Set("TextField", text)
				.Set("Subtitles", new[] { line("Story/$line_1", 1, 2), line("Story/$line_2", 3, 4) });
		});
		// Trace: at 1.5 s the first subtitle's 1–2 window is open. At 2.5 s no window is open, so
		// the field is empty. At 3.5 s the second subtitle's 3–4 window is open.
		Host.Run(1.5f);
		Assert.Equal("The city is in danger.", text.text);
		Host.Run(1f);
		Assert.Equal("", text.text);
		Host.Run(1f);
		Assert.Equal("Only the girls can save it.", text.text);
		// A Space press and two frames are enough to leave for Title.
		Host.KeyDown(KeyCode.Space);
		Host.Frames(2);
		Assert.Equal("Title", Host.ActiveScene);
	}

	[Fact]
	public void ChosenLanguageIsHighlightedSwitchedAndTracked()
	{
		// One button a language, each with its menu script that reports it.
		Action build = () =>
		{
			foreach (string code in new[] { "en", "es" })
			{
				// Each button's object is named by its code, so GameObject.Find("en") and
				// Find("es") reach it. Both listeners sit on one Button, so a click switches the
				// language and also reports it.
				BLanguage lang = Add<BLanguage>(code).Set("LanguageCode", code).Set("HighlightTextColor", Color.black);
				BLanguageMenu menu = lang.gameObject.AddComponent<BLanguageMenu>();
				menu.OmnitureKey = code + "-key";
				lang.gameObject.AddComponent<Text>();
				lang.GetComponent<Button>().onClick.AddListener(lang.SetLanguage);
				lang.GetComponent<Button>().onClick.AddListener(menu.SetLanguage);
			}
		};
		Load(build);
		// The buttons of a scene loaded before answer no more once it is gone.
		Load(build);
		Func<string, Color> color = _code => GameObject.Find(_code).GetComponent<Text>().color;
		Host.Frame();
		// After one frame the starting language, en, shows the black HighlightTextColor.
		Assert.Equal(Color.black, color("en"));
		Host.Click(GameObject.Find("es"));
		// The click moves the highlight: en goes back to white and es turns black.
		Assert.Equal(new[] { Color.white, Color.black }, new[] { color("en"), color("es") });
		Assert.Equal("es", LocalizationManager.CurrentLanguageCode);
		// The tracked value is the menu's OmnitureKey, es-key, not the bare code.
		Assert.Equal("es-key", ADBMobileController.TrackedLanguages.Last());
		Assert.Equal("¡Vuelve a jugar!", LocalizationManager.GetTranslation("PushNotifications/$title"));
		// The language is static, and later tests expect English text, so it is set back here.
		LocalizationManager.CurrentLanguageCode = "en";
	}

	[Fact]
	public void AwayTheGameSchedulesTheGiftAndRechargingSuperRemindersAndBackClearsThem()
	{
		bootup();
		foreach (PPG girl in new[] { PPG.Blossom, PPG.Bubbles, PPG.Buttercup })
			PlayerManager.UnlockGirl(girl);
		// The list is read again after each pause and quit to see what was scheduled or cleared.
		var sent = NPBinding.NotificationService.ScheduledNotifications;
		// The tornado is charged: only the gift's reminders.
		Host.Pause(true);
		Assert.Equal(3, sent.Count);
		PlayerManager.GetSuperAttackHandle(SuperAttack.TornadoTrio).Use();
		Host.Pause(true);
		// Rounded hours from now: 6, 30 and 78 are the gift reminders, and 4, 52 and 100 are the
		// used tornado's recharge. The count is 6, not 9, so the second pause replaced the earlier
		// three rather than adding to them.
		Assert.Equal(new double[] { 6, 30, 78, 4, 52, 100 }, sent.Select(n => Math.Round((n.FireDate - DateTime.Now).TotalHours, 2)));
		Assert.All(sent, n => Assert.Equal("Come back and play!", n.AndroidProperties.ContentTitle));
		Assert.Equal("The Tornado Trio is charged.", sent[3].AlertBody);
		// While notifications are disallowed, a quit leaves the list empty. Once they are allowed
		// again, a quit schedules all six, and unpausing clears them.
		GameNotifications.AllowNotifications = false;
		Host.Quit();
		GameNotifications.AllowNotifications = true;
		Assert.Empty(sent);
		Host.Quit();
		Assert.Equal(6, sent.Count);
		Host.Pause(false);
		Assert.Empty(sent);
	}
}
