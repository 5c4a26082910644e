/*
 * Describes one roulette slot, whose type picks the reward currency.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RouleteItem : MonoBehaviour
{
    public RouleteItemType type;

    [SerializeField] public int revard;
    [SerializeField] private Image sprite;

    [SerializeField] private List<Sprite> boosters = new List<Sprite>();

    public void SetType()
    {
        if (type == RouleteItemType.Booster)
        {
            // A booster slot draws a random icon and stores its index plus one as revard, so icon
            // order decides which booster RouleteController grants. Example: index 1 gives revard
            // 2, a shield.
            var id = Random.Range(0, boosters.Count);
            sprite.sprite = boosters[id];
            revard = id + 1;
        }
    }

    public enum RouleteItemType
    {
        Coins,
        Diamond,
        Booster
    }
}
