/*
 * Data row for a skill. The full constructor sets every field, while the two-argument one builds a
 * skill with only an index and a name.
 */
using UnityEngine;

public class BTParamSkill {
	public int m_index ;
	public string m_name ;
	public int m_hasAbility ;
	public Defs.TYPE_ABILIY m_typeAbility ;
	public float m_duration ;
	public float m_radius ;
	public int	m_isFollow;
	public Defs.TYPE_EFFECT	m_typeEffect;
	public float m_valueEffect ;
	public float m_durationEffect ;
	
	public BTParamSkill(int index, string name, int hasAbility, Defs.TYPE_ABILIY typeAbility,
	                    float duration, float radius, int isFollow, Defs.TYPE_EFFECT typeEffect, 
	                    float valueEffect, float durationEffect){
		
		m_index = index; 
		m_name = name;
		m_hasAbility = hasAbility;
		m_typeAbility = typeAbility;
		m_duration = duration;
		m_radius = radius;
		m_isFollow = isFollow;
		m_typeEffect = typeEffect;
		m_valueEffect = valueEffect;
		m_durationEffect = durationEffect;
	}

	/// <summary>
	/// Gives m_hasAbility 0, both enum fields NONE and every float zero, so callers can check any
	/// of these to tell such rows apart.
	/// </summary>
	public BTParamSkill(int index, string name){
		m_index = index; 
		m_name = name;
		m_hasAbility = 0;
		m_typeAbility = Defs.TYPE_ABILIY.NONE;
		m_duration = 0.0f;
		m_radius = 0.0f;
		m_isFollow = 0;
		m_typeEffect = Defs.TYPE_EFFECT.NONE;
		m_valueEffect = 0.0f;
		m_durationEffect = 0.0f;
	}
}
