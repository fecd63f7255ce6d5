/*
 * Base for falling objects. Every frame it compares the position against the ScreenData bounds,
 * and the hit handlers destroy the object by default. Subclasses override them to report to gc and
 * then call base.
 */
using UnityEngine;

public class DebriBehaviour : RigidBodyBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {

        // Fires only once the object is a full scale height below the bottom, so large pieces
        // leave the view entirely first.
        if (transform.position.y < ScreenData.Bottom - transform.localScale.y)  UnderBottom();

        // Sideways exits skip UnderBottom, so subclasses make no pass report for them.
        if (transform.position.x > ScreenData.OverRight || transform.position.x < ScreenData.OverLeft )  Destroy(gameObject);
    }

    protected virtual void UnderBottom()
    {
        Destroy( this.gameObject);
    }

    public virtual void HitRocket()
    {
        Destroy(this.gameObject);
    }

    public virtual void HitBullet(GameObject bullet)
    {
        Destroy(this.gameObject);
    }
}
