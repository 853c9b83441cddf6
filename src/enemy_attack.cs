using UnityEngine;

public class enemy_attack : MonoBehaviour {
    [SerializeField] private CMC player;
    public Animator ani;

    // Use this for initialization
    void Start () {
        ani = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update () {
	
	}
    /// <summary>
    /// Passes hp straight to CMC.Damage, where it is scaled by CMCHealthDmg.
    /// </summary>
    public void Attack(int hp)
    {
        player.Damage(hp);
    }
    /// <summary>
    /// Only starts the animation; any damage must come from elsewhere, such as an animation event
    /// calling Attack.
    /// </summary>
    public void Attacking()
    {
        ani.Play("attack_pinkie");
    }
}
