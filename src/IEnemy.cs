/// <summary>
/// An enemy as the battle, the enemy list and the rewards read it.
/// </summary>
public interface IEnemy
{
    EnemyType enemyType { get; }
    string enemyName { get; }
    bool isBoss { get; }
    int startingHP { get; }
    HPController hpController { get; }
    int rewardGold { get; }
    int rewardEXP { get; }

    void TriggerActionSelection();
    void ExecuteNewATB();
}
