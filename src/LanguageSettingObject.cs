/*
 * One row in the language list. Set shows the language name twice: label in the current language,
 * and label2 in the row's own language. It does this by switching Localization.language to key for
 * a moment and then restoring it. The toggle is visible only for the active language, and a click
 * reports key to the owning popup.
 */
using UnityEngine;

public class LanguageSettingObject : MonoBehaviour
{
    public UISprite bgSprite;
    public UISprite toggleSprite;
    public UILabel label;
    public UILabel label2;
    public string key = string.Empty;


    private LanguageSettingPopup popup;

    public void Set(string key, LanguageSettingPopup popup)
    {
        this.key = key;

        string current_key = Localization.language;

        label.text = Localization.Get(key);

        Localization.language = key;

        label2.text = Localization.Get(key);

        Localization.language = current_key;

        if (Localization.language == key)
        {
            toggleSprite.alpha = 1f;
        }
        else
        {
            toggleSprite.alpha = 0f;
        }

        this.popup = popup;
    }

    public void OnButtonClicked()
    {
        popup.SetLanguage(key);
    }
}
