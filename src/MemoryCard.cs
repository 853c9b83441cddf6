/*
 * One card of the memory grid: a click hides its back and reports it to SceneController, which
 * calls Unreveal on a mismatch.
 */
using UnityEngine;

public class MemoryCard : MonoBehaviour {

    [SerializeField] private GameObject cardBack;
    [SerializeField] private SceneController controller;
    private SpriteRenderer r;
    public Animator anim;
    int _id;
    public int multi;
    public int id
    {
        get { return _id; }
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        r = GetComponent<SpriteRenderer>();
        anim.Play("card_opening");
        // The attack multiplier comes from the sprite on the renderer when Start runs: bombcard
        // gives 1, rocketcard 2, and any other sprite 3.
        if(r.sprite.name == "bombcard")
        {
            multi = 1;
        }
        else if (r.sprite.name == "rocketcard")
        {
            multi = 2;
        }
        else
        {
            multi = 3;
        }
        
    }

    public void SetCard(int id, Sprite image)
    {
        _id = id;
        GetComponent<SpriteRenderer>().sprite = image;
    }

    public void OnMouseDown()
    {
        // A click does nothing when the card is already face up or two cards are waiting to be
        // judged.
        if (cardBack.activeSelf && controller.canReveal)
        {
            cardBack.SetActive(false);
            controller.CardRevealed(this);
        }
    }

    public void Unreveal()
    {
        cardBack.SetActive(true);
    }
}
