/*
 * Moves this object in a straight line from its start toward one unit inside the screen's
 * top-right corner over about one second, then runs an optional callback and destroys itself.
 */
using System;
using UnityEngine;

public class GetCoinMover : MonoBehaviour
{
    private float startX;
    private float startY;
    private float timeElapsed;

    private Action endCallback;
    
    void Start ()
    {
        startX = transform.position.x;
        startY = transform.position.y;
    }
    
    void Update ()
    {
        if(timeElapsed > 1)
        {
            if(endCallback != null)
                endCallback();
            
            Destroy(gameObject);
        }
        
        // timeElapsed is used directly as the Lerp fraction, so the trip takes one second.
        var posX = Mathf.Lerp(startX, ScreenData.Right - 1, timeElapsed);
        var posY = Mathf.Lerp(startY, ScreenData.Top - 1, timeElapsed);
        transform.position = new Vector3(posX, posY);
        
        timeElapsed += Time.deltaTime;
    }

    public void SetCallback(Action callback)
    {
        endCallback = callback;
    }
}
