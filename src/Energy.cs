/*
 * Energy pickup: passing the bottom is reported through gc.PassItem and touching the rocket
 * through gc.HitEnergyToRocket, before the base destroys it.
 */
using UnityEngine;

public class Energy : DebriBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    protected override void UnderBottom()
    {
        gc.PassItem(gameObject);
        base.UnderBottom();
    }

    public override void HitRocket()
    {
        gc.HitEnergyToRocket(gameObject);
        base.HitRocket();
    }
}
