/// <summary>
/// The tutorial enemy's AI: the brute's, which the tutorial holds with PauseAI while it drives the
/// enemy itself.
/// </summary>
public class BTutorialAI : BBruteAI
{
	// The block lesson freezes 0.5 s after it starts the attack and checks for damage half a
	// second after the block, so the hit falls in between; the perfect block lesson freezes at
	// 0.92 s, just before its hit.
	private const float blockLessonTelegraphTime = 0.75f;
	private const float perfectBlockLessonTelegraphTime = 0.96f;

	protected override void Update()
	{
		base.Update();
		if (!PauseAI || BTutorialManager.Instance == null)
			return;
		// Held, the enemy attacks only when the tutorial asks, so no cooldown may swallow an ask.
		agent.ForceSkipCooldown();
		agent.ForceNextTelegraphTime(BTutorialManager.Instance.InBlockTutorial ? blockLessonTelegraphTime : perfectBlockLessonTelegraphTime);
	}
}
