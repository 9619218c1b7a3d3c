/*
 * Awake sets current and indexes cards by id into all_cards, and a repeated id keeps the later
 * card.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public static CardManager current;

    public Card[] cards;
    public Dictionary<int, Card> all_cards = new Dictionary<int, Card>();

    void Awake()
    {
        current = this;
        foreach (Card card in cards)
        {
            all_cards[card.id] = card;
        }
    }
}
