/*
 * Hides both result panels when the scene starts. Win and Lose each show one panel, and neither
 * one hides the other.
 */
using UnityEngine;

public class WinMenu : MonoBehaviour {
    public GameObject WinUI;
    public GameObject LoseUI;
    // Use this for initialization
    void Start () {
        WinUI.SetActive(false);
        LoseUI.SetActive(false);
    }
    public void Win()
    {
        WinUI.SetActive(true);
    }
    public void Lose()
    {
        LoseUI.SetActive(true);
    }
}
