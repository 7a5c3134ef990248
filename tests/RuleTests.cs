/*
 * Drives the game's singletons straight from xUnit tests to pin down combat arithmetic, how the
 * EXP shop picks a face, and the notices shown when an action is refused. Each test sets up state
 * through GameTest helpers such as StartRun and Roll, then checks fields, displayed text and the
 * Notice string.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The rules the jobs rest on: damage and healing, the EXP shop's choice of face, and the checks
/// that show a notice instead of acting.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void DamageTakesDefenceOffFirstAtLeastOneHalvedByABarrierAndKillsAtZero()
    {
        var enemy = (HeavyMetalBats)EnemyManager.instance.GetEnemy(EnemyType.Semidog);
        var hp = enemy.hpController;
        hp.InitHP(20);
        enemy.CurrentDefenseValue = 4;
        // With defence 4, the 7 hit deals 3 (20 to 17), the 2 hit would go negative and is raised
        // to 1 (16), and under the barrier 11 becomes 7 and halves to 3, giving the asserted 13.
        hp.TakeDamage(7);
        hp.TakeDamage(2);
        enemy.BarrierActive = true;
        hp.TakeDamage(11);
        Assert.Equal((13, "13"), (hp.currentHP, enemy.currentHPDisplay.text));
        hp.HealDamage(50);
        Assert.Equal(20, hp.currentHP);
        hp.TakeDamage(100);
        // This blow lands at zero HP, and the defeat count is still 1 after both hits.
        hp.TakeDamage(5);
        Assert.Equal((0, 1), (hp.currentHP, GameManager.instance.MonstersDefeated));
        Assert.Equal("AdventureScreen", Program.Screens());
    }

    [Fact]
    public void UpgradesPickTheLowestFaceBelowTheCountOrTheHighestSpeedFaceAboveOne()
    {
        StartRun("Clancy");
        GameManager.instance.ExpBalance = 100;
        Player.attackDie.dieFaces = new List<int> { 3, 1, 8, 1, 2, 8, 8, 8 };
        Player.speedDie.dieFaces = new List<int> { 2, 5, 1, 5, 1, 1 };
        Roll(Player.defenseDie, 6);
        UIManager.instance.GoToMenu("EXPShop");
        var shop = EXPManager.instance;
        // Attack has eight faces, so its first 1 (index 1) becomes 2, while speed's highest face
        // above one is its first 5, which drops to 4.
        shop.UpgradeAttack();
        shop.UpgradeSpeed();
        Assert.Equal(new[] { 3, 2, 8, 1, 2, 8, 8, 8 }, Player.attackDie.dieFaces);
        Assert.Equal(new[] { 2, 4, 1, 5, 1, 1 }, Player.speedDie.dieFaces);
        Assert.Equal(("perfected", "perfected"), (shop.defenseCurrentFace.sprite.name, shop.defenseNewFace.sprite.name));
        shop.UpgradeDefense();
        // The refused defence upgrade leaves the balance at 70, so the two upgrades before it cost
        // 30 together.
        Assert.Equal(("Die is already perfected!", 70), (Notice, GameManager.instance.ExpBalance));

        Roll(Player.speedDie, 1);
        UIManager.instance.GoToMenu("EXPShop");
        shop.UpgradeSpeed();
        Assert.Equal(("perfected", 70), (shop.speedNewFace.sprite.name, GameManager.instance.ExpBalance));
    }

    [Fact]
    public void WithoutMPOrEnoughEXPANoticeShowsAndNothingIsSpent()
    {
        StartRun("Phil");
        Player.currentMP = 0;
        Player.FireballCommand();
        Assert.Equal("Not enough MP...", Notice);
        Assert.False(UIManager.instance.DieRollDisplay.activeSelf);

        GameManager.instance.ExpBalance = 14;
        UIManager.instance.GoToMenu("EXPShop");
        EXPManager.instance.UpgradeAttack();
        Assert.Equal(("You need more training...", 14), (Notice, GameManager.instance.ExpBalance));
        GameManager.instance.ExpBalance = 9;
        EXPManager.instance.UpgradeHP();
        // The 9 EXP is also refused, so neither the balance nor max HP changes.
        Assert.Equal((9, 14), (GameManager.instance.ExpBalance, Player.hpController.maxHP));
    }
}
