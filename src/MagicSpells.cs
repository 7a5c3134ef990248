using UnityEngine;

/// <summary>
/// None stands for no spell.
/// </summary>
public enum MagicSpells
{
    None,
    Fireball,
    CureWound,
    Barrier
}
