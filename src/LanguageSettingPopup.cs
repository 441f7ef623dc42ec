/*
 * Language picker that builds one LanguageSettingObject row per known language in Awake and lays
 * them out in a grid. A row click calls SetLanguage, which records the choice and shows only that
 * row's toggle. OK applies a changed choice and reloads the scene, while cancel discards it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageSettingPopup : MonoBehaviour
{

    public LanguageSettingObject languageSettingObjectPrefab;
    public UIGrid grid;

    public string selectedLanguage = string.Empty;

    private List<LanguageSettingObject> objectList = new List<LanguageSettingObject>();

    // Use this for initialization
    void Awake()
    {
        string[] knownLanguages = Localization.knownLanguages;

        foreach (string key in knownLanguages)
        {
            LanguageSettingObject obj = GameObjectPool.Instantiate<LanguageSettingObject>(languageSettingObjectPrefab.gameObject);
            obj.Set(key, this);
            // Transform values are reset after parenting so each row keeps its prefab size and
            // grid.Reposition can place it.
            obj.transform.parent = grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;

            objectList.Add(obj);
        }

        grid.Reposition();
    }

    public void SetLanguage(string key)
    {
        selectedLanguage = key;


        foreach (LanguageSettingObject obj in objectList)
        {
            if (obj.key == key)
            {
                obj.toggleSprite.alpha = 1f;
            }
            else
            {
                obj.toggleSprite.alpha = 0f;
            }
        }
    }

    public void ButtonClick()
    {

    }

    public void OnOkButtonClicked()
    {
        if (!string.IsNullOrEmpty(selectedLanguage))
        {
            // Nothing is saved or reloaded when no row was clicked or the chosen language is
            // already active; the popup is destroyed either way.
            if (selectedLanguage != Localization.language)
            {
                LanguageSetting.SetLanguage(selectedLanguage);
                UnityEngine.SceneManagement.SceneManager.LoadScene("Game 1");
            }
        }

        GameObjectPool.Destroy(this.gameObject);
    }

    public void OnCancelButtonClicked()
    {
        GameObjectPool.Destroy(this.gameObject);
    }
}
