/*
 * Keeps one object alive across scene loads, loads build-index scene 1 as soon as it starts, and
 * while running erases all saved preferences whenever the D key is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagerSelf : Singleton<SceneManagerSelf> {

    public string defultTxtChinese;
    public string defultTxtEnglish;
    public string  defultTxtJapanese;

    public string ShareUrl;
    public string RateUrl;

    // Use this for initialization
    void Start () {
		DontDestroyOnLoad(gameObject);
		LoadScene(1);
    }
    public void LoadScene(int index)
	{
	    SceneManager.LoadScene(index);
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (Input.GetKeyDown(KeyCode.D))
        {
            // Removes every stored key, so the saved level and best score both start over.
            PlayerPrefs.DeleteAll();
        }
    }
}
