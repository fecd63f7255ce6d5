/*
 * Spawns the one-shot visual effects and sounds of play: the rocket explosion, item pickup
 * effects, debris and meteor bursts, an energy charge effect, and a repeating fireworks show after
 * a new best score. GameController fetches this component from its own object and calls the public
 * methods on game events. Start fills the inherited gc reference from that same object, and the
 * coin effects need it for their end callbacks. Each effect is instantiated from a serialized
 * prefab field, then tinted, sized, placed or rotated from the game object it belongs to. Once
 * NewHighScore sets a flag, Update keeps spawning fireworks at random intervals.
 */
using System;
using UnityEngine;

public class EffectBorner : GameBehaviour
{
    #region ### Define ###

    [SerializeField] private GameObject rocketExplosionOrigin;
    [SerializeField] private GameObject HitDebriOrigin;
    [SerializeField] private GameObject energyGetOrigin;
    [SerializeField] private GameObject energyLogoOrigin;
    [SerializeField] private GameObject coinGetOrigin;
    [SerializeField] private GameObject coinLogoOrigin;
    [SerializeField] private GameObject attackGetOrigin;
    [SerializeField] private GameObject attackLogoOrigin;
    [SerializeField] private GameObject energyChargeOrigin;
    [SerializeField] private GameObject fireWorksOrigin;
    
    #endregion

    private bool isNewScore;
    private float fireWorksTime;
    
    #region ### Mono Behaviour ###
    
    // Use this for initialization
    void Start () {
        // gc is taken from this same object, so this component has to sit beside GameController;
        // Coin and CoinLogFx pass its methods as callbacks.
        gc = GetComponent<GameController>();
    }
    
    #endregion
    
    #region ### Item Fx ###
    
