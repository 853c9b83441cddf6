/*
 * Holds the player's health, shows it on a text mesh every frame and reports a loss through
 * WinMenu once health reaches zero. Damage arrives through Damage, and attack ids are passed on to
 * CMC_Attack.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMC : MonoBehaviour {
    public int maxHealth =100;
    public int curHealth;
    [SerializeField] private WinMenu cam;
    public int CMCDamage;
    public int CMCHealthDmg;
    [SerializeField] private CMC_Attack bomb;
    [SerializeField] private TextMesh healthCMC;
    public Animator ani;
    [SerializeField] private Pinkie pinkie;

    // Use this for initialization
    void Start () {
        ani = GetComponent<Animator>();
        curHealth = maxHealth;
	}
	
	// Update is called once per frame
	void Update () {
        healthCMC.text = "Health: " + curHealth;
        if (curHealth > maxHealth)
        {
            curHealth = maxHealth;
        }
        if(curHealth <= 0)
        {
            Die();
        }

	}
    void Die()
    {
        cam.Lose();
    }
    public void Damage(int dmg)
    {
        // Incoming damage is scaled by CMCHealthDmg, so dmg 2 with a factor of 5 removes 10
        // health.
        curHealth -= dmg * CMCHealthDmg;
        ani.Play("take_damage");
    }
    public void Attack(int atkid)
    {
        Debug.Log(atkid);
        bomb.Attack_CMC(atkid);
        
    }
}
