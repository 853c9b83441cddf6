using UnityEngine;
using UnityEngine.SceneManagement;

public class Fade : MonoBehaviour {
    public Animator ani;
    private int scene;

    // Use this for initialization
    void Start () {
        ani = GetComponent<Animator>();
    }
    /// <summary>
    /// Plays the fade-out; the event at its end calls LoadScene with this build index.
    /// </summary>
    public void EndScene(int index)
    {
        scene = index;
        ani.Play("fade_out");
    }
    public void LoadScene()
    {
        SceneManager.LoadScene(scene);
    }
}
