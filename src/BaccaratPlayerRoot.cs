/*
 * Collects the table's Baccarat seats, gives each one its array position as constSeatIDX in Awake,
 * and returns a seat by index.
 */
using UnityEngine;

public class BaccaratPlayerRoot : MonoBehaviour
{
    [SerializeField]
    private BaccaratPlayer[] player;

    void Awake()
    {
        if (player != null)
        {
            for (int i = 0; i < player.Length; ++i)
            {
                player[i].constSeatIDX = i;
            }
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Indexes the array directly, so the index must be between 0 and player.Length - 1.
    /// </summary>
    public GamePlayer GetPlayer(int index)
    {
        return player[index];
    }
}
