/*
 * Builds every prefab template in code once and keeps each in a static field that the scene
 * builders hand to spawners and controllers. The root is kept across scene loads by
 * DontDestroyOnLoad. Build also sets the global physics ignore rules for the four layers below.
 * Finally it makes one rocket per RocketManager entry and registers it under the path "Rockets/"
 * plus the rocket's SystemName.
 */
using UnityEngine;

/// <summary>
/// What the project's prefabs hold: the rockets (registered under Resources/Rockets), the bullets,
/// the falling objects, the effects, the back line and the meteor alert. They sit under an inactive
/// root kept across scenes, so only their copies wake.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Layers 8 to 11 lie past Unity's built-in layers 0 to 7. Every layer assignment and ignore
    /// rule below uses these numbers.
    /// </summary>
    public const int RocketLayer = 8;
    public const int BulletLayer = 9;
    public const int DebriLayer = 10;
    public const int ItemLayer = 11;

    public static GameObject Bullet;
    public static GameObject Pulse;
    public static GameObject Debri;
    public static GameObject Meteo;
    public static GameObject Coin;
    public static GameObject Energy;
    public static GameObject Attack;
    public static GameObject RocketExplosion;
    public static GameObject HitDebri;
    public static GameObject EnergyGet;
    public static GameObject EnergyLogo;
    public static GameObject CoinGet;
    public static GameObject CoinLogo;
    public static GameObject AttackGet;
    public static GameObject AttackLogo;
    public static GameObject EnergyCharge;
    public static GameObject FireWorks;
    public static GameObject BackLine;
    public static GameObject MeteoAlert;

    // One body colour per rocket id; the ids that blink white (ColorPicker) get reddish bodies.
    private static readonly Color[] rocketColors =
    {
        new Color(0.9f, 0.9f, 0.9f), new Color(0.2f, 0.6f, 1f), new Color(0.3f, 0.9f, 0.3f),
        new Color(1f, 0.85f, 0.2f), new Color(0.7f, 0.4f, 1f), new Color(1f, 0.2f, 0.2f),
        new Color(0.2f, 0.9f, 0.9f), new Color(1f, 0.4f, 0.1f), new Color(0.5f, 0.5f, 0.5f),
        new Color(0.8f, 0.1f, 0.3f), new Color(1f, 0.3f, 0.6f), new Color(0.1f, 0.3f, 0.8f),
    };

    public static void Build()
    {
        var root = global::Build.Root("Prefabs");
        UnityEngine.Object.DontDestroyOnLoad(root);
        var parent = root.transform;

        // These rules are global and outlive scene loads. Of these four layers, a bullet collides
        // only with DebriLayer.
        Physics.IgnoreLayerCollision(BulletLayer, RocketLayer);
        Physics.IgnoreLayerCollision(BulletLayer, BulletLayer);
        Physics.IgnoreLayerCollision(BulletLayer, ItemLayer);
        // Only one rocket flies in a run; the portal's rocket copies (made and destroyed in one
        // frame to take their bodies) must not hit each other.
        Physics.IgnoreLayerCollision(RocketLayer, RocketLayer);

        Bullet = MakeBullet(parent);
        // Made before the rocket loop, which hands Pulse to PulseField weapons, so it is not null
        // there.
        Pulse = MakePulse(parent);
        Debri = MakeDebri(parent);
        Meteo = MakeMeteo(parent);
        Coin = MakeItem<Coin>("Coin", parent);
        Energy = MakeItem<Energy>("Energy", parent);
        Attack = MakeItem<Attack>("Attack", parent);

        RocketExplosion = Effect("RocketExplosion", parent, 2f);
        HitDebri = Effect("HitDebri", parent, 1f);
        EnergyGet = Effect("EnergyGet", parent, 1f);
        CoinGet = Effect("CoinGet", parent, 1f);
        AttackGet = Effect("AttackGet", parent, 1f);
        EnergyCharge = Effect("EnergyCharge", parent, 1f);
        FireWorks = Effect("FireWorks", parent, 2f);
        // CoinLogo differs from the other two logos: it gets GetCoinMover instead of
        // FollowPositionBehaviour, and no deleter.
        CoinLogo = global::Build.Object("CoinLogo", parent);
        CoinLogo.AddComponent<GetCoinMover>();
        EnergyLogo = Logo("EnergyLogo", parent);
        AttackLogo = Logo("AttackLogo", parent);

        BackLine = global::Build.Object("BackLine", parent);
        BackLine.AddComponent<LineRenderer>();

        // A UI object whose Alert image child is handed to MeteoAlert under the member name
        // parent.
        MeteoAlert = global::Build.Ui("MeteoAlert", parent);
        var alert = MeteoAlert.AddComponent<MeteoAlert>();
        global::Build.Set(alert, "parent", global::Build.Image("Alert", MeteoAlert.transform).gameObject);

        // Each index from 0 to RocketManager.Length - 1 gives one template under the kept root,
        // reachable through its registered path.
        for (int i = 0; i < RocketManager.Length; i++)
        {
            var data = RocketManager.GetData(i);
            Resources.Register("Rockets/" + data.SystemName, MakeRocket(data, parent));
        }
    }

    private static GameObject MakeRocket(RocketData data, Transform parent)
    {
        var obj = global::Build.Object(data.SystemName, parent);
        obj.layer = RocketLayer;
        var rb = obj.AddComponent<Rigidbody>();
        rb.useGravity = false;
        obj.AddComponent<SphereCollider>().radius = 1f;
        // WeaponType.None adds no weapon. Any other value is turned into a class name by ToString
        // and looked up in the assembly that holds Rocket, so the class must be in the global
        // namespace and named exactly like the enum value. With throwOnError true, a missing class
        // throws TypeLoadException.
        if (data.AttackType != WeaponType.None)
        {
            var type = typeof(Rocket).Assembly.GetType(data.AttackType.ToString(), true);
            var weapon = obj.AddComponent(type);
            // Only a PulseField weapon gets the Pulse prefab, as pulseBulletOrigin.
            if (weapon is PulseField)
                global::Build.Set(weapon, "pulseBulletOrigin", Pulse);
        }
        var rocket = obj.AddComponent<Rocket>();

        var body = global::Build.Object("Body", obj.transform);
        var material = new Material(Shader.Find("Standard"));
        // Id picks a colour cyclically. With 12 colours, Id 13 gives 13 % 12 = 1, the blue (0.2,
        // 0.6, 1). A negative Id would give a negative index and throw.
        material.color = rocketColors[data.Id % rocketColors.Length];
        body.AddComponent<MeshRenderer>().material = material;
        global::Build.Set(rocket, "body", body);

        // Smoke sits one unit below the rocket's centre.
        var smoke = global::Build.Object("Smoke", obj.transform, 0, -1);
        global::Build.Set(rocket, "smokeFx", smoke.AddComponent<ParticleSystem>());
        return obj;
    }

    private static GameObject MakeBullet(Transform parent)
    {
        var obj = global::Build.Object("Bullet", parent);
        obj.layer = BulletLayer;
        // Bullets, debris, meteors and items all carry the Debri tag, so only their layer tells
        // them apart.
        obj.tag = "Debri";
        var rb = obj.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.mass = 1f;
        obj.AddComponent<SphereCollider>().radius = 0.3f;
        obj.AddComponent<BulletBehaviour>();
        return obj;
    }

    private static GameObject MakePulse(Transform parent)
    {
        var obj = global::Build.Object("Pulse", parent);
        obj.layer = BulletLayer;
        var rb = obj.AddComponent<Rigidbody>();
        rb.useGravity = false;
        // Kinematic and a trigger: the radius-3 sphere reports overlaps without being pushed and
        // without pushing anything.
        rb.isKinematic = true;
        var collider = obj.AddComponent<SphereCollider>();
        collider.radius = 3f;
        collider.isTrigger = true;
        obj.AddComponent<PulseBullet>();
        // The Wave child is set to BulletLayer on its own, since a new child does not take its
        // parent's layer.
        global::Build.Object("Wave", obj.transform).layer = BulletLayer;
        return obj;
    }

    private static GameObject MakeDebri(Transform parent)
    {
        var obj = global::Build.Object("Debri", parent);
        obj.layer = DebriLayer;
        obj.tag = "Debri";
        // Debris keep the Rigidbody default of useGravity true and so fall, unlike rockets and
        // bullets. Meteors weigh 10 against the debris' 1.
        obj.AddComponent<Rigidbody>().mass = 1f;
        obj.AddComponent<BoxCollider>();
        obj.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        obj.AddComponent<Debri>();
        return obj;
    }

    private static GameObject MakeMeteo(Transform parent)
    {
        var obj = global::Build.Object("Meteo", parent);
        obj.layer = DebriLayer;
        obj.tag = "Debri";
        obj.AddComponent<Rigidbody>().mass = 10f;
        obj.AddComponent<SphereCollider>().radius = 1f;
        var meteo = obj.AddComponent<Meteo>();
        var smoke = global::Build.Object("Smoke", obj.transform);
        global::Build.Set(meteo, "smokeFx", smoke.AddComponent<ParticleSystem>());
        return obj;
    }

    /// <summary>
    /// T must derive from DebriBehaviour. Items keep the default Rigidbody, so they fall under
    /// gravity, and the default SphereCollider.
    /// </summary>
    private static GameObject MakeItem<T>(string name, Transform parent) where T : DebriBehaviour
    {
        var obj = global::Build.Object(name, parent);
        obj.layer = ItemLayer;
        obj.tag = "Debri";
        obj.AddComponent<Rigidbody>();
        obj.AddComponent<SphereCollider>();
        obj.AddComponent<T>();
        return obj;
    }

    /// <summary>
    /// A particle burst that removes itself after lifeTime seconds.
    /// </summary>
    private static GameObject Effect(string name, Transform parent, float lifeTime)
    {
        var obj = global::Build.Object(name, parent);
        obj.AddComponent<ParticleSystem>();
        obj.AddComponent<ParticleSystemRenderer>();
        // RocketExplosion and FireWorks get 2 seconds; the other bursts get 1.
        obj.AddComponent<talbelio.AutoGameObjectDeleter>().lifeTime = lifeTime;
        return obj;
    }

    private static GameObject Logo(string name, Transform parent)
    {
        var obj = global::Build.Object(name, parent);
        obj.AddComponent<FollowPositionBehaviour>();
        obj.AddComponent<talbelio.AutoGameObjectDeleter>().lifeTime = 1f;
        return obj;
    }
}
