/*
 * Switches between the main and level-select panels, and starts a level by asking Fade to end the
 * scene with a build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
    public GameObject MainMenuUI;
    public GameObject LevelMenuUI;
    public GameObject OptionsMenuUI;
    [SerializeField] private Fade fade;
    // Use this for initialization
    void Start()
    {
        MainMenuUI.SetActive(true);
        LevelMenuUI.SetActive(false);
        OptionsMenuUI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Play()
    {
        // Play, Play2 and Play3 pass build indices 1, 2 and 3, leaving index 0 for this menu,
        // which PauseMenu loads.
        fade.EndScene(1);
    }
    public void Quit()
    {
        Application.Quit();
    }
    public void Level()
    {
        MainMenuUI.SetActive(false);
        LevelMenuUI.SetActive(true);
    }
    public void Play2()
    {
        fade.EndScene(2);
    }
    public void Play3()
    {
        fade.EndScene(3);
    }
    public void ToMenu()
    {
        MainMenuUI.SetActive(true);
        LevelMenuUI.SetActive(false);
        OptionsMenuUI.SetActive(false);
    }
}
