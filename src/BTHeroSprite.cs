/*
 * Sits on the hero's child sprite and forwards animation event callbacks to the BTHero on its
 * parent, found once in Awake; Delegate_Magic forwards nothing.
 */
using UnityEngine;


public class BTHeroSprite : BTSprite
{


    BTHero script;

    void Awake()
    {
        
        script = transform.parent.GetComponent<BTHero>();
    }


    
    void Delegate_spawn()
    {
        script.Run_Spawn();
    }
    

    void Delegate_spawnFinished()
    {        
        script.Run_SpawnDone();
    }

    void Delegate_Magic()
    {        
    }

    void Delegate_MagicFinished()
    {
        script.Run_MagicDone();       
    }


    void Delegate_Action()
    {
        script.Run_Action();
    }

    void Delegate_ActionFinished()
    {
        script.Run_ActionDone();
    }
    void Delegate_dieFinished()
    {
        script.Run_DieDone();
    }


    
}
