/*
 * Fires one bullet from the weapon's position, pushed with SHOT_SPEED along the up axis of the
 * rocket body's rotation.
 */
using UnityEngine;

public class MachineGun : Weapon {


    public override void Shot(int lv, GameController gc, Rocket rocket) {
        GameObject bullet = CreateBullet(gc);
        bullet.transform.position = new Vector3(transform.position.x, transform.position.y);

        Quaternion rotation = rocket.Body.transform.rotation;
        Vector3 speed = rotation * new Vector3(0, SHOT_SPEED, 0);
        bullet.GetComponent<Rigidbody>().AddForce(speed);
    }

}
