/*
 * Each level fires a ring of 36 bullets, 10 degrees apart to cover a full circle, every quarter
 * second, and then the component destroys itself; level 3 fires three rings over half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialAttack : Weapon {

    public override void Shot(int lv, GameController gc, Rocket rocket) {
        StartCoroutine(MultiShot(lv, gc, rocket));
	}

	private IEnumerator MultiShot(int lv, GameController gc, Rocket rocket){
        while (lv > 0) {
            ShotAllRange(gc, rocket);
            lv--;
            yield return new WaitForSeconds (0.25f);
		}
        Destroy(this);
	}

    private void ShotAllRange(GameController gc, Rocket rocket){
        int arrow = 36;
	    for (int i = 0; i < arrow; i++) {
		    GameObject bullet = CreateBullet (gc);

		    // Ring angles start from this object's rotation, not the rocket body's.
		    Quaternion rotation = transform.rotation * Quaternion.Euler (0, 0, 10 * i);
		    Vector3 speed = rotation * new Vector3 (0, SHOT_SPEED, 0);
		    bullet.GetComponent<Rigidbody> ().AddForce (speed);
	    }
    }
}
