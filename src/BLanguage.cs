using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// One button per language; all instances share one static event so only the chosen one is
/// highlighted.
/// </summary>
[RequireComponent(typeof(Button))]
public class BLanguage : MonoBehaviour 
{
    [SerializeField]
    private string LanguageCode;

    [SerializeField]
    private bool HighlighSelected = false;

    [SerializeField]
    private Color NormalTextColor = Color.white;
    [SerializeField]
    private Color HighlightTextColor = Color.white;

    /// <summary>
    /// The last selected button, shared across all instances.
    /// </summary>
    public static BLanguage language { get; private set; }

    public string languageCode{ get{ return LanguageCode; } }
    public void SetLanguage()
    {
        language = this;
        _languageSelected.Invoke();
    }

    public void Awake()
    {
        _languageSelected.AddListener(() =>
        {
            // Every registered button runs this on each selection and recolours itself; the
            // event is shared and outlives a reloaded scene, so a destroyed button skips it.
            if (this != null)
                GetComponentInChildren<Text>().color = (language == this ? HighlightTextColor : NormalTextColor);
        });
    }

    public void Start()
    {
    	// Marks the button matching the current language at startup.
    	if (LocalizationManager.CurrentLanguageCode == LanguageCode)
    		SetLanguage();
    }

    private void Update()
    {
        // Reselects every frame so the chosen button stays highlighted after focus moves.
        if (HighlighSelected && language == this)
            GetComponent<Button>().Select();
    }

    private static UnityEvent _languageSelected = new UnityEvent();
}
