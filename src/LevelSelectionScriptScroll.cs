/*
 * Runs the level-selection screen: a level button plays the click sound, stores the chosen level,
 * shows the loading image and loads the environment selection scene, and the back button returns
 * to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScriptScroll : MonoBehaviour
{

    void Start()
    {
        Time.timeScale = 1;
        int levels = PlayerPrefs.GetInt("totalLevels", 1);  
    }
    public void LevelButtonClicked(int level)
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

        // The button passes a zero-based index, so button 0 stores level 1.
        PlayerPrefs.SetInt("CurrentLevel", level + 1);
        GameObject.Find("Loading").GetComponent<Image>().enabled = true;
        Application.LoadLevel("Environment Selection");
        
    }
    public void BackButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        Application.LoadLevel("MainMenu");
    }
}
