/*
 * Plain debris with a settable color. Passing the bottom, hitting the rocket and being shot are
 * each reported to gc before the base destroys the object.
 */
using UnityEngine;

public class Debri : DebriBehaviour {

    /// <summary>
    /// Goes through Renderer.material, which gives this object its own material instance, so
    /// tinting one piece does not recolor others.
    /// </summary>
    public Color color
    {
        get { return GetComponent<Renderer>().material.color;}
        set { GetComponent<Renderer>().material.color = value;}
    }

    // Use this for initialization
    void Start()
    {
        
    }

    protected override void UnderBottom()
    {
        gc.PassDebri(gameObject);
        base.UnderBottom();
    }

    public override void HitRocket()
    {
        gc.HitDebriToRocket(gameObject);
        base.HitRocket();
    }

    public override void HitBullet(GameObject bullet)
    {
        gc.HitDebriToBullet(gameObject, bullet);
        base.HitBullet(bullet);
    }
}
