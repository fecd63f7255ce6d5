/*
 * Destroys the bullet once it is more than ten world units past any screen edge, or on its first
 * collision, after passing itself to the struck object's DebriBehaviour.
 */
using UnityEngine;

public class BulletBehaviour : RigidBodyBehaviour {


    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.position.x > ScreenData.OverRight || 
            transform.position.x < ScreenData.OverLeft || 
            transform.position.y > ScreenData.OverTop || 
            transform.position.y < ScreenData.UnderBottom
        ) {
            Destroy(gameObject);
        }
	}

    private void OnCollisionEnter(Collision col) {
        col.gameObject.GetComponent<DebriBehaviour>().HitBullet(gameObject);
        Destroy(gameObject);
    }

}
