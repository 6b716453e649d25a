using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BFlyerAgent : BEnemyAgent
{
	protected override float baseHealthStat => DesignValues.Flyer.Stats.Health;
	protected override float baseStaminaStat => DesignValues.Flyer.Stats.Stamina;
	protected override float baseAttackStat => DesignValues.Flyer.Stats.Attack;
	protected override float baseShieldStat => DesignValues.Flyer.Stats.Shield;
	protected override float attackCooldownTime => DesignValues.Flyer.HiddenStats.AttackCooldownTime;
	protected override float staminaForAttack => DesignValues.Flyer.HiddenStats.StaminaForAttack;
	protected override RandomRangedValue telegraphRangeTime => DesignValues.Flyer.HiddenStats.TelegraphTime;
	public override float BlockCooldownTime => DesignValues.Flyer.HiddenStats.BlockCooldownTime;
	protected override float idleTime => 1.5f;
	public override float AttackWeight => DesignValues.Flyer.Weights[AgentActions.Attack];
	public override float BlockWeight => DesignValues.Flyer.Weights[AgentActions.Block];
	public override float DoNothingWeight => DesignValues.Flyer.Weights[AgentActions.DoNothing];

	/// <summary>
	/// The straight wind shot from the spawn point to the middle of the player lead.
	/// </summary>
	public static void PatternVariation1(BEnemyAgent _agent, float _attackStat, float _attackPower, Transform _shockwaveSpawnPoint, float _shockwaveTravelTime)
	{
		GameObject effect = BEffectsPool.CreateFlyerWindEffectAtPos(_shockwaveSpawnPoint.position);
		Vector3 endPos = BattleManager.PlayerPartyLead.transform.position + BattleManager.PlayerPartyLead.ImageHeight * 0.5f * Vector3.up;

		Sequence seq = DOTween.Sequence();
		seq.Append(effect.transform.DOMove(endPos, _shockwaveTravelTime).SetEase(Ease.Linear));
		DecorateTweenWithEarlyCutoff(seq, _agent, _attackStat, _attackPower, effect, 0.8f, 0.1f);
		seq.OnComplete(() => BattleManager.AttackOpponent(new AttackPacket(_agent, _attackStat, _attackPower, false)));
	}

	/// <summary>
	/// From _cutoffFraction of the path on, the shot may be cut off: it then deals no damage on
	/// completion, fades over _fadeTime and goes back to its pool.
	/// </summary>
	public static void DecorateTweenWithEarlyCutoff(Sequence _seq, BEnemyAgent _agent, float _attackStat, float _attackPower, GameObject _effect, float _cutoffFraction, float _fadeTime)
	{
		BCoroutine.Instance.StartCoroutine(cutOffOnShield(_seq, _agent, _attackStat, _attackPower, _effect, _cutoffFraction * _seq.Duration(), _fadeTime));
	}

	/// <summary>
	/// A blocking lead's shield stands out in front of her, so the shot meets it short of the
	/// path's end: the hit goes in there, against the block, and the wind fades instead of flying
	/// on.
	/// </summary>
	private static IEnumerator cutOffOnShield(Sequence _seq, BEnemyAgent _agent, float _attackStat, float _attackPower, GameObject _effect, float _cutoffTime, float _fadeTime)
	{
		yield return new WaitForSeconds(_cutoffTime);
		if (_seq.IsActive() && BattleManager.PlayerPartyLead != null && BattleManager.PlayerPartyLead.IsBlocking)
		{
			_seq.Kill();
			BattleManager.AttackOpponent(new AttackPacket(_agent, _attackStat, _attackPower, false));
			tk2dSprite sprite = _effect.GetComponent<tk2dSprite>();
			Color color = sprite.color;
			sprite.DOFade(0f, _fadeTime);
			yield return new WaitForSeconds(_fadeTime);
			sprite.color = color;
		}
		else
			yield return new WaitUntil(() => !_seq.IsActive());
		BEffectsPool.Release(_effect);
	}
}
