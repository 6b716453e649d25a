/*
 * Runs the battle flow as static shared state: the current GameState, the two lead agents and a
 * revive countdown. StartBattle finds the leads and moves from PreBattle to Battle after one
 * second. The death handlers call EndBattle, which chooses one of four outcomes: a win, a swap to
 * the next party member, a revive offer, or the results screen. A super pauses the enemy AI and
 * plays a prefab coroutine, then deals its damage through AttackOpponent once the state is Battle
 * again. In this file every state change goes through CurrentGameState, which raises
 * HandleStateSwitch unless lockState is set, and only StartBattle clears that lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public static class BattleManager
{
    public delegate void OnDefeatEnemy(BEnemyAgent _enemy);
    public delegate void OnDefeatPlayer(BPlayerAgent _player);
    public delegate void OnStateSwitch(GameState _state);
    public static event OnStateSwitch HandleStateSwitch;
    public static event OnDefeatEnemy HandleDefeatEnemy;
    public static event OnDefeatPlayer HandleDefeatPlayer;

    public static BPlayerAgent PlayerPartyLead = null;
    public static BEnemyAgent EnemyPartyLead;

    /// <summary>
    /// While true, CurrentGameState ignores assignments and raises no event. EndBattle sets it
    /// during a member swap and StartBattle clears it.
    /// </summary>
    private static bool lockState;
    private static GameState currentState;

    public const int RoundsTillReviveOpportunity = 3;
    public const int RoundsTillFirstReviveOpportunity = 2;
    /// <summary>
    /// Set when a revive offer is shown, so a second loss before StartNavigation can't offer
    /// another one. It also stops the countdown from being decremented.
    /// </summary>
    private static bool hasSeenReviveThisRound;
    // The enemy's AI that a super turns off; it is turned on again when the super ends.
    private static MonoBehaviour superPausedAI;

    public static GameState CurrentGameState
    {
        get
        {
            return currentState;
        }
        set
        {
            // A locked assignment is dropped silently. Otherwise the event fires on every
            // assignment, even when the state doesn't change.
            if (!lockState)
            {
                currentState = value;
                if (HandleStateSwitch != null)
                {
                    HandleStateSwitch(CurrentGameState);
                }
            }
        }
    }

    public static bool InBattle
    {
        get
        {
            return CurrentGameState == GameState.Battle;
        }
    }

    /// <summary>
    /// A revive is offered on a loss that brings this to 0.
    /// </summary>
    public static int RoundsSinceLastReviveOpportunity { get; set; }

    public static int DecrementRoundsSinceLastReviveOpportunity()
    {
        // The upper bound is the new value itself, so only the floor of 0 has any effect: 3 gives
        // 2 and 1 gives 0. At 0 the candidate is -1, below the floor, so the value stays 0 until
        // PlayReviveAd resets it. Each call saves.
        RoundsSinceLastReviveOpportunity = Mathf.Clamp(RoundsSinceLastReviveOpportunity - 1, 0, RoundsSinceLastReviveOpportunity - 1);
        SaveLoadManager.Save();
        return RoundsSinceLastReviveOpportunity;
    }

    public static void ResetRoundsSinceLastReviveOpportunity()
    {
        // Random.Range with ints excludes the maximum, so this draws either 2 or 3.
        RoundsSinceLastReviveOpportunity = UnityEngine.Random.Range(RoundsTillFirstReviveOpportunity, RoundsTillReviveOpportunity + 1);
        SaveLoadManager.Save();
    }

    public static void StartCharacterSwap()
    {
        CurrentGameState = GameState.CharacterSwap;
    }

    public static void StartNavigation()
    {
        CurrentGameState = GameState.Navigation;
        // Clearing the flag here lets the next round offer a revive again.
        hasSeenReviveThisRound = false;
    }

    public static void StartBattle()
    {
        // FindObjectOfType returns the first active agent it finds. After a swap or a revive, this
        // is how the new leads are picked up.
        PlayerPartyLead = UnityEngine.Object.FindObjectOfType<BPlayerAgent>();
        EnemyPartyLead = UnityEngine.Object.FindObjectOfType<BEnemyAgent>();
        BPlayerInput.Instance.SwitchToBattleUI(_animate: false);
        // Both buttons stay off through PreBattle. The delayed callback turns them back on unless
        // a tutorial is running.
        BPlayerInput.Instance.DisableBlockButton();
        BPlayerInput.Instance.DisableAttackButton();
        // The lock is cleared before the assignment so that PreBattle gets through after a member
        // swap has locked the state.
        lockState = false;
        CurrentGameState = GameState.PreBattle;
        BDelayInvoker.Instance.InvokeAfterDelay(delegate
        {
            CurrentGameState = GameState.Battle;
            if (!BTutorialManager.InTutorial)
            {
                BPlayerInput.Instance.EnableBlockButton();
                BPlayerInput.Instance.EnableAttackButton();
            }
            PlayerPartyLead.OnBattleStart();
        }, 1f);
    }


    public static void EndBattle()
    {
        PlayerPartyLead.OnBattleEnd();
        EnemyPartyLead.OnBattleEnd();
        BPlayerInput.Instance.SwitchToNavUI(_animate: false);
        float timeDelay = 1.5f;
        // An enemy death counts as a win even if the player is also dead. If neither lead is dead,
        // no state is set and only the cleanup below runs.
        if (EnemyPartyLead.IsDead)
        {
            CurrentGameState = GameState.PostBattle;
            PlayerPartyLead.OnBattleWon();
            BCoroutine.WaitAndPerform(BPlayerNavParty.Instance.MoveGirlToCenter, timeDelay);
        }
        else if (PlayerPartyLead.IsDead)
        {
            if (PlayerManager.AreAllGirlsDead())
            {
                // Puts the game in Limbo and marks the revive as seen. After the delay it offers
                // to watch an ad.
                Action revivePPGs = delegate
                {
                    CurrentGameState = GameState.Limbo;
                    BDebugOverlay.ForceReviveOnNextDeath = false;
                    hasSeenReviveThisRound = true;
                    BCoroutine.WaitAndPerform(delegate
                    {
                        // Declining the offer and the no-internet fallback both lead to
                        // launchResults.
                        BGenericConfirmOverlay.SpawnConfirm("ConfirmOverlay/$header_revive", "ConfirmOverlay/$description_revive", "Watch", delegate
                        {
                            if (AdMob.isReady)
                            {
                                PlayReviveAd();
                            }
                            else
                            {
                                BNoInternetOverlay.SpawnConfirm(launchResults);
                            }
                        }, launchResults, false);
                    }, timeDelay);
                };
                Action endBattle = delegate
                {
                    CurrentGameState = GameState.PostBattle;
                    launchResults();
                };
                // The debug flag skips both the internet check and the countdown, and revivePPGs
                // clears the flag.
                if (BDebugOverlay.ForceReviveOnNextDeath)
                {
                    revivePPGs();
                }
                else
                {
                    BCoroutine.PerformInternetCheck(delegate
                    {
                        // The && short-circuits, so the countdown only moves while no revive has
                        // been seen this round. For example, after a reset to 2, the first loss
                        // leaves 1 and ends the battle, and the second loss reaches 0 and offers
                        // the revive.
                        if (!hasSeenReviveThisRound && DecrementRoundsSinceLastReviveOpportunity() == 0)
                        {
                            revivePPGs();
                        }
                        else
                        {
                            endBattle();
                        }
                    }, delegate
                    {
                        // A failed internet check ends the battle without touching the countdown.
                        endBattle();
                    });
                }
            }
            else
            {
                CurrentGameState = GameState.Limbo;
                // The lock keeps the state at Limbo until StartBattle runs for the swapped-in
                // member.
                lockState = true;
                BCoroutine.WaitAndPerformRealtime(delegate
                {
                    object data = PlayerManager.SwitchToNextPPGInBattle();
                    BCoroutine.Instance.StartCoroutine(waitForSpawnOverlayToClose(data));
                }, timeDelay);
                // Returning here skips clearing the leads, which waitForSpawnOverlayToClose still
                // uses through PlayerPartyLead, and skips the battle counter.
                return;
            }
        }
        // The leads are cleared after the delay. A revive goes through StartBattle, which finds
        // them again.
        BCoroutine.WaitAndPerform(delegate
        {
            PlayerPartyLead = null;
            EnemyPartyLead = null;
        }, timeDelay);
        BTutorialManager.BattlesSinceStarted++;
    }

    private static IEnumerator waitForSpawnOverlayToClose(object _data)
    {
        BGirlSelectOverlay script = _data as BGirlSelectOverlay;
        // _data is either the select overlay to poll or a PPG chosen outright. A PPG skips the
        // loop below.
        PPG selected = (_data is PPG) ? (PPG)_data : PPG.None;
        while (selected == PPG.None)
        {
            yield return null;
            if (script != null)
            {
                selected = script.Selected;
            }
        }
        tk2dSprite[] rends = PlayerPartyLead.GetComponentsInChildren<tk2dSprite>();
        Tweener[] tweens = new Tweener[rends.Length];
        for (int i = 0; i < rends.Length; i++)
        {
            // Each fade takes 0.1 s one way and yo-yos forever, so the sprites blink for the 1.5 s
            // wait.
            tweens[i] = rends[i].DOFade(0f, 0.1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < rends.Length; i++)
        {
            tweens[i].Kill(complete: true);
            // Completing the kill and then running a zero-length fade leaves every sprite at alpha
            // 0 before the swap.
            rends[i].DOFade(0f, 0f).Kill(complete: true);
        }
        tweens = null;
        PlayerManager.SetActiveGirl(selected);
        // Waits first for the old agent to leave the scene and then for the new one to appear.
        // This way StartBattle's FindObjectOfType gets the new member rather than the outgoing
        // one.
        while (UnityEngine.Object.FindObjectOfType<BPlayerAgent>() != null)
        {
            yield return null;
        }
        while (UnityEngine.Object.FindObjectOfType<BPlayerAgent>() == null)
        {
            yield return null;
        }
        StartBattle();
        GC.Collect();
    }

    public static BAgent GetOpponent(BAgent _agent)
    {
        BAgent result;
        // Only the player lead maps to the enemy lead. Any other agent gets the player lead.
        if (_agent == PlayerPartyLead)
        {
            result = EnemyPartyLead;
        }
        else
        {
            result = PlayerPartyLead;
        }
        return result;
    }

    public static void AttackOpponent(AttackPacket _packet)
    {
        // Packets are dropped outside Battle, which is why onSuperEnd restores Battle before it
        // attacks.
        if (InBattle)
        {
            GetOpponent(_packet.Source).SetTakeDamagePacket(_packet);
        }
    }

    public static void PerformSuperAttack(SuperAttack _attack)
    {
        BPlayerInput.Instance.SwitchToSuperUI();
        CurrentGameState = GameState.SuperAttack;
        EnemyPartyLead.PrepareForSuper();
        PlayerPartyLead.PrepareForSuper();
        BEnemyAgent enemyLead = EnemyPartyLead;
        MonoBehaviour enemyAI = null;
        // BEnemyAI is generic over the agent's concrete class, so the component has to be fetched
        // with the matching type argument for each enemy type.
        if (enemyLead is BBruteAgent)
        {
            enemyAI = enemyLead.GetComponent<BEnemyAI<BBruteAgent>>();
        }
        else if (enemyLead is BBigBruteAgent)
        {
            enemyAI = enemyLead.GetComponent<BEnemyAI<BBigBruteAgent>>();
        }
        else if (enemyLead is BFlowerAgent)
        {
            enemyAI = enemyLead.GetComponent<BEnemyAI<BFlowerAgent>>();
        }
        else if (enemyLead is BBigFlowerAgent)
        {
            enemyAI = enemyLead.GetComponent<BEnemyAI<BBigFlowerAgent>>();
        }
        else if (enemyLead is BFlyerAgent)
        {
            enemyAI = enemyLead.GetComponent<BEnemyAI<BFlyerAgent>>();
        }
        else if (enemyLead is BBigFlyerAgent)
        {
            enemyAI = enemyLead.GetComponent<BEnemyAI<BBigFlyerAgent>>();
        }
        enemyAI.enabled = false;
        // Kept so that onSuperEnd can turn the AI back on.
        superPausedAI = enemyAI;
        BCoroutine.Instance.StartCoroutine(_attack == SuperAttack.NormalSuper ? performNormalSuper() : performBlissSuper());
    }

    private static IEnumerator onSuperEnd(UnityEngine.Object _instance, float _damage, float _waitForAnimEndTime = 0f)
    {
        yield return new WaitForSeconds(0.25f);
        // This has to come before the attack; in the SuperAttack state AttackOpponent would drop
        // the packet.
        CurrentGameState = GameState.Battle;
        AttackOpponent(new AttackPacket(PlayerPartyLead, -1f, _damage, false));
        // Zero for the normal super and 1.333 s for the bliss one, so its animation can finish
        // before the instance is destroyed.
        yield return new WaitForSeconds(_waitForAnimEndTime);
        UnityEngine.Object.Destroy(_instance);
        Resources.UnloadUnusedAssets();
        // Shows the player again after the normal super hid it; the bliss super never hides it.
        PlayerPartyLead.gameObject.SetActive(value: true);
        BPlayerInput.Instance.SwitchFromSuperUI();
        // An enemy that lives through the super fights on; a beaten one's AI does nothing.
        superPausedAI.enabled = true;
        // Progress is reported whenever BlissBlitz is equipped. The HasUsedBlissOnce flag is set
        // and saved only the first time.
        if (PlayerManager.IsSuperAttackEquipped(SuperAttack.BlissBlitz))
        {
            if (!BGameCenterManager.HasUsedBlissOnce)
            {
                BGameCenterManager.HasUsedBlissOnce = true;
                SaveLoadManager.Save();
            }
            BGameCenterManager.ReportProgress(GameCenterConstants.ACH_BLISS_USED, 1);
        }
    }

    private static IEnumerator performNormalSuper()
    {
        PlayerPartyLead.gameObject.SetActive(value: false);
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Characters/Players/TornadoSuperMove");
        GameObject instance = UnityEngine.Object.Instantiate(prefab);
        // Spawns the tornado 400 units below the player, who is hidden while it plays.
        instance.transform.position = PlayerPartyLead.transform.position + new Vector3(0f, -400f);
        // After 4 s the super deals 100 damage and its instance is destroyed right away.
        yield return new WaitForSeconds(4f);
        yield return BCoroutine.Instance.StartCoroutine(onSuperEnd(instance, 100f));
    }

    private static IEnumerator performBlissSuper()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Characters/Players/Blisstina");
        GameObject instance = UnityEngine.Object.Instantiate(prefab);
        // Waits for the animator's own coroutine to finish, then deals 999 damage.
        yield return BCoroutine.Instance.StartCoroutine(instance.GetComponent<BBlisstinaAnimator>().PerformAnimation());
        yield return BCoroutine.Instance.StartCoroutine(onSuperEnd(instance, 999f, 1.333f));
    }

    public static void OnCurrentEnemyLeadDied()
    {
        List<BEnemyAgent> enemies = BWorldMapDragger.Instance.CurrentRoom.Enemies;
        // Takes the beaten enemy out of the current room's list.
        if (enemies.Contains(EnemyPartyLead))
        {
            enemies.Remove(EnemyPartyLead);
        }
        if (HandleDefeatEnemy != null)
        {
            // Handlers still see the lead here, since EndBattle clears it only after its delay.
            HandleDefeatEnemy(EnemyPartyLead);
        }
        BDifficultyManager.Instance.IncrementDifficulty();
        EndBattle();
    }

    public static void OnCurrentPlayerLeadDied()
    {
        if (HandleDefeatPlayer != null)
        {
            HandleDefeatPlayer(PlayerPartyLead);
        }
        EndBattle();
    }

    public static void PlayReviveAd()
    {
        // The countdown is reset before the ad is shown.
        ResetRoundsSinceLastReviveOpportunity();
        if (!BDebugOverlay.SkipAds)
        {
            // Rendering and audio are suspended for the ad and restored in OnReviveAdWatched. With
            // SkipAds set, the callback runs at once.
            Utilities.DisableRenderingForAds();
            BAudioManager.Instance.ForceMuteForAds(_mute: true);
            AdMob.ShowAd(OnReviveAdWatched);
        }
        else
        {
            OnReviveAdWatched();
        }
    }

    public static void OnReviveAdWatched()
    {
        Utilities.EnableRenderingForAds();
        BAudioManager.Instance.ForceMuteForAds(_mute: false);
        // StartBattle finds the leads again, because EndBattle cleared them. Revive then runs
        // while the state is still PreBattle.
        StartBattle();
        PlayerPartyLead.Revive();
        BAudioManager.Instance.TogglePauseMusic(0);
        BAudioManager.Instance.AdjustMusicVolume(0.5f, 0.3f, 0);
        BPlayerNavParty.Instance.PlayBattleMusic();
    }

    private static void launchResults()
    {
        // The results overlay appears 1.5 s after GameOver is set.
        CurrentGameState = GameState.GameOver;
        BCoroutine.WaitAndPerform(delegate
        {
            BResultsOverlay.Instance.gameObject.SetActive(value: true);
        }, 1.5f);
    }

    public static float CalculateHealth(float _baseHealthStat, float _acquiredHealthStat)
    {
        // Base 3 and acquired 2 give 20 + 5 × 5 = 45.
        return 20f + (_baseHealthStat + _acquiredHealthStat) * 5f;
    }
}
