/// <summary>
/// Describes one effect: its type, an amount kept as the two integer parts of a BTDouble, and how
/// many seconds it lasts.
/// </summary>
public struct BTEffectData {
	public Defs.TYPE_EFFECT m_typeEffect;
	public int m_f;
	public int m_j;
	public float m_duration;
	public BTEffectData(Defs.TYPE_EFFECT typeEffect, int ff, int jj, float duration) {
		m_typeEffect = typeEffect;
		m_f = ff;
		m_j = jj;
		m_duration = duration;
	}
	public BTEffectData(Defs.TYPE_EFFECT typeEffect, BTDouble num, float duration) {
		m_typeEffect = typeEffect;
		num.GetIntNum_jiSu(out m_f, out m_j);
		m_duration = duration;
	}
}
