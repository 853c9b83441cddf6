using UnityEngine;

public class CMC_Attack : MonoBehaviour {
    [SerializeField] private Pinkie enemy;
    public Animator ani;

    // Use this for initialization
    void Start () {
        ani = GetComponent<Animator>();
    }
    /// <summary>
    /// atkid is the matched card's multi (1 bomb, 2 rocket, 3 other): Pinkie loses atkid times 10.
    /// </summary>
    public void Attack_CMC(int atkid)
    {
        ani.Play("attack_cmc");
        enemy.Damage(atkid);
    }
}
