/*
 * A bullet that passes each trigger overlap to the struck object's DebriBehaviour without being
 * destroyed by it, and removes itself 1.05 seconds after spawning.
 */
using UnityEngine;

public class PulseBullet : BulletBehaviour {


    private float timeElapsed;


    // Use this for initialization
    void Start () {
    }

    void Awake() {
    }
	
	// Update is called once per frame
	void Update () {
        timeElapsed += Time.deltaTime;
        if (timeElapsed > 1.05f) {
            Destroy(gameObject);
        }
	}



    private void OnCollisionEnter(Collision col) {
    }

    private void OnTriggerEnter(Collider col) {
        col.gameObject.GetComponent<DebriBehaviour>().HitBullet(gameObject);
    }

}
