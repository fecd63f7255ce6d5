/*
 * Attack pickup: passing the bottom is reported through gc.PassItem and touching the rocket
 * through gc.HitAttackToRocket, each before the base destroys it.
 */
using UnityEngine;

public class Attack : DebriBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    protected override void UnderBottom()
    {
        gc.PassItem(gameObject);
        base.UnderBottom();
    }

    public override void HitRocket() {
        
        gc.HitAttackToRocket(gameObject);
        base.HitRocket();
    }
}
