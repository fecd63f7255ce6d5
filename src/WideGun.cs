/*
 * Fires a fan of lv bullets 10 degrees apart around the rocket body's facing; from level 5, a
 * second fan of lv/4 bullets follows half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WideGun : Weapon {

	public override void Shot(int lv, GameController gc, Rocket rocket) {
        StartCoroutine(MultiShot(lv, gc, rocket));
	}
	
	private IEnumerator MultiShot(int lv, GameController gc, Rocket rocket) {
        ShotWide(lv, gc, rocket);
        yield return new WaitForSeconds (0.5f);

        if (lv >= 5) {
            // lv/4 is already integer division; level 9, for example, adds a second fan of 2
            // bullets.
            ShotWide(Mathf.FloorToInt(lv/4), gc, rocket);
        }
	}

    private void ShotWide(int len, GameController gc, Rocket rocket) {
        int degree = 10;
        // Centres the fan: for 3 bullets start is -10, giving angles of -10, 0 and 10 degrees, and
        // an even count such as 4 gives -15 to 15.
        float start = -degree * (len - 1) / 2;

        for (int i = 0; i < len; i++) {
            GameObject bullet = CreateBullet(gc);

            Quaternion rotation = Quaternion.Euler(0, 0, start + (degree * i)) * rocket.Body.transform.rotation;
            Vector3 speed = rotation * new Vector3(0, SHOT_SPEED, 0);
            bullet.GetComponent<Rigidbody>().AddForce(speed);
        }
    }
	

}
