/*
 * Defines the selectable classes and the data one class choice carries: sprites, die sizes for
 * four stats, starting HP, starting spells and an idle animator. PlayerController.InitNewPlayer
 * reads the dice, HP and spells from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum PlayerClass
{
    Wanderer,
    Mage,
    Fighter,
    Ranger,
    None,
    Clancy,
    Jukas,
    Phil,
    Freddie,
    Carington,
    Mork
}

public class ClassOption : MonoBehaviour
{
    public PlayerClass playerClass;
    public Image classImage;
    public Sprite selectedSprite;
    public Sprite unselectedSprite;
    public DieSize attackDieSize;
    public DieSize speedDieSize;
    public DieSize defenseDieSize;
    public DieSize magicDieSize;
    public int startingHP;
    public List<MagicSpells> startingSpells;
    public Animator idleAnimation;
}
