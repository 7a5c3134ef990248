/*
 * Assembles the whole scene from nothing. Build clears any earlier scene, then creates each
 * manager in turn and wires its public fields to new objects. Labels and images are parented under
 * the UIManager screen that shows them, so they count as shown only while that screen is active.
 * UIManager comes first because most later steps hang objects under its screens, and the player
 * comes before the dice, which keep a reference to it. Small helpers create an object with one
 * component, fill every field of one type by name, and turn plain numbers into sprites, dice,
 * class options and enemies.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's scene holds: one object for each singleton, named after its
/// class, with the screens, labels, images, sounds, class portraits and enemies that their fields
/// read. Sprites are blank placeholders that carry only a name.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // Destroying the previous scene lets Build run once for each test and again in
        // Program.Main, without the old singletons' objects staying in the object list.
        SceneManager.NewScene();

        // Every screen and overlay is an object named after its UIManager field; UIManager.Start
        // hides all but the main menu. The reward display belongs to the results screen.
        var ui = Add<UIManager>("UIManager");
        // Type.GetFields returns only public fields, and the filter keeps those typed GameObject,
        // so every screen becomes a root object with no parent. These fields must be set before
        // any later line reads a screen's transform, or that read would throw on a null field.
        foreach (var field in typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            field.SetValue(ui, new GameObject(field.Name));
        }
        // As a child of the results screen, the reward display counts as shown only while the
        // results screen is active too.
        ui.RunRewardDisplay.transform.SetParent(ui.RunResultsScreen.transform);
        var battle = ui.BattleScreen.transform;
        ui.PlayerAnimator = Add<Animator>("PlayerAnimator", battle);
        ui.EnemyAnimator = Add<Animator>("EnemyAnimator", battle);
        // Placed under the die roll overlay, the action text is reported only while a roll is on
        // screen.
        ui.actionTextDisplay = Add<TextMeshProUGUI>("ActionText", ui.DieRollDisplay.transform);
        Add<PauseButotonClick>("Pause", battle);

        var audio = Add<AudioManager>("AudioManager");
        // Each public AudioSource field, such as the themes, click and shotgun, gets its own
        // source named after the field; the report prints these names for playing sounds.
        Fill<AudioSource>(audio, audio.transform);
        // The attack and die roll lists each hold a single source, so any pick from them lands on
        // that one.
        audio.basicAttacks = new List<AudioSource> { Add<AudioSource>("basicAttack", audio.transform) };
        audio.basicDieRolls = new List<AudioSource> { Add<AudioSource>("dieRoll", audio.transform) };
        audio.bgmOn = Art("bgm-on");
        audio.bgmOff = Art("bgm-off");
        // The music icon is a root image that starts on the bgm-on sprite; BGMClick on the same
        // object is what a click on "BGM" reaches.
        audio.BMGDisplay = Picture("BGM", null, audio.bgmOn);
        audio.BMGDisplay.gameObject.AddComponent<BGMClick>();

        var game = Add<GameManager>("GameManager");
        // Gold and EXP labels live under the adventure screen, so they appear only there.
        game.currentGoldDisplay = Add<TextMeshProUGUI>("Gold", ui.AdventureScreen.transform);
        game.currentEXPDisplay = Add<TextMeshProUGUI>("EXP", ui.AdventureScreen.transform);

        var player = Add<PlayerController>("PlayerController");
        player.gameObject.AddComponent<HPController>();
        player.maxHPDisplay = Add<TextMeshProUGUI>("PlayerMaxHP", battle);
        player.currentHPDisplay = Add<TextMeshProUGUI>("PlayerHP", battle);
        player.maxMPDisplay = Add<TextMeshProUGUI>("PlayerMaxMP", battle);
        player.currentMPDisplay = Add<TextMeshProUGUI>("PlayerMP", battle);
        player.currentDefenseDisplay = Add<TextMeshProUGUI>("PlayerDefense", battle);
        // The player's ATB controller sits on the player's own object and is marked as the
        // player's; the UI controller added next reads the same controller to drive the PlayerATB
        // fill image.
        player.aTB = player.gameObject.AddComponent<ATBController>();
        player.aTB.isPlayer = true;
        var playerATB = player.gameObject.AddComponent<ATBUIController>();
        playerATB.atbController = player.aTB;
        playerATB.fillImage = Picture("PlayerATB", battle);
        // Spell buttons are labels under the magic menu; their objects' activeSelf is what the
        // magic menu and the tests read.
        player.fireBallButton = Button("FireballSpell", ui.MagicSelectDisplay.transform, "Fireball");
        player.cureButton = Button("CureSpell", ui.MagicSelectDisplay.transform, "Cure");
        player.barrierButton = Button("BarrierSpell", ui.MagicSelectDisplay.transform, "Barrier");
        player.nextATBImage = Picture("NextATB", ui.ActionSelectDisplay.transform);
        player.barrierImage = Picture("Barrier", battle, Art("barrier"));
        // The barrier picture starts hidden and is shown only while a barrier is up.
        player.barrierImage.gameObject.SetActive(false);

        var enemyATB = Add<EnemyATBManager>("EnemyATBManager");
        // The enemy side has one shared ATB controller on the manager's object, left with isPlayer
        // unset.
        enemyATB.atbController = enemyATB.gameObject.AddComponent<ATBController>();
        enemyATB.fillImage = Picture("EnemyATB", battle);

        var dice = Add<DiceController>("DiceController");
        dice.playerController = player;
        dice.customDie = Add<CustomDie>("Die");
        dice.dieRollImage = Picture("DieFace", ui.DieRollDisplay.transform);
        // One sprite list per die size, so a face can be shown as a sprite named like d6-2.
        dice.d4Faces = Faces(4);
        dice.d6Faces = Faces(6);
        dice.d8Faces = Faces(8);

        var battleController = Add<BattleController>("BattleController");
        // These two labels are named after what they show in battle: the player's class and the
        // enemy's name.
        battleController.playerATBDisplay = Add<TextMeshProUGUI>("PlayerClass", battle);
        battleController.enemyATBDisplay = Add<TextMeshProUGUI>("EnemyName", battle);
        battleController.battleBackgrounds = new List<Sprite> { Art("forest"), Art("cave") };
        battleController.battleBackground = Picture("Background", battle);

        var classSelect = Add<ClassSelectController>("ClassSelectController");
        // Arguments after the UI are starting HP, then attack, speed, defense and magic die sizes,
        // then known spells. For example, Phil gets 14 HP, a D4 attack, a D6 speed, a D4 defense,
        // a D8 magic and Fireball, which give the dice 1–4, 1–6, 1–4, 1–8 that the new run test
        // checks.
        classSelect.classOptions = new List<ClassOption>
        {
            Class(PlayerClass.Clancy, ui, 20, DieSize.D8, DieSize.D6, DieSize.D6, DieSize.D4),
            Class(PlayerClass.Jukas, ui, 16, DieSize.D6, DieSize.D4, DieSize.D6, DieSize.D4),
            Class(PlayerClass.Phil, ui, 14, DieSize.D4, DieSize.D6, DieSize.D4, DieSize.D8, MagicSpells.Fireball),
            Class(PlayerClass.Freddie, ui, 16, DieSize.D6, DieSize.D6, DieSize.D4, DieSize.D6, MagicSpells.CureWound),
            Class(PlayerClass.Carington, ui, 22, DieSize.D6, DieSize.D8, DieSize.D8, DieSize.D6, MagicSpells.CureWound, MagicSpells.Barrier),
            Class(PlayerClass.Mork, ui, 24, DieSize.D8, DieSize.D8, DieSize.D4, DieSize.D4),
        };

        // The enemies share the battle screen's enemy labels.
        var enemyLabels = new[] { "EnemyHP", "EnemyMaxHP", "EnemyDefense" }.Select(n => Add<TextMeshProUGUI>(n, battle)).ToArray();
        var enemies = Add<EnemyManager>("EnemyManager");
        // Numbers after the boss flag are starting HP, one reward used for both gold and EXP, then
        // face counts for attack, speed, defense and magic. For example, Semidog has 12 HP, a
        // reward of 12 and dice of 6, 4, 4 and 4 faces.
        enemies.enemies = new List<GameObject>
        {
            Enemy(EnemyType.HeavyMetalBats, "Heavy Metal Bats", false, 10, 10, enemyLabels, 6, 6, 4, 4),
            Enemy(EnemyType.Semidog, "Semidog", false, 12, 12, enemyLabels, 6, 4, 4, 4),
            Enemy(EnemyType.Semigorgon, "Semigorgon", false, 14, 15, enemyLabels, 6, 6, 6, 6),
        };
        enemies.bosses = new List<GameObject>
        {
            Enemy(EnemyType.Hecknah, "Hecknah", true, 25, 40, enemyLabels, 8, 6, 6, 8),
            Enemy(EnemyType.Brainskinner, "Brainskinner", true, 30, 50, enemyLabels, 8, 6, 8, 8),
        };

        var shop = Add<MagicShop>("MagicShop");
        shop.currentBalance = Add<TextMeshProUGUI>("ShopGold", ui.MagicStoreScreen.transform);
        // The captions are only label text shown on the store screen.
        shop.fireball = Button("BuyFireball", ui.MagicStoreScreen.transform, "Fireball 30");
        shop.cure = Button("BuyCure", ui.MagicStoreScreen.transform, "Cure 50");
        shop.barrier = Button("BuyBarrier", ui.MagicStoreScreen.transform, "Barrier 20");

        var exp = Add<EXPManager>("EXPManager");
        // Every label and image field of the EXP shop is created under the EXP store screen and
        // named after its field.
        Fill<TextMeshProUGUI>(exp, ui.EXPStoreScreen.transform);
        Fill<Image>(exp, ui.EXPStoreScreen.transform);
        exp.dicePerfectedSprite = Art("perfected");

        // The results labels, such as the monster and boss counts and the final score, live under
        // the results screen.
        Fill<TextMeshProUGUI>(Add<ResultsManager>("ResultsManager"), ui.RunResultsScreen.transform);
        Add<NotificationController>("NotificationController").messageDisplay = Add<TextMeshProUGUI>("Notice", ui.NotificationScreen.transform);
    }

    /// <summary>
    /// A null parent leaves the object at the root. AddComponent runs Awake as the component is
    /// added, before the caller sets any field, so Awake sees only default fields.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        // Creating the object adds it to SceneManager.objects. Program and the tests find objects
        // there by the first one whose name matches, so a name meant to be addressed by a command
        // or a click should appear only once.
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Sets each public field of type T to a new T on an object named after the field.
    /// </summary>
    private static void Fill<T>(Component owner, Transform parent) where T : Component, new()
    {
        // Only fields whose type is exactly T are set, including public ones the owner inherits; a
        // field of a derived type is skipped.
        foreach (var field in owner.GetType().GetFields().Where(f => f.FieldType == typeof(T)))
        {
            field.SetValue(owner, Add<T>(field.Name, parent));
        }
    }

    private static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    private static List<Sprite> Faces(int count)
    {
        // Faces(4) gives sprites named d4-1, d4-2, d4-3 and d4-4, in face order.
        return Enumerable.Range(1, count).Select(face => Art("d" + count + "-" + face)).ToList();
    }

    /// <summary>
    /// With no sprite, the report prints the image's fill amount instead of a sprite name.
    /// </summary>
    private static Image Picture(string name, Transform parent, Sprite sprite = null)
    {
        var image = Add<Image>(name, parent);
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// A button is a label whose object is returned, so showing or hiding it means toggling that
    /// object, and its caption is what the report prints.
    /// </summary>
    private static GameObject Button(string name, Transform parent, string caption)
    {
        var label = Add<TextMeshProUGUI>(name, parent);
        label.text = caption;
        return label.gameObject;
    }

    private static CustomDie Die(string name, Transform parent, int faces)
    {
        var die = Add<CustomDie>(name, parent);
        // A die of n faces holds the values 1 to n; tests replace each value to fix the roll while
        // keeping the count.
        die.dieFaces = Enumerable.Range(1, faces).ToList();
        return die;
    }

    /// <summary>
    /// Each portrait is an object under the character select screen named after its class; that
    /// name is what clicking by name finds. It starts on its unselected sprite, and its click
    /// controller points back to the option.
    /// </summary>
    private static ClassOption Class(PlayerClass playerClass, UIManager ui, int hp, DieSize attack, DieSize speed, DieSize defense, DieSize magic, params MagicSpells[] spells)
    {
        var option = Add<ClassOption>(playerClass.ToString(), ui.CharacterSelectScreen.transform);
        option.playerClass = playerClass;
        option.selectedSprite = Art(playerClass + "-selected");
        option.unselectedSprite = Art(playerClass + "-unselected");
        option.classImage = option.gameObject.AddComponent<Image>();
        option.classImage.sprite = option.unselectedSprite;
        option.gameObject.AddComponent<ClassImageClickController>().classOption = option;
        option.attackDieSize = attack;
        option.speedDieSize = speed;
        option.defenseDieSize = defense;
        option.magicDieSize = magic;
        option.startingHP = hp;
        option.startingSpells = spells.ToList();
        return option;
    }

    /// <summary>
    /// Every enemy, boss or not, is a HeavyMetalBats component on a root object named after its
    /// type, so the type field tells them apart. All enemies write to the same three shared labels.
    /// Their four dice are child objects named Attack, Speed, Defense and Magic.
    /// </summary>
    private static GameObject Enemy(EnemyType type, string name, bool boss, int hp, int reward, TextMeshProUGUI[] labels, int attack, int speed, int defense, int magic)
    {
        var enemy = Add<HeavyMetalBats>(type.ToString());
        enemy.gameObject.AddComponent<HPController>();
        enemy.enemyType = type;
        enemy.enemyName = name;
        enemy.isBoss = boss;
        enemy.isEnemy = true;
        enemy.startingHP = hp;
        enemy.rewardGold = reward;
        enemy.rewardEXP = reward;
        enemy.currentHPDisplay = labels[0];
        enemy.maxHPDisplay = labels[1];
        enemy.currentDefenseDisplay = labels[2];
        enemy.attackDie = Die("Attack", enemy.transform, attack);
        enemy.speedDie = Die("Speed", enemy.transform, speed);
        enemy.defenseDie = Die("Defense", enemy.transform, defense);
        enemy.magicDie = Die("Magic", enemy.transform, magic);
        return enemy.gameObject;
    }
}
