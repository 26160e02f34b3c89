/*
 * Keeps a set of barricades. When one reports its death, each other member is sent DieSelf by
 * SendMessage, which zeroes its HP so it dies on its next Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTBarricadeSet : MonoBehaviour
{
    HashSet<BTBarricade> m_barrcadeSet;
    #region ~ Unity Functions ~
    // Use this for initialization
    void Awake ()
    {
        m_barrcadeSet = new HashSet<BTBarricade>();
    }
    #endregion
    

    public void AddBarricade(BTBarricade bb)
    {
        m_barrcadeSet.Add(bb);

    }

    public void NotifyBarricadeDie(BTBarricade bb)
    {

        foreach (BTBarricade target in m_barrcadeSet)
        {
            if (bb == target)
                continue;

            target.SendMessage("DieSelf");
        }
    }
}
