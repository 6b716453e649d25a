/*
 * Switches the localization to the language of the most recently chosen BLanguage button, then
 * passes OmnitureKey to ADBMobileController.TrackLanguage.
 */
using DG.Tweening;
using UnityEngine;
using I2.Loc;

public class BLanguageMenu : BBaseUI
{
	public string OmnitureKey;
	
    public void SetLanguage()
    {
        // BLanguage.language stays unset until some BLanguage button's SetLanguage runs, so one
        // must run before this.
        LocalizationManager.CurrentLanguageCode = BLanguage.language.languageCode;
        ADBMobileController.TrackLanguage(OmnitureKey);
    }
}
