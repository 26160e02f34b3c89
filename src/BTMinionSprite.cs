/*
 * Relays calls to the BTMinion on the parent: attack runs Run_Attack, both skill calls run
 * Run_Skill, range does nothing.
 */
using UnityEngine;

public class BTMinionSprite : BTSprite {
    private BTMinion script;

	void Awake() {
		script = transform.parent.GetComponent<BTMinion>(); // parent이 누군지 알아서 붙는다.
	}

    void Delegate_range() {
    }

	void Delegate_attack() {
		script.Run_Attack();
	}

    void Delegate_skill0() {
        script.Run_Skill();
    }

    void Delegate_skill1() {
        script.Run_Skill();
    }
}
