/*
 * Coin pickup: passing the bottom is reported through gc.PassItem and touching the rocket through
 * gc.HitCoinToRocket, before the base destroys it.
 */
using UnityEngine;

public class Coin : DebriBehaviour {

    // Use this for initialization
    void Start() {

    }

    protected override void UnderBottom()
    {
        gc.PassItem(gameObject);
        base.UnderBottom();
    }

    public override void HitRocket()
    {

        gc.HitCoinToRocket(gameObject);
        base.HitRocket();
    }
}
