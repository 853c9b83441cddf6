/*
 * Runs the enemy's side of the fight. While pusk is set, a ten-second timer counts up, then
 * restarts and plays the enemy_attack animation. Health is shown on a text mesh, and WinMenu
 * reports a win when it runs out. Damage from matched cards resets the timer, and pause stops it
 * for ten seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Pinkie : MonoBehaviour {
    public int maxHealth = 100;
    public int curHealth;
    public Animator ani;
    [SerializeField] private WinMenu cam;
    [SerializeField] private TextMesh healthPinkie;
    [SerializeField] private TextMesh timetillattack;
    [SerializeField] private CMC player;
    [SerializeField] private enemy_attack at;
    public float time;
    public float timeshow;
    public bool pusk;
    public Color colorr;
    public Color color1;

    // Use this for initialization
    void Start () {
        ani = GetComponent<Animator>();
        curHealth = maxHealth;
        healthPinkie.text = "Health: " + maxHealth;
    }
	
	// Update is called once per frame
	void Update () {
        // timeshow is taken before this frame's increment, so the countdown label lags the timer
        // by one frame.
        timeshow = 10 - time;
        if (pusk)
        {
            if (time >= 0 && time < 10)
            {
                time += Time.deltaTime ;
            }

            if (time >= 10)
            {
                time = 0;
                at.Attacking();
            }
        }
        timetillattack.text = "До атаки: " + timeshow;
        if(curHealth > maxHealth)
        {
            curHealth = maxHealth;
        }
        healthPinkie.text = "Health: " + curHealth;
        if (curHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        cam.Win();
        
    }
    public void Damage(int dmg)
    {
        // Each point of dmg costs 10 health, so a card multiplier of 3 removes 30.
        curHealth -= dmg * 10;
        time = 0;
        ani.Play("take_damage_pinkie");
    }
    public void Attack(int atk)
    {
        at.Attacking();
        
    }
    public void pause()
    {

        StartCoroutine(pausetimer());

    }
    IEnumerator pausetimer()
    {
        // The timer stays stopped until this coroutine sets pusk back to true.
        pusk = false;
        yield return new WaitForSeconds(10);
        pusk = true;

    }
}
