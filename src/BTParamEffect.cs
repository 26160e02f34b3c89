/*
 * Data holder for one effect: its type, an integer value, a duration and an interval, all set by
 * the constructor.
 */
using UnityEngine;

public class BTParamEffect  {
	public Defs.TYPE_EFFECT m_typeEffect;
	public int m_value;
	public float m_duration;
	public float m_interval;

	public BTParamEffect(Defs.TYPE_EFFECT typeEffect, int value, float dur, float intv){
		m_typeEffect = typeEffect;
		m_value = value;
		m_duration = dur;
		m_interval = intv;
	}
	
}
