/*
 * Fills the end-of-run labels from GameManager's kill counters and a final score.
 */
using TMPro;
using UnityEngine;

public class ResultsManager : MonoBehaviour
{
    public static ResultsManager instance;

    public TextMeshProUGUI MonstersSlain;
    public TextMeshProUGUI BossesSlain;
    public TextMeshProUGUI scoreFinal;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void DisplayResults()
    {
       MonstersSlain.text = GameManager.instance.MonstersDefeated.ToString();
       BossesSlain.text = GameManager.instance.BossesDefeated.ToString();
       // Score is bosses times 5 plus monsters times 2, so 3 bosses and 10 monsters give 35.
       scoreFinal.text = (GameManager.instance.BossesDefeated * 5 + GameManager.instance.MonstersDefeated * 2).ToString();
    }
}
