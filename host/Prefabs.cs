/*
 * Registers a factory for every monster, item, sound or particle effect and the action disk under
 * its Resources path, so that loading the path can build the object in code. Monster and item
 * factories both start from Body, which adds the Monster, Attack, Move and CreateItem components
 * and the sprite children. Monster then copies one table row into those components, and Item adds
 * an Item component on top. Effects are timed objects from Scenes.Timed, and Roleta builds the
 * disk with its four action buttons. Register has to run before anything loads these paths.
 */
using LefendOfSevenProject;
using UnityEngine;
using UnityEngine.UI;

// The prefabs the scripts load from Resources, built in code. Art is a blank placeholder sprite.
public static class Prefabs
{
    // One row a monster, in MonsterList's load order (the index is the monster ID): prefab name,
    // shown name, hp, hp per level, damage, damage per level, move, max level, rarity, level-up
    // cost, price, soul crystals dropped, unique, and the attack's ability.
    static readonly object[][] monsters =
    {
        new object[] { "goblim", "Goblim", 10, 3, 3, 1, 1, 4, rarity.Common, 20, 50, 5, false, "" },
        new object[] { "enemyGoblim", "Enemy Goblim", 8, 2, 2, 1, 1, 4, rarity.Common, 20, 50, 5, false, "" },
        new object[] { "HillEagle", "Hill Eagle", 9, 2, 4, 1, 2, 6, rarity.Rare, 30, 120, 8, true, "" },
        new object[] { "Henry", "Henry", 14, 3, 3, 1, 1, 6, rarity.Rare, 30, 150, 8, false, "" },
        new object[] { "Jot", "Jot", 12, 2, 4, 2, 1, 8, rarity.Rare, 40, 180, 10, false, "" },
        new object[] { "Sir Howle", "Sir Howle", 16, 4, 5, 2, 1, 8, rarity.Epic, 50, 250, 12, false, "" },
        new object[] { "Ivy", "Ivy", 11, 2, 3, 1, 1, 8, rarity.Epic, 50, 250, 12, false, "heal" },
        new object[] { "StoneCrow", "Stone Crow", 13, 3, 4, 2, 2, 10, rarity.Epic, 60, 300, 14, false, "" },
        new object[] { "Duodingo", "Duodingo", 15, 3, 4, 2, 1, 10, rarity.Epic, 60, 300, 14, false, "" },
        new object[] { "Leracna", "Leracna", 12, 3, 3, 1, 2, 10, rarity.Epic, 60, 300, 14, false, "slow" },
        new object[] { "RedSting", "Red Sting", 12, 3, 5, 2, 2, 12, rarity.Legend, 80, 400, 18, false, "" },
        new object[] { "Batir", "Batir", 10, 2, 4, 2, 2, 12, rarity.Legend, 80, 400, 18, false, "drain" },
        new object[] { "Grunt", "Grunt", 18, 4, 4, 1, 1, 12, rarity.Rare, 40, 200, 10, false, "" },
        new object[] { "Brutus", "Brutus", 22, 5, 6, 2, 1, 15, rarity.Legend, 90, 500, 20, false, "" },
        new object[] { "Warlock", "Warlock", 12, 3, 4, 2, 1, 15, rarity.Legend, 90, 500, 20, false, "random" },
        new object[] { "MossGolem", "Moss Golem", 25, 5, 5, 2, 1, 15, rarity.Legend, 90, 500, 20, false, "" },
    };

    /// <summary>
    /// Each tuple gives the resource file name, the item kind stored on the Item component and the
    /// name shown to the player; the file name also becomes the object's name.
    /// </summary>
    static readonly (string path, itemType type, string shown)[] items =
    {
        ("healingPotion", itemType.healingPotion, "Healing Potion"),
        ("HillEagleEgg", itemType.hillEagleEgg, "Hill Eagle Egg"),
        ("soulCristal", itemType.soulCristal, "Soul Cristal"),
        ("Cheese", itemType.cheese, "Cheese"),
        ("batFang", itemType.batFang, "Bat Fang"),
        ("Scarab", itemType.scarab, "Scarab"),
        ("RedFruit", itemType.redFruit, "Red Fruit"),
    };

