/*
 * Makes this object copy the target's position, given by SetTarget, every frame.
 */
using UnityEngine;


public class FollowPositionBehaviour : MonoBehaviour
{
    private GameObject target;

    void Start()
    {
    }

    void Update()
    {
        // Only position is copied, not rotation.
        transform.position = target.transform.position;
    }
    
    #region ### setter ###
    
    public void SetTarget(GameObject obj)
    {
        target = obj;
    }

    #endregion
}
