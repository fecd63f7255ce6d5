/*
 * Fires a fan of lv+2 bullets 10 degrees apart around the rocket body's facing; from level 5, a
 * second fan of lv/2 bullets follows half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WideGun2 : Weapon {

    public override void Shot(int lv, GameController gc, Rocket rocket) {
        StartCoroutine(MultiShot(lv, gc, rocket));
    }

    private IEnumerator MultiShot(int lv, GameController gc, Rocket rocket) {
        // For example, level 5 fires 7 bullets spread from -30 to 30 degrees, then 2 more at -5
        // and 5.
        ShotWide(lv + 2, gc , rocket);
        yield return new WaitForSeconds(0.5f);

        if (lv >= 5) {
            ShotWide(Mathf.FloorToInt(lv / 2), gc , rocket);
        }
    }

    private void ShotWide(int len, GameController gc, Rocket rocket) {
        int degree = 10;
        float start = -degree * (len - 1) / 2;

        for (int i = 0; i < len; i++) {
            GameObject bullet = CreateBullet(gc);

            Quaternion rotation = Quaternion.Euler(0, 0, start + (degree * i)) * rocket.Body.transform.rotation;
            Vector3 speed = rotation * new Vector3(0, SHOT_SPEED, 0);
            bullet.GetComponent<Rigidbody>().AddForce(speed);
        }
    }
}