    public static void Register()
    {
        // The foreach variable is a fresh variable on each pass, so every lambda keeps its own
        // row, and the row is read only when the path is loaded.
        foreach (object[] row in monsters)
            Resources.Register("Prefabs/Monsters/" + row[0], () => Monster(row));
        // For example, Prefabs/Itens/Cheese builds an object named Cheese whose itemName is
        // itemType.cheese.
        foreach (var item in items)
            Resources.Register("Prefabs/Itens/" + item.path, () => Item(item.path, item.type, item.shown));
        // Each effect object is named after the part past the first slash, so
        // soundFx/nextPageSound gives nextPageSound. It is created active, with a one-second timer
        // and desativa off.
        foreach (string fx in new[] { "soundFx/nextPageSound", "soundFx/trainingSound", "soundFx/setMonsterSound", "soundFx/damageSound",
                     "soundFx/deathSound", "soundFx/completarFase", "itemFX/healingFx", "ItemFX/soulCristalIncreaseEffect", "Particles/confirmRoleteFx" })
            Resources.Register("Prefabs/" + fx, () => Scenes.Timed(fx.Substring(fx.IndexOf('/') + 1), null, 1, false, true));
        Resources.Register("Prefabs/Roletas/Roleta (0)", Roleta);
    }

    /// <summary>
    /// Body has already added the Monster and Attack components, so they are fetched here rather
    /// than added, and each row cell is copied to its field. For the Ivy row, row[13] is heal, so
    /// healHability is true and the other three flags are false.
    /// </summary>
    static GameObject Monster(object[] row)
    {
        GameObject root = Body((string)row[0]);
        Monster monster = root.GetComponent<Monster>();
        monster.monsterName = (string)row[1];
        // Every prefab starts at level 1, and growth per level comes from the hpIncreasePerLevel
        // and damagePerLevel columns.
        monster.level = 1;
        monster.startingHp = (int)row[2];
        monster.hpIncreasePerLevel = (int)row[3];
        monster.damage = (int)row[4];
        monster.damagePerLevel = (int)row[5];
        monster.startingMove = (int)row[6];
        monster.maxLevel = (int)row[7];
        monster.monsterRarity = (rarity)row[8];
        monster.levelUpCost = (int)row[9];
        monster.monsterPrice = (int)row[10];
        monster.soulCristalToDrop = (int)row[11];
        monster.unique = (bool)row[12];
        Attack attack = root.GetComponent<Attack>();
        // The shown name is used, not the prefab name, so the RedSting row gives Red Sting attack.
        attack.attackName = monster.monsterName + " attack";
        attack.healHability = (string)row[13] == "heal";
        attack.suckHp = (string)row[13] == "drain";
        attack.slowMove = (string)row[13] == "slow";
        attack.randomAttack = (string)row[13] == "random";
        attack.attackQuantity = 4;
        return root;
    }

    static GameObject Item(string path, itemType type, string shown)
    {
        // Items reuse Body, so an item object also carries Monster, Attack, Move and CreateItem.
        // Every item gets a soul cristal value of 1 and an empty Name label.
        GameObject root = Body(path);
        Item item = root.AddComponent<Item>();
        item.itemName = type;
        item.itemNameDisplay = shown;
        item.soulCristal = 1;
        item.itemNameText = Scenes.Label("Name", root.transform, "");
        return root;
    }

