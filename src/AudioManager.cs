/*
 * Central sound player reached through the static instance. The theme methods stop the other two
 * themes before starting their own, attack and die-roll sounds pick a random variant, and
 * ToggleBGM lets the player turn music off and on with a matching icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource mainTheme;
    public AudioSource bossTheme;
    public AudioSource gameOverTheme;
    public AudioSource click;
    public AudioSource fireball;
    public AudioSource cure;
    public AudioSource barrier;
    public AudioSource shotgun;
    public AudioSource defend;
    public List<AudioSource> basicAttacks;
    public List<AudioSource> basicDieRolls;

    public bool bgm = true;
    public Image BMGDisplay;
    public Sprite bgmOn;
    public Sprite bgmOff;

    /// <summary>
    /// The first instance to wake becomes the shared instance; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void PlayMainTheme()
    {
        // Checking isPlaying first lets repeated calls leave a running theme alone instead of
        // restarting it.
        if (!mainTheme.isPlaying)
        {
            bossTheme.Stop();
            gameOverTheme.Stop();
            mainTheme.Play();
        }
    }

    public void PlayBossTheme()
    {
        if (!bossTheme.isPlaying)
        {
            gameOverTheme.Stop();
            mainTheme.Stop();
            bossTheme.Play();
        }
    }

    public void PlayGameOverTheme()
    {
        if (!gameOverTheme.isPlaying)
        {
            mainTheme.Stop();
            bossTheme.Stop();
            gameOverTheme.Play();
        }
    }

    public void PlayBasicAttack()
    {
        // Random.Range with int bounds excludes the upper bound, so with three clips the index is
        // 0, 1 or 2.
        basicAttacks[Random.Range(0, basicAttacks.Count)].Play();
    }

    public void PlayDieRoll()
    {
        basicDieRolls[Random.Range(0, basicDieRolls.Count)].Play();    
    }

    public void ToggleBGM()
    {
        if (bgm)
        {
            BMGDisplay.sprite = bgmOff;
            bgm = false;
            bossTheme.Stop();
            gameOverTheme.Stop();
            mainTheme.Stop();
        }
        else
        {
            BMGDisplay.sprite = bgmOn;
            bgm = true;
            PlayMainTheme();
        }
    }
}
