using UnityEngine;

/// <summary>
/// The fighter: it hits the enemy now and then on the girl's behalf.
/// </summary>
public class BFighterFriendlyMonster : BBaseFriendlyMonster
{
	private float timer;

	private void Update()
	{
		if (Paused || !BattleManager.InBattle)
			return;
		timer += Time.deltaTime;
		if (timer < DesignValues.Combat.FighterAttackInterval)
			return;
		timer = 0f;
		BattleManager.AttackOpponent(new FMAttackPacket(BattleManager.PlayerPartyLead, -1f, DesignValues.Combat.FighterDamage));
	}
}
