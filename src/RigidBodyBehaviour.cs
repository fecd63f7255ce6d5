using UnityEngine;

/// <summary>
/// Rigidbody object that can be paused. Pausing makes the body kinematic, and resuming gives the
/// saved velocities back unchanged.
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
        // VelocityChange ignores the mass, so every body resumes at the speed it had.
        rb.AddForce(savedVelocity, ForceMode.VelocityChange);
        rb.AddTorque(savedAngularVelocity, ForceMode.VelocityChange);
    }

}
