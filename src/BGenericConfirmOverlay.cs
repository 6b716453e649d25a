using System;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes-or-no question over the game; each answer closes it and then calls its action.
/// </summary>
public class BGenericConfirmOverlay : BBaseOverlay
{
	public static BGenericConfirmOverlay Instance { get; private set; }

	[SerializeField]
	private Localize header;

	[SerializeField]
	private Localize description;

	[SerializeField]
	private TextMeshProUGUI confirmText;

	[SerializeField]
	private Button confirmButton;

	[SerializeField]
	private Button cancelButton;

	private Action onConfirm;
	private Action onCancel;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		confirmButton.onClick.AddListener(delegate
		{
			PlayButtonForwardSound();
			fadeOut(onConfirm);
		});
		cancelButton.onClick.AddListener(onEscape);
		animateOutScaleInstant();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The button's text is shown translated when the term table has it, else as given.
	/// </summary>
	public static void SpawnConfirm(string _headerTerm, string _descriptionTerm, string _confirmText, Action _onConfirm, Action _onCancel, bool _hideCancel)
	{
		Instance.header.Term = _headerTerm;
		Instance.description.Term = _descriptionTerm;
		Instance.confirmText.text = LocalizationManager.GetTranslation(_confirmText) ?? _confirmText;
		Instance.onConfirm = _onConfirm;
		Instance.onCancel = _onCancel;
		Instance.cancelButton.gameObject.SetActive(!_hideCancel);
		Instance.gameObject.SetActive(true);
		Instance.PlayMenuInSound();
		Instance.fadeIn();
	}

	protected override void onEscape()
	{
		if (cancelButton.gameObject.activeSelf)
		{
			PlayMenuOutSound();
			fadeOut(onCancel);
		}
	}
}
