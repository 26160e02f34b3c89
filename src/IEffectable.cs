using UnityEngine;

/// <summary>
/// What a BTEffect runs on: it applies and removes itself and follows the target's position.
/// </summary>
public interface IEffectable
{
	bool ApplyEffect(BTEffect effect);
	void DisApplyEffect(BTEffect effect);
	int GetEffectSize();
	Vector2 GetPos();
	Vector2 GetLocalPos_Core();
	Vector2 GetLocalPos_HpBar();
	bool IsAlive();
}
