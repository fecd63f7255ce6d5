/*
 * Spawns a pulse object at the weapon and scales both it and its first child to 1 plus a tenth of
 * the level; for example, level 5 gives 1.5.
 */
using UnityEngine;

public class PulseField : Weapon {

    [SerializeField]
    private GameObject pulseBulletOrigin;

	
    public override void Shot(int lv, GameController gc, Rocket rocket) {
        GameObject pulsee = Instantiate(pulseBulletOrigin);
        pulsee.transform.position = transform.position;
        float scale = 1f + (lv / 10f);
        Vector3 scaleVec = new Vector3(scale, scale, scale);
        pulsee.transform.localScale = scaleVec;
        pulsee.transform.GetChild(0).transform.localScale = scaleVec;
    }
}
