using UnityEngine;

/// <summary>
/// Marks a summoning plate.
/// </summary>
public class SummonParticle : MonoBehaviour
{
}
