// Builds the prefabs the game instantiates or loads from Resources: fighters, weapons, bullets, effects, levels.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Boot
{
    /// <summary>
    /// Register runs when Boot calls RegisterPrefabs, so every registered path and every list below
    /// is filled during that call.
    /// </summary>
    static partial void RegisterPrefabs() => Prefabs.Register();
}

public static class Prefabs
{
    /// <summary>
    /// Single-player fighters, one per SkinColors entry, in the same order, so index k has colour
    /// SkinColors[k]. They are built but registered under no path, so this list is the only way to
    /// reach them.
    /// </summary>
    public static readonly List<GameObject> Skins = new List<GameObject>();
    /// <summary>
    /// Online fighters in the same order as Skins; each one is also registered under "MPSkin" plus
    /// its index.
    /// </summary>
    public static readonly List<GameObject> MPSkins = new List<GameObject>();
    /// <summary>
    /// Filled in the order Level0, Level1, Level2, so each entry's levelID equals its index.
    /// TestLevel takes id 3 and MenuLevel id 4.
    /// </summary>
    public static readonly List<LevelInfo> Levels = new List<LevelInfo>();
    public static LevelInfo TestLevel, MenuLevel;
    /// <summary>
    /// Online levels with levelID 0 and 1; these ids repeat the ids of the first two single-player
    /// levels.
    /// </summary>
    public static readonly List<LevelInfo> MPLevels = new List<LevelInfo>();
    public static GameObject LeaderboardText;

    /// <summary>
    /// Read by index 0 to 3 in the skin loop, so it needs at least four entries. Skin3 gets red and
    /// is the one skin that also gets SpiderManSpecial.
    /// </summary>
    static readonly Color[] SkinColors = { Color.white, new Color(1f, 0.6f, 0.2f), new Color(0.3f, 0.8f, 1f), Color.red };

