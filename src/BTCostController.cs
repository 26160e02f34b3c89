/*
 * Empty MonoBehaviour with an explicit parameterless constructor and no other members.
 */
using UnityEngine;

public class BTCostController : MonoBehaviour
{
    public BTCostController()
    {
    }

 
}
