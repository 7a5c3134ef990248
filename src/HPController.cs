/*
 * Tracks one character's current and maximum HP and mirrors them to that character's text
 * displays. The ICharacter on the same object is looked up in Start, so InitHP and the other
 * methods need Start to have run first.
 */
using UnityEngine;
using TMPro;

public class HPController : MonoBehaviour
{
    public int currentHP;
    public int maxHP;

    ICharacter character;

    void Start()
    {
        
        character = GetComponent<ICharacter>();
    }

    public void InitHP(int hp) {
        maxHP = hp;
        currentHP = maxHP;
        character.currentHPDisplay.text = currentHP.ToString();
        character.maxHPDisplay.text = maxHP.ToString();
    }

    public void ResetHP() {
        currentHP = maxHP;
        character.currentHPDisplay.text = currentHP.ToString();
    }

    public void TakeDamage(int damage) {
        // Defense is subtracted first, then the one-damage floor applies, then barrier halving
        // with integer division; for example, 7 damage against 2 defense with a barrier gives 5,
        // then 2.
        int totalDamage = damage - character.CurrentDefenseValue;
        // Minimum one damage.
        if (totalDamage <= 0) totalDamage = 1;
        // Barrier chops damage in half, if active.
        if (character.BarrierActive) totalDamage = Mathf.FloorToInt(totalDamage/2);

        // wasAlive stops KillCharacter from firing again when a character already at zero is hit.
        bool wasAlive = currentHP > 0;
        currentHP = currentHP - totalDamage;
        if (currentHP <= 0){
            currentHP = 0;
            if (wasAlive) character.KillCharacter();
        }
        character.currentHPDisplay.text = currentHP.ToString();
    }
    public void HealDamage (int heal){
        currentHP = currentHP + heal;
        // Healing never raises HP past maxHP.
        if (currentHP >= maxHP){
            currentHP = maxHP;
        }
        character.currentHPDisplay.text = currentHP.ToString();
    }
}
