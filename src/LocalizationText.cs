/*
 * Replaces the attached Text component's content in Awake with the localized value for key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour {

    public string key = string.Empty;

    void Awake()
    {
        GetComponent<Text>().text = LocalizationManager.GetInstance.GetValue(key);
    }
}
