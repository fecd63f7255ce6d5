/*
 * Base class holding a GameController reference, set through a write-only property.
 */
using UnityEngine;

public class GameBehaviour : MonoBehaviour
{
    protected GameController gc;

    public GameController GameController
    {
        set => gc = value;
    }
}
