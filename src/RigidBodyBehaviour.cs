using UnityEngine;

/// <summary>
/// Rigidbody object that can be paused. Pausing makes the body kinematic, and resuming applies the
/// saved velocities back as impulses.
/// </summary>
public class RigidBodyBehaviour : GameBehaviour
{
    protected Rigidbody rb;
    protected Vector3 savedVelocity;
    protected Vector3 savedAngularVelocity;
    
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        // Subclasses set themselves up in Init, which runs from Awake once rb is assigned.
        Init();
    }
    
    protected virtual void Init(){}

    public virtual void OnPauseGame()
    {
        savedVelocity = rb.velocity;
        savedAngularVelocity = rb.angularVelocity;
        rb.isKinematic = true;
    }
    
    public virtual void OnResumeGame()
    {
        rb.isKinematic = false;
        // The impulse is scaled by 1 / mass, so the restored speed matches the old one only when
        // the mass is 1.
        rb.AddForce(savedVelocity, ForceMode.Impulse);
        rb.AddTorque(savedAngularVelocity, ForceMode.Impulse);
    }

}
