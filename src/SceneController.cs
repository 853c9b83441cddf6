/*
 * Lays out a 2 by 4 grid of MemoryCard objects with shuffled pair ids and judges each pair of
 * reveals. A match destroys both cards and makes the player attack with the card's multiplier. A
 * mismatch waits half a second, triggers the enemy attack and flips both cards back.
 * _firstRevealed and _secondRevealed hold the pending pair. When one tagged card is left, the grid
 * is dealt again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneController : MonoBehaviour
{
    public int gridRows = 2;
    public int gridCols = 4;
    public float offsetX = 2f;
    public float offsetY = 2.5f;
    private Vector3 startPos;
    public GameObject startcard;

    [SerializeField] private MemoryCard originalCard;
    [SerializeField] private MemoryCard originalCard2;
    [SerializeField] private CMC player;
    [SerializeField] private Sprite[] images;
    [SerializeField] private TextMesh scoreLabel;
    [SerializeField] private Pinkie enemy;
    MemoryCard _firstRevealed;
    MemoryCard _secondRevealed;
    int _score = 0;

    public bool canReveal
    {
        // Becomes false once a second card is revealed, and blocks further clicks until CheckMatch
        // clears both slots.
        get { return _secondRevealed == null; }
    }
    public GameObject[] allcards;
    // Use this for initialization

    void Start()
    {
        startPos = originalCard.transform.position;
        if (allcards == null)
        {
            allcards = GameObject.FindGameObjectsWithTag("card");
        }
        CardInst();
    }

    // Update is called once per frame
    void Update()
    {
        allcards = GameObject.FindGameObjectsWithTag("card");
        if (allcards.Length == 1)
        {
            CardInst();

        }
    }



    public void CardInst()
    {
        // Eight ids for a 2 by 4 grid, each an even number of times, so every card has a pair.
        int[] numbers = {
            0, 2, 0, 1, 0, 1, 2, 0
            
            };
        numbers = ShuffleArray(numbers);
        for (int i = 0; i < gridCols; i++)
        {
            for (int j = 0; j < gridRows; j++)
            {
                MemoryCard card;
                // The scene card fills the first slot. If it has been destroyed, it compares as
                // null, and a copy of originalCard2 takes its place.
                if (i == 0 && j == 0)
                {
                    if (originalCard != null)
                    {
                        card = originalCard;
                        card.transform.position = startPos;
                    } else
                    {
                        card = Instantiate(originalCard2);
                        card.transform.position = startPos;
                    }

                }
                else
                {
                    card = Instantiate(originalCard2);
                }

                // Row-major index: with gridCols 4, column 3 of row 1 gives 1*4+3 = 7, the last
                // entry.
                int index = j * gridCols + i;
                int id = numbers[index];
                card.SetCard(id, images[id]);

                float posX = (offsetX * i) + startPos.x;
                // Rows run downward: with the default offsets, column 2 of row 1 lands 4 units
                // right of startPos and 2.5 units below it.
                float posY = -(offsetY * j) + startPos.y;
                card.transform.position = new Vector3(posX, posY, startPos.z);
            }
        }
    }

    private int[] ShuffleArray(int[] numbers)
    {
        int[] newArray = numbers.Clone() as int[];
        for (int i = 0; i < newArray.Length; i++)
        {
            int tmp = newArray[i];
            // Random.Range with ints excludes the upper bound, so r falls between i and Length-1,
            // which gives a Fisher–Yates shuffle of the copy.
            int r = Random.Range(i, newArray.Length);
            newArray[i] = newArray[r];
            newArray[r] = tmp;
        }
        return newArray;
    }
    public void CardRevealed(MemoryCard card)
    {
        if (_firstRevealed == null)
        {
            _firstRevealed = card;
        }
        else
        {
            _secondRevealed = card;
            StartCoroutine(CheckMatch());
        }
    }

    private IEnumerator CheckMatch()
    {
        if (_firstRevealed.id == _secondRevealed.id)
        {
            

            // Destruction is delayed half a second, so the matched faces stay visible and multi
            // can still be read on the next line.
            Destroy(_firstRevealed.gameObject, 0.5f);
            Destroy(_secondRevealed.gameObject, 0.5f);
            player.Attack(_firstRevealed.multi);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            enemy.Attack(1);


            _firstRevealed.Unreveal();
            _secondRevealed.Unreveal();
        }

        _firstRevealed = null;
        _secondRevealed = null;
    }


}