    // The body every monster and item shares: its sprites, the attack effect and the hp canvas.
    static GameObject Body(string name)
    {
        GameObject root = new GameObject(name);
        Monster monster = root.AddComponent<Monster>();
        Attack attack = root.AddComponent<Attack>();
        root.AddComponent<Move>();
        root.AddComponent<CreateItem>();
        // Only the idle sprite starts active; the four walking sprites and the attack sprite start
        // hidden. Only the idle sprite gets a two-frame SpriteAnimScript, with frames named from
        // the prefab name, e.g. goblim idle 1 and goblim idle 2.
        monster.idleSprite = Scenes.SpriteObj("idle", root.transform, true);
        SpriteAnimScript anim = monster.idleSprite.AddComponent<SpriteAnimScript>();
        anim.sprites = new[] { Scenes.Art(name + " idle 1"), Scenes.Art(name + " idle 2") };
        anim.velocidade = 0.5f;
        monster.walkingRightSprite = Scenes.SpriteObj("walkingRight", root.transform, false);
        monster.walkingLeftSprite = Scenes.SpriteObj("walkingLeft", root.transform, false);
        monster.walkingTopSprite = Scenes.SpriteObj("walkingTop", root.transform, false);
        monster.walkingBotSprite = Scenes.SpriteObj("walkingBottom", root.transform, false);
        monster.attackSprite = Scenes.SpriteObj("attack", root.transform, false);
        // Attack holds the same attackSprite object as Monster, and returnSpriteAfterAnimation
        // points at the idle sprite, so both components act on one shared set of children.
        attack.attackSprite = monster.attackSprite;
        attack.returnSpriteAfterAnimation = monster.idleSprite;
        attack.animationTime = 1;
        attack.damageTime = 0.5f;
        // The attack effect starts inactive, has a one-second timer with desativa off, and carries
        // a TrailRenderer drawn on the Effects sort layer at order 5.
        monster.attackFx = Scenes.Timed("attackFx", root.transform, 1, false, false);
        monster.attackFx.AddComponent<TrailRenderer>();
        TrailRendererOptions trail = monster.attackFx.AddComponent<TrailRendererOptions>();
        trail.sortLayer = "Effects";
        trail.sortOrder = 5;
        monster.CanvasHp = Scenes.Obj("CanvasHp", root.transform);
        monster.hpAtualText = Scenes.Label("Hp", monster.CanvasHp.transform, "");
        return root;
    }

    // The action disk: a select button, its speed text and four action templates around it.
    static GameObject Roleta()
    {
        GameObject root = new GameObject("Roleta (0)", typeof(RectTransform));
        Roleta roleta = root.AddComponent<Roleta>();
        root.AddComponent<SpriteRenderer>().sprite = Scenes.Art("disk");
        RotationScript rotation = root.AddComponent<RotationScript>();
        rotation.direcao = new Vector3(0, 0, -1);
        // The select button calls destroyOtherRoletas on this disk's own Roleta component.
        roleta.selectRoletaButton = Scenes.Button("SelectDisk", root.transform, roleta, "destroyOtherRoletas");
        roleta.roletaSpeedText = Scenes.Label("DiskSpeed", root.transform, "");
        // Actions is a RectTransform parent, and its buttons start inactive. buttonList keeps them
        // in the order of names, so index 0 is move and index 3 is level.
        roleta.actionButtonsParent = Scenes.Obj("Actions", root.transform, true, true);
        roleta.buttonList = new System.Collections.Generic.List<GameObject>();
        string[] names = { "move", "attack", "Item", "level" };
        for (int i = 0; i < 4; i++)
        {
            GameObject button = Scenes.Button(names[i], roleta.actionButtonsParent.transform, roleta, "chooseActionButton", false, true);
            // The positions form a plus: i=0 gives (0,1), i=1 gives (1,0), i=2 gives (0,-1) and
            // i=3 gives (-1,0). So move sits above the centre, attack to the right, Item below and
            // level to the left.
            button.transform.localPosition = new Vector3(i % 2 == 0 ? 0 : 2 - i, i % 2 == 0 ? 1 - i : 0, 0);
            // The z part of the raw quaternion grows by the same step for each index, so each
            // button is turned further than the one before, and button 0 keeps the identity
            // rotation.
            button.transform.localRotation = new Quaternion(0, 0, i * 0.3826834f, 1);
            roleta.buttonList.Add(button);
        }
        return root;
    }
}
