/*
 * Fires one bullet per shot; from level 5, every third shot fires two bullets 0.6 units apart,
 * centred on the weapon.
 */
using UnityEngine;

public class MachineGun2 : Weapon {

    private int count;

    public override void Shot(int lv, GameController gc, Rocket rocket) {
        int multi = 0;
        if (lv >= 5) {
            count++;
            if (count == 3) {
                count = 0;
                multi = 1;
            }
        }

        float dist = 0.6f;
        // With multi at 1, startShift is 0.3, so bullets spawn at x+0.3 and x-0.3; with multi at
        // 0, one bullet spawns at x.
        float startShift = dist * multi / 2;

        for (int i = 0; i <= multi; i++) {
            GameObject bullet = CreateBullet(gc);
            bullet.transform.position = new Vector3(transform.position.x + startShift - (dist * i), transform.position.y);

            Quaternion rotation = rocket.Body.transform.rotation;
            Vector3 speed = rotation * new Vector3(0, SHOT_SPEED, 0);
            bullet.GetComponent<Rigidbody>().AddForce(speed);
        }
    }

}
