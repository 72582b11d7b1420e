/*
 * Numbers 200 child buttons, unlocks each button up to the saved "level" value, and on a click
 * records the clicked button's name and loads the next build scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class levelSelect : MonoBehaviour {

    public Button[] allLevels;
    public static bool chosen = false;
    public static string level;
	void Start ()
    {
       print(PlayerPrefs.GetInt("level"));

        // Assumes at least 200 children, each with a Text as its first child.
        for (int i = 0; i < 200; i++)
        {
            transform.GetChild(i).name = (i + 1).ToString();
            transform.GetChild(i).transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();

        }

        for(int i = 0; i < allLevels.Length; i++)
        {
            // Button i is enabled when the saved value is at least i, so a saved value of 3
            // unlocks indices 0 through 3.
            if(PlayerPrefs.GetInt("level")>=i)
            {
                allLevels[i].interactable = true;
            }
            else
            {
                allLevels[i].interactable = false;
            }
        }
    }



    public void buttonClick()
    {
        chosen = true;
        // The level is the clicked button's name, one of the "1".."200" names set in Start.
        level = EventSystem.current.currentSelectedGameObject.transform.name;
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex+1);
        
    }




}