    public void DestroyRocket(Rocket rocket)
    {
        AudioManager.Se(SeData.Bomb);
        var origin = Instantiate(rocketExplosionOrigin);
        // The explosion particles use the rocket body's material, and the gradient below starts at
        // that material's colour and fades to white, with alpha held at 1 throughout.
        origin.GetComponent<ParticleSystemRenderer>().material = rocket.RocketMaterial;
        var particle = origin.GetComponent<ParticleSystem>();
        var colorModule = particle.colorOverLifetime;
        var rocketColor = rocket.RocketMaterial.color;
        var colorGradient = new Gradient();
        colorGradient.SetKeys(
            new GradientColorKey[] { new GradientColorKey(rocketColor, 0.0f), new GradientColorKey(Color.white, 1.0f) },
            new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(1.0f, 1.0f) }
        );
        colorModule.color = colorGradient;
        var pos = rocket.transform.position;
        // Only x is clamped into the screen, so a rocket that died off the side still explodes at
        // the visible edge; y and z are kept.
        pos.x = Mathf.Min(ScreenData.Right, pos.x);
        pos.x = Mathf.Max(ScreenData.Left, pos.x);
        origin.transform.position = pos;
    }
    
    public void Coin(GameObject coin, GameObject rocket)
    {
        var fx = ItemFx(coinLogoOrigin, coinGetOrigin, coin, rocket);
        // The logo flies to the top-right corner through GetCoinMover, and the coin display is
        // refreshed only when it arrives.
        fx.GetComponent<GetCoinMover>().SetCallback(gc.MovedCoinFx);
    }
    
    // logo fx only.
    public void CoinLogFx(GameObject coin)
    {
        // Unlike Coin, no sound or pickup burst is made; the logo starts at the coin itself, and
        // its arrival updates the result-screen bonus display.
        var logFx = Instantiate(coinLogoOrigin);
        logFx.transform.position = coin.transform.position;
        logFx.GetComponent<GetCoinMover>().SetCallback(gc.MovedResultCoinFx);
    }
    
    public void Energy(GameObject energy, GameObject rocket)
    {
        var fx = ItemFx(energyLogoOrigin, energyGetOrigin, energy, rocket);
        // The logo is moved onto the rocket every frame, so it travels with the rocket instead of
        // staying where the item was hit.
        fx.GetComponent<FollowPositionBehaviour>().SetTarget(rocket);
    }
    
    public void Attack(GameObject attack, GameObject rocket)
    {
        var fx = ItemFx(attackLogoOrigin, attackGetOrigin, attack, rocket);
        fx.GetComponent<FollowPositionBehaviour>().SetTarget(rocket);
    }

    /// <summary>
    /// Shared pickup routine: it plays the hit sound, spawns the logo on the rocket and the burst
    /// on the item, and returns the logo so callers can attach follow or move behaviour.
    /// </summary>
    private GameObject ItemFx(GameObject fxLogoOrigin, GameObject fxGetOrigin, GameObject pointObj, GameObject rocket)
    {
        AudioManager.Se(SeData.HitItem);
        var logo = Instantiate(fxLogoOrigin);
        logo.transform.position = rocket.transform.position;
        AtanFx(fxGetOrigin, pointObj, rocket);
        
        return logo;
    }
    
    private void AtanFx(GameObject fxOrigin, GameObject pointObj, GameObject target)
    {
        var fx = Instantiate(fxOrigin);
        fx.transform.position = pointObj.transform.position;
        var dx = fx.transform.position.x - target.transform.position.x;
        var dy = fx.transform.position.y - target.transform.position.y;
        // When dx is exactly zero, the effect keeps the prefab's own rotation.
        if(dx == 0)
            return;
        // Atan2 gives the angle, in degrees, of the vector from the target to the effect, and
        // subtracting 90 points the effect's up axis along it; for example, an effect straight
        // right of the rocket (dx 1, dy 0) gets angle 0 and rotation -90.
        Quaternion rot = Quaternion.Euler(0,0, Mathf.Atan2(dy, dx) * 180.0f / Mathf.PI - 90.0f);
        fx.transform.localRotation = rot;
    }
    
    public void EnergyCharge(GameObject rocket)
    {
        // The effect is parented to the rocket at its origin, so the charge effect moves with the
        // rocket.
        var fx = Instantiate(energyChargeOrigin, rocket.transform);
        fx.transform.localPosition = Vector3.zero;
    }
    
    public void Debri(GameObject debri)
    {
        AudioManager.Se(SeData.HitDebri);
        // The debris's vertical scale sets the burst size, and its Debri component supplies the
        // colour.
        DebriDestroyFx(debri.transform.position, debri.transform.localScale.y, debri.GetComponent<Debri>().color);
    }
    
    public void Meteo(GameObject meteo)
    {
        // Meteors use a fixed scale of 6 and white, with no sound played here.
        DebriDestroyFx(meteo.transform.position, 6f, Color.white);
    }
    
    private void DebriDestroyFx(Vector3 pos, float scale, Color color)
    {
        var fx = Instantiate(HitDebriOrigin);
        fx.transform.position = pos;
        var particle = fx.GetComponent<ParticleSystem>();
        var mainModule = particle.main;
        // Size and speed grow with scale: scale 2 gives start size 0.6 and speed 14, and the
        // meteor's 6 gives 1.8 and 22.
        mainModule.startSize = 0.3f * scale;
        mainModule.startSpeed = 10 + scale * 2;
        var colorModule = particle.colorOverLifetime;
        Gradient grad = new Gradient();
        // Colour fades to half brightness over each particle's life while alpha stays 1.
        grad.SetKeys(
            new GradientColorKey[] { new GradientColorKey(color, 0.0f), new GradientColorKey(new Color(color.r * 0.5f, color.g * 0.5f, color.b * 0.5f), 1.0f) },
            new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(1.0f, 1.0f) }
        );
        colorModule.color = grad;
    }

    #endregion

    #region ### High Score ###

    public void NewHighScore()
    {
        // Nothing in this class clears the flag, so fireworks keep coming from here on.
        isNewScore = true;
        FireWorks();
    }

    private void Update()
    {
        if(!isNewScore)
            return;
        
        // FireWorks sets the timer to a negative value that counts up to zero, so shows come at
        // random gaps of up to 2 seconds.
        fireWorksTime += Time.deltaTime;
        if(fireWorksTime >= 0)
            FireWorks();
    }

    private void FireWorks()
    {
        var origin = Instantiate(fireWorksOrigin);
        // x is Left + 1 plus a random share of twice (Right - 1); y is a random share of Top - 2;
        // z is 0.
        origin.transform.position = new Vector3(ScreenData.Left + 1 + UnityEngine.Random.value * (ScreenData.Right - 1) * 2, (ScreenData.Top - 2) * UnityEngine.Random.value, 0);
        // This sets a new random wait of 0 to 2 seconds before the next firework.
        fireWorksTime = -2.0f * UnityEngine.Random.value;
    }

    #endregion
}
