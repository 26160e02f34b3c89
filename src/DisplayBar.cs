/*
 * Scales an HP bar sprite along X in proportion to current HP over original HP, with the bar's
 * full width set by a Defs.SIZE_HP_BAR value.
 */
using UnityEngine;

public class DisplayBar : MonoBehaviour {
	private const float UNIT_SCALE = 0.3f;

	public GameObject m_hpbar;
	public GameObject m_bg;
	
	float m_originXScale;
	float m_originHP;
	
	float m_currXScale;
	float m_currHP;

	public void InitBarInfo(float originHP, Defs.SIZE_HP_BAR sizeHpBar, out float halfX){
		// The enum's integer value is the full X scale of both the bar and its background.
		m_originXScale = (int)sizeHpBar;
		m_currXScale = m_originXScale;
		
		m_originHP = originHP;
		m_currHP = originHP;
		
		SetHP(originHP);
		
		m_bg.transform.localScale = new Vector3(m_originXScale, 1.0f, 1.0f);
		
		SpriteRenderer sprR = m_hpbar.GetComponent<SpriteRenderer>();
		// Half the bar's full width in sprite pixels times the scale, returned to the caller.
		halfX = sprR.sprite.rect.width * m_originXScale * 0.5f;
	}
	
	public void ResetBarColor(Color cc){
		SpriteRenderer sprR = m_hpbar.GetComponent<SpriteRenderer>();
		sprR.color = cc;
	}
	
	public void SetHP(float hp){
		float newHp = Mathf.Max(0, hp);
		
		m_currHP = newHp;
		
		// With an original HP of zero the bar keeps its scale, which avoids a division by zero.
		if (m_originHP == 0) {
			return;
		}
		
		// An original HP of 200, a current HP of 50 and a scale of 4 give a ratio of 0.25 and an X
		// scale of 1. HP above the original is not capped, so the bar can grow wider than full.
		float ratio = m_currHP / m_originHP;
		
		m_currXScale = m_originXScale * ratio;
		
		m_hpbar.transform.localScale = new Vector3(m_currXScale, 1.0f, 1.0f);
	}

}
