using System.Collections;
using TMPro;

/// <summary>
/// Either side of a battle, as HPController and the UIManager roll coroutines use it.
/// </summary>
public interface ICharacter
{
    TextMeshProUGUI currentHPDisplay { get; }
    TextMeshProUGUI maxHPDisplay { get; }
    int CurrentDefenseValue { get; set; }
    bool BarrierActive { get; }
    bool isEnemy { get; }
    HPController hpController { get; }

    void KillCharacter();
    void ExecuteNewATB();
    IEnumerator PlayAttackAnime();
    IEnumerator ActivateBarrier(int timeLength);
}
