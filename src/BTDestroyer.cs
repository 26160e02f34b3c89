/*
 * Lets a caller destroy this component's GameObject one second later.
 */
using UnityEngine;

public class BTDestroyer : MonoBehaviour
{
    void Delegate_DestoryGameObject()
    {
        Destroy(gameObject, 1f);
    }
}