    internal static void Register()
    {
        Asset("Rounded_Part", () =>
        {
            var go = B.Go("Rounded_Part");
            go.layer = B.PlayerLayer;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<CircleCollider2D>();
            return go;
        });
        // A foreach variable is a fresh variable on each pass, so each lambda keeps its own effect
        // name. The prefab path gets the "Effects/" prefix, but the object's name does not.
        foreach (var e in new[] { "Jump", "Sparks", "PlayerHit", "Explosion", "Leaves", "SpiderWebShoot" })
            Asset("Effects/" + e, () =>
            {
                var go = B.Go(e);
                var ps = go.AddComponent<ParticleSystem>();
                go.AddComponent<GameEffect>();
                // Only Sparks gets a SparkEffect, which is given the particle system added just
                // above.
                if (e == "Sparks") go.AddComponent<SparkEffect>().Set("particle", ps);
                return go;
            });
        // Projectile names the object after the text following the last '/', so both
        // "SingleWeapons/Bullet" and "Weapons/Bullet" build an object named "Bullet".
        foreach (var p in new[] { "SingleWeapons/Bullet", "SingleWeapons/SpiderWeb", "Weapons/Bullet" })
            Asset(p, () => Projectile<Bullet>(p).Set("damagedLayers", B.Mask(B.PlayerLayer)).gameObject);
        // "Rocket" has no '/': LastIndexOf returns -1, the substring starts at 0, and the whole
        // name is kept.
        Asset("Weapons/Rocket", () => Projectile<Rocket>("Rocket").Set("damagedLayers", B.Mask(B.PlayerLayer)).gameObject);
        // The PhotonView goes on an object made here, which is then passed to Projectile. Because
        // go is not null, the null name is never used.
        Asset("Bullet", () =>
        {
            var go = B.Go("Bullet");
            go.AddComponent<PhotonView>();
            Projectile<MPBullet>(null, go).damagedLayers = B.Mask(B.PlayerLayer);
            return go;
        });
        // The arguments fill shootingSpeed, bulletSpeed and recoil, in that order. A null parent
        // makes the gun a root object, as a registered prefab.
        Asset("SingleWeapons/AK47", () => Gun<Automatic>("AK47", null, 0.1f, 3000, 100).gameObject);
        Asset("SingleWeapons/Minigun", () => Gun<Automatic>("Minigun", null, 0.1f, 3000, 200).gameObject);
        Asset("SingleWeapons/Revolver", () => Gun<Automatic>("Revolver", null, 0.5f, 4000, 300).gameObject);
        Asset("SingleWeapons/SniperRifle", () => Gun<Automatic>("SniperRifle", null, 1f, 8000, 500).gameObject);
        Asset("SingleWeapons/RocketLauncher", () => Gun<RocketLauncher>("RocketLauncher", null, 1f, 2000, 800).gameObject);

        for (int i = 0; i < 4; i++)
        {
            // The for variable i is one variable shared by every pass, so each lambda captures k,
            // its own copy. A lambda run after the loop would otherwise read i as 4, past the end
            // of SkinColors.
            int k = i;
            Skins.Add(Engine.BuildAsset(() => Fighter("Skin" + k, false, SkinColors[k])));
            MPSkins.Add(Asset("MPSkin" + k, () => MPFighter("MPSkin" + k, false, SkinColors[k])));
        }
        // The bot uses the online fighter with isAI set, which also turns on a random wardrobe and
        // MPPhysicsController's isBot.
        Asset("MPBot", () => MPFighter("MPBot", true, Color.red));

        // Each extras action gets the level root's transform, so anything it places is positioned
        // relative to the level. Here the gun sits above the ground at y 6 and the crate stands on
        // the world layer so fighters collide with it.
        Levels.Add(Level("Level0", 0, new Color(0.2f, 0.6f, 1f), t =>
        {
            Gun<Automatic>("AK47", t, 0.1f, 3000, 100).transform.localPosition = new Vector3(0, 6);
            var crate = B.Add<Explodable>("Crate", t);
            crate.gameObject.layer = B.WorldLayer;
            crate.gameObject.AddComponent<BoxCollider2D>();
            crate.transform.localPosition = new Vector3(5, 2);
        }));
        Levels.Add(Level("Level1", 1, new Color(1f, 0.4f, 0.2f), t =>
        {
            var turret = B.Add<Turret>("Turret", t);
            turret.transform.localPosition = new Vector3(0, 10);
            turret.gameObject.layer = B.WorldLayer;
            turret.gameObject.AddComponent<BoxCollider2D>();
            turret.Set("shootingPos", B.Go("ShootingPos", turret.transform).transform).Set("shootSpeed", 1f).Set("bulletSpeed", 1000f);
            turret.Set("shootEffect", B.Add<ParticleSystem>("ShootEffect", turret.transform));
            // The kill zone is a 200-wide box at y -10, well wider than the 60-wide ground, so it
            // lies under any fall from the level. The spikes use the same trigger with killer set
            // to false.
            Zone<KillerTrigger>("KillZone", t, new Vector2(0, -10), new Vector2(200, 2)).Set("killer", true);
            Zone<KillerTrigger>("Spikes", t, new Vector2(14, 1.5f), new Vector2(2, 1)).Set("killer", false);
        }));
        Levels.Add(Level("Level2", 2, new Color(0.3f, 1f, 0.4f), t =>
        {
            Gun<RocketLauncher>("RocketLauncher", t, 1f, 2000, 800).transform.localPosition = new Vector3(0, 6);
            var saw = B.Add<Saw>("Saw", t);
            saw.transform.localPosition = new Vector3(-14, 2);
            // A kinematic body is moved only by code, so the saw does not fall under gravity.
            saw.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            saw.gameObject.AddComponent<CircleCollider2D>();
            var bush = B.Add<Bush>("Bush", t);
            bush.transform.localPosition = new Vector3(8, 1.5f);
            bush.Set("spriteRenderer", bush.gameObject.AddComponent<SpriteRenderer>()).Set("bushes", new List<Sprite> { new Sprite() });
            // The bush's collider is a trigger, so fighters pass through it instead of bumping
            // into it.
            bush.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            B.Add<Laser>("Laser", t).transform.localPosition = new Vector3(-20, 4);
            var rep = B.Add<Repulsor>("Repulsor", t);
            rep.damagedLayers = B.Mask(B.PlayerLayer);
            rep.transform.localPosition = new Vector3(12, 8);
            rep.gameObject.AddComponent<Rigidbody2D>();
            rep.gameObject.AddComponent<CircleCollider2D>();
        }));
        // A null extras action leaves only the ground and the four spawn points.
        TestLevel = Level("TestLevel", 3, Color.white, null);
        MenuLevel = Level("MenuLevel", 4, Color.gray, null);
        for (int i = 0; i < 2; i++)
            MPLevels.Add(Level("MPLevel" + i, i, i == 0 ? Color.cyan : Color.magenta, t =>
            {
                Zone<MPKillerTrigger>("KillZone", t, new Vector2(0, -10), new Vector2(200, 2)).Set("killer", true);
                // This builds the same layout as Gun (collider size, muzzle point, offset, shoot
                // effect, pickup circle) but by hand. It adds a PhotonView, assigns MPAutomatic's
                // fields directly and uses MPPickupTrigger. Unlike Gun, it sets no "Weapon" tag
                // and no bullet count.
                var gun = B.Go("MPAK47", t);
                gun.layer = B.WeaponLayer;
                gun.transform.localPosition = new Vector3(0, 6);
                gun.AddComponent<PhotonView>();
                gun.AddComponent<Rigidbody2D>();
                gun.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.3f);
                var w = gun.AddComponent<MPAutomatic>();
                // This is the Rigidbody2D added three lines above.
                w.rb = gun.GetComponent<Rigidbody2D>();
                w.shootingSpeed = 0.1f;
                w.bulletSpeed = 3000;
                w.recoil = 100;
                w.offset = new Vector3(0, -0.5f);
                w.shootingPos = B.Go("ShootingPos", gun.transform).transform;
                w.shootingPos.localPosition = new Vector3(0.8f, 0.1f);
                w.Set("shootEffect", B.Add<ParticleSystem>("ShootEffect", gun.transform));
                // A zero size makes Zone use a circle trigger of radius 1 around the gun.
                w.pickUpTrigger = Zone<MPPickupTrigger>("PickupTrigger", gun.transform, Vector2.zero, Vector2.zero).Set("weapon", w).gameObject;
                w.pickUpTrigger.layer = B.WeaponLayer;
                // The online crate gets a PhotonView and MPSyncObject beside Explodable. Unlike
                // the Level0 crate, no layer is set here.
                var prop = B.Go("Crate", t);
                prop.transform.localPosition = new Vector3(6, 2);
                prop.AddComponent<PhotonView>();
                prop.AddComponent<Rigidbody2D>();
                prop.AddComponent<BoxCollider2D>();
                prop.AddComponent<MPSyncObject>();
                prop.AddComponent<Explodable>();
            }));
        // Built with no parent and registered under no path; it is reachable only through this
        // field.
        LeaderboardText = Engine.BuildAsset(() => B.Text("LeaderboardText", null).gameObject);
    }

    /// <summary>
    /// The same object is registered under path and returned, so a caller can also keep it in a
    /// list, as MPSkins does.
    /// </summary>
    static GameObject Asset(string path, System.Func<GameObject> build)
    {
        var go = Engine.BuildAsset(build);
        Engine.RegisterPrefab(path, go);
        return go;
    }

    /// <summary>
    /// When go is null, a new object is named after the last path segment:
    /// "SingleWeapons/SpiderWeb" becomes "SpiderWeb". T is added last, after the layer, body and
    /// 0.1-radius collider are already in place.
    /// </summary>
    static T Projectile<T>(string name, GameObject go = null) where T : MonoBehaviour
    {
        go = go ?? B.Go(name.Substring(name.LastIndexOf('/') + 1));
        go.layer = B.BulletLayer;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>().radius = 0.1f;
        return go.AddComponent<T>();
    }

    /// <summary>A trigger zone: box collider if size is given, else a circle of radius 1; triggerMask Player.</summary>
    static T Zone<T>(string name, Transform parent, Vector2 pos, Vector2 size) where T : MonoBehaviour
    {
        var go = B.Go(name, parent);
        go.transform.localPosition = pos;
        // Vector2.zero selects the circle, while any other size gives a box of that size: (200, 2)
        // gives a 200 by 2 box.
        Collider2D col = size == Vector2.zero ? go.AddComponent<CircleCollider2D>() : (Collider2D)go.AddComponent<BoxCollider2D>();
        if (col is CircleCollider2D c) c.radius = 1f;
        else ((BoxCollider2D)col).size = size;
        // Both shapes are triggers, so T receives trigger messages rather than collision messages.
        col.isTrigger = true;
        return go.AddComponent<T>().Set("triggerMask", B.Mask(B.PlayerLayer));
    }

    /// <summary>
    /// The parent is null for a registered prefab and the level's transform for a gun placed in a
    /// level.
    /// </summary>
    static T Gun<T>(string name, Transform parent, float speed, float bulletSpeed, float recoil) where T : Weapon
    {
        var go = B.Go(name, parent);
        go.tag = "Weapon";
        go.layer = B.WeaponLayer;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.3f);
        var w = go.AddComponent<T>();
        var pos = B.Go("ShootingPos", go.transform).transform;
        // The box is 1.2 wide, so its half-width is 0.6. At x 0.8 the shooting point lies just
        // past the box's right edge.
        pos.localPosition = new Vector3(0.8f, 0.1f);
        // Every gun built here starts with 30 bullets, whatever its type.
        w.Set("bullets", 30).Set("shootingSpeed", speed).Set("bulletSpeed", bulletSpeed).Set("recoil", recoil).Set("shootingPos", pos);
        w.Set("shootEffect", B.Add<ParticleSystem>("ShootEffect", go.transform));
        w.offset = new Vector3(0, -0.5f);
        // Zone sets no layer itself, so the pickup circle is moved onto the weapon layer on the
        // next line.
        w.pickUpTrigger = Zone<PickupTrigger>("PickupTrigger", go.transform, Vector2.zero, Vector2.zero).Set("weapon", w).gameObject;
        w.pickUpTrigger.layer = B.WeaponLayer;
        return w;
    }

    /// <summary>
    /// The built root is a GameObject, and the cast applies to the LevelInfo found on it.
    /// </summary>
    static LevelInfo Level(string name, int id, Color color, System.Action<Transform> extras) => (LevelInfo)Engine.BuildAsset(() =>
    {
        var go = B.Go(name);
        go.AddComponent<PhotonView>();
        var info = go.AddComponent<LevelInfo>();
        info.anim = go.AddComponent<Animator>();
        info.levelColor = color;
        info.levelID = id;
        var ground = B.Go("Ground", go.transform);
        ground.layer = B.WorldLayer;
        ground.AddComponent<BoxCollider2D>().size = new Vector2(60, 2);
        // There are four spawn points at x -9, -3, 3 and 9, all at y 3. They lie within the
        // ground, which spans x -30 to 30 with its top at y 1.
        info.spawnPoints = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            var sp = B.Add<SpawnPoint>("SpawnPoint" + i, go.transform).transform;
            sp.localPosition = new Vector3(-9 + 6 * i, 3);
            info.spawnPoints[i] = sp;
        }
        // Extras run after the ground and spawn points exist, and they may be null.
        extras?.Invoke(go.transform);
        return go;
    }).GetComponent<LevelInfo>();

    public static GameObject Fighter(string name, bool isAI, Color color)
    {
        // Offline ragdoll, so it has no PhotonView.
        var r = Ragdoll(name, color, false);
        var root = r.Parts.gameObject;
        var cc = root.AddComponent<CharacterController>();
        cc.isAI = isAI;
        var hands = B.Go("HandsIK", root.transform);
        hands.transform.localPosition = new Vector3(0, 1);
        // The hand targets sit 0.8 to each side of HandsIK, at y 1. The leg targets sit 0.4 to
        // each side and 2 below the root. Each target drives the lower part of its limb.
        cc.Set("handsIK", hands)
            .Set("leftHandIK", IK("LeftHandIK", hands.transform, new Vector2(-0.8f, 0), r.Parts.leftHandLower, false))
            .Set("rightHandIK", IK("RightHandIK", hands.transform, new Vector2(0.8f, 0), r.Parts.rightHandLower, false))
            .Set("leftLegIK", IK("LeftLegIK", root.transform, new Vector2(-0.4f, -2), r.Parts.leftLegLower, true))
            .Set("rightLegIK", IK("RightLegIK", root.transform, new Vector2(0.4f, -2), r.Parts.rightLegLower, true));
        // The bubble starts inactive and is handed to CharacterParams.
        var bubble = B.Go("Bubble", root.transform);
        bubble.SetActive(false);
        var cp = root.AddComponent<CharacterParams>();
        cp.damagedLayers = B.Mask(B.PlayerLayer);
        cp.worldLayers = B.Mask(B.WorldLayer);
        cp.Set("bubble", bubble);
        // Only a human-controlled fighter aims with the joystick.
        root.AddComponent<CharacterWeapons>().useAimJoystick = !isAI;
        root.AddComponent<Nickname>().Set("textMesh", r.Nick);
        root.AddComponent<CharacterGarderobe>().Set("masks", r.Masks).Set("bodys", r.Bodys).Set("pants", r.Pants);
        root.AddComponent<CharacterColor>().characterColor = color;
        root.AddComponent<PhysicsController>();
        root.AddComponent<SelfCollision>();
        // Limbs holds the head, both spine parts and the eight limb parts, so all eleven get a
        // BodyPart.
        foreach (var rb in r.Limbs) rb.gameObject.AddComponent<BodyPart>();
        r.Parts.head.gameObject.AddComponent<HeadForcer>();
        r.Parts.leftLegLower.gameObject.AddComponent<LegsMover>();
        r.Parts.rightLegLower.gameObject.AddComponent<LegsMover>();
        r.Parts.leftHandLower.gameObject.AddComponent<PartRounder>();
        // cc.Get returns the StickIKHand objects stored above, and IK added an Animator to each,
        // so GetComponent finds them.
        if (name == "Skin3")
            root.AddComponent<SpiderManSpecial>()
                .Set("rightHandAnim", ((StickIKHand)cc.Get("rightHandIK")).GetComponent<Animator>())
                .Set("leftHandAnim", ((StickIKHand)cc.Get("leftHandIK")).GetComponent<Animator>());
        // This must come after every child is created. HandsIK, the bubble, the wear sprites and
        // the nickname all need the player layer too.
        SetLayer(root.transform, B.PlayerLayer);
        return root;
    }

    /// <summary>
    /// The online fighter reuses the ragdoll but leaves out the IK targets, the bubble, the leg
    /// movers and the rounder. Its garderobe is random only for bots.
    /// </summary>
    static GameObject MPFighter(string name, bool isAI, Color color)
    {
        var r = Ragdoll(name, color, true);
        var root = r.Parts.gameObject;
        root.AddComponent<MPCharacterController>().isAI = isAI;
        var cp = root.AddComponent<MPCharacterParams>();
        cp.damagedLayers = B.Mask(B.PlayerLayer);
        cp.worldLayers = B.Mask(B.WorldLayer);
        root.AddComponent<MPCharacterWeapons>();
        root.AddComponent<MPNickname>().Set("textMesh", r.Nick);
        root.AddComponent<MPCharacterGarderobe>().Set("randomGardorebe", isAI).Set("masks", r.Masks).Set("bodys", r.Bodys).Set("pants", r.Pants);
        root.AddComponent<MPPhysicsController>().Set("isBot", isAI);
        root.AddComponent<CharacterColor>().characterColor = color;
        root.AddComponent<SelfCollision>();
        foreach (var rb in r.Limbs) rb.gameObject.AddComponent<MPBodyPart>();
        r.Parts.head.gameObject.AddComponent<MPHeadForcer>();
        SetLayer(root.transform, B.PlayerLayer);
        return root;
    }

    /// <summary>
    /// Carries the references gathered while the ragdoll is built, so Fighter and MPFighter can
    /// wire their components to them.
    /// </summary>
    class Rig
    {
        public CharacterParts Parts;
        public TextMesh Nick;
        public List<Rigidbody2D> Limbs = new List<Rigidbody2D>();
        public List<GameObject> Masks, Bodys, Pants;
    }

    static Rig Ragdoll(string name, Color color, bool online)
    {
        var root = B.Go(name);
        root.tag = "Player";
        if (online) root.AddComponent<PhotonView>();
        var r = new Rig { Parts = root.AddComponent<CharacterParts>() };
        var p = r.Parts;
        // The head is round: a circle of radius 0.4 from its 0.8 width.
        p.head = Part("Head", root.transform, new Vector2(0, 2), new Vector2(0.8f, 0.8f), color, true);
        p.spineUpper = Part("SpineUpper", root.transform, new Vector2(0, 1), new Vector2(0.5f, 1), color);
        p.spineLower = Part("SpineLower", root.transform, new Vector2(0, 0), new Vector2(0.5f, 1), color);
        r.Limbs.AddRange(new[] { p.head, p.spineUpper, p.spineLower });
        // These four group objects have no body or collider. They only parent the limb parts and
        // are not in Limbs.
        p.leftHand = B.Go("LeftHand", root.transform).transform;
        p.rightHand = B.Go("RightHand", root.transform).transform;
        p.leftLeg = B.Go("LeftLeg", root.transform).transform;
        p.rightLeg = B.Go("RightLeg", root.transform).transform;
        // Only the upper parts get a hinge, to the upper spine for arms and to the lower spine for
        // legs. The lower parts get none.
        p.leftHandUpper = Limb("LeftHandUpper", p.leftHand, new Vector2(-0.4f, 1), color, p.spineUpper, r);
        p.leftHandLower = Limb("LeftHandLower", p.leftHand, new Vector2(-0.4f, 0.2f), color, null, r);
        p.rightHandUpper = Limb("RightHandUpper", p.rightHand, new Vector2(0.4f, 1), color, p.spineUpper, r);
        p.rightHandLower = Limb("RightHandLower", p.rightHand, new Vector2(0.4f, 0.2f), color, null, r);
        p.leftLegUpper = Limb("LeftLegUpper", p.leftLeg, new Vector2(-0.2f, -0.9f), color, p.spineLower, r);
        p.leftLegLower = Limb("LeftLegLower", p.leftLeg, new Vector2(-0.2f, -1.7f), color, null, r);
        p.rightLegUpper = Limb("RightLegUpper", p.rightLeg, new Vector2(0.2f, -0.9f), color, p.spineLower, r);
        p.rightLegLower = Limb("RightLegLower", p.rightLeg, new Vector2(0.2f, -1.7f), color, null, r);
        p.healthSprite = B.Add<SpriteRenderer>("HealthSprite", root.transform);
        r.Nick = B.Add<TextMesh>("Nickname", root.transform);
        r.Nick.transform.localPosition = new Vector3(0, 5);
        // Each list holds three sprite objects under its body part, named Mask0 to Mask2, Body0 to
        // Body2 and Pants0 to Pants2.
        r.Masks = Wear("Mask", p.head.transform);
        r.Bodys = Wear("Body", p.spineUpper.transform);
        r.Pants = Wear("Pants", p.spineLower.transform);
        return r;
    }

    static Rigidbody2D Part(string name, Transform parent, Vector2 pos, Vector2 size, Color color, bool round = false)
    {
        var go = B.Go(name, parent);
        go.transform.localPosition = pos;
        var rb = go.AddComponent<Rigidbody2D>();
        // For a round part, size.x is the diameter: 0.8 gives a radius of 0.4. Otherwise the box
        // takes the whole size.
        if (round) go.AddComponent<CircleCollider2D>().radius = size.x / 2;
        else go.AddComponent<BoxCollider2D>().size = size;
        go.AddComponent<SpriteRenderer>().color = color;
        return rb;
    }

    static Rigidbody2D Limb(string name, Transform parent, Vector2 pos, Color color, Rigidbody2D joint, Rig r)
    {
        // Every limb part is a 0.25 by 0.8 box. Adding it to r.Limbs is what later gives it a
        // BodyPart or MPBodyPart.
        var rb = Part(name, parent, pos, new Vector2(0.25f, 0.8f), color);
        if (joint != null) rb.gameObject.AddComponent<HingeJoint2D>().connectedBody = joint;
        r.Limbs.Add(rb);
        return rb;
    }

    static List<GameObject> Wear(string name, Transform parent)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < 3; i++) list.Add(B.Add<SpriteRenderer>(name + i, parent).gameObject);
        return list;
    }

    static StickIKHand IK(string name, Transform parent, Vector2 pos, Rigidbody2D hand, bool leg)
    {
        var go = B.Go(name, parent);
        go.transform.localPosition = pos;
        // The Animator is added here so that SpiderManSpecial can fetch it from the IK object
        // later.
        go.AddComponent<Animator>();
        // Every hand and leg target gets the same power of 300 and damping of 10.
        var ik = go.AddComponent<StickIKHand>().Set("ikHand", hand).Set("power", 300f).Set("dampenForce", 10f);
        ik.isLeg = leg;
        return ik;
    }

    static void SetLayer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        // Recurses depth-first, so every object under t, at any depth, takes the layer.
        foreach (Transform c in t) SetLayer(c, layer);
    }
}
