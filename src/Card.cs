/*
 * Serializable card data: an id, a name, a type and the monster's picture.
 */
using UnityEngine;

[System.Serializable]
public class Card
{
    public enum CardType
    {
        MONSTER,
    }

    public int id;
    public string CardName;
    public CardType cardType;
    public Sprite MonsterImage;
}
