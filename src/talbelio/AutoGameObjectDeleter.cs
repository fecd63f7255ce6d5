/*
 * Destroys its own GameObject once lifeTime seconds have built up in Update; a lifeTime of zero or
 * less removes it on the first Update.
 */
using UnityEngine;

namespace talbelio {
    public class AutoGameObjectDeleter : MonoBehaviour {
        public float lifeTime;
        private float time;

        void Start() {
            time = 0;
        }

        // Update is called once per frame
        void Update() {
            time += Time.deltaTime;
            if(lifeTime <= time) Destroy(this.gameObject);
        }
    }
}
