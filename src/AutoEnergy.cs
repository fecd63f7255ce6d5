/*
 * Charges energy by 0.05 on each shot, plus an extra 0.03 from level 5 up.
 */
using UnityEngine;

public class AutoEnergy : Weapon {

    public override void Shot(int lv, GameController gc, Rocket rocket) {
        if (lv >= 5) {
            gc.EnergyCharge(0.03f);
        }
        gc.EnergyCharge(0.05f);
	}
}
