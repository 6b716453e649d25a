using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game over screen: how far the party got, and a button to go on.
/// </summary>
public class BResultsOverlay : BBaseOverlay
{
	public static BResultsOverlay Instance { get; private set; }

	[SerializeField]
	private TextMeshProUGUI progress;

	[SerializeField]
	private Button continueButton;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		continueButton.onClick.AddListener(goOn);
		animateOutScaleInstant();
		gameObject.SetActive(false);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		progress.text = PlayerManager.Instance.Progress.ToString();
		PlayMenuInSound();
		fadeIn();
	}

	// Going on heals the girls and loads the scene again, which goes on from the saved progress.
	private void goOn()
	{
		PlayButtonForwardSound();
		PlayerManager.HealAllGirls();
		SaveLoadManager.Save();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
