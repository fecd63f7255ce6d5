/*
 * Base for weapons: Shot does nothing unless a subclass overrides it, and CreateBullet spawns the
 * controller's bullet prefab at the weapon and gives the bullet that controller.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
    protected const int SHOT_SPEED = 1200;

    public virtual void Shot(int lv, GameController gc, Rocket rocket){
    }

    protected GameObject CreateBullet(GameController gc) {
        GameObject instantiatedBullet = Instantiate(gc.Bullet);
        instantiatedBullet.transform.position = transform.position;
        instantiatedBullet.GetComponent<BulletBehaviour>().GameController = gc;
        return instantiatedBullet;
    }
}
