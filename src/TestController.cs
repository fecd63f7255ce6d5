using UnityEngine;

public class TestController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Unity only sends these when one of the two objects has a Rigidbody2D.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other){
        Debug.Log("OnTriggerEnter2D: " + other.gameObject.name);
    } 

    void OnCollisionEnter2D(Collision2D other){
        Debug.Log("OnCollisionEnter2D: " + other.gameObject.name);
    }
}
