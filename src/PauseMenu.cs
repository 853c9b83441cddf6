using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour {
    public GameObject PauseUI;
    public bool paused = false;
    // Use this for initialization
    void Start () {
        PauseUI.SetActive(false);

    }
	
	// Update is called once per frame
	void Update () {
		// The timeScale is written every frame from paused, so Resume only needs to clear the
		// flag.
		if (Input.GetButtonDown("Pause"))
        {
            paused = !paused;
        }
        if (paused)
        {
            PauseUI.SetActive(true);
            // At timeScale 0, Update still runs and can read input, so the pause button can
            // unpause.
            Time.timeScale = 0;
        }
        if (!paused)
        {
            PauseUI.SetActive(false);
            Time.timeScale = 1;
        }
	}
    public void Resume()
    {
        paused = false;
    }
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void MainMenu()
    {
        // Leaving while paused must not carry timeScale 0 into the menu, whether this frame's Update
        // runs before or after this button.
        Resume();
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    public void Quit()
    {
        Application.Quit();
    }
}
