/*
 * Drives the scripted first-play lesson and the later one-off lessons for character swap, stun,
 * charge attack, counterattack and perfect block. Static flags record what has been shown, and
 * SaveLoadManager.Save is called after each lesson. The class exposes flags such as
 * ForceDisableAttack, ForceDisableBlock and PauseStaminaFill, whose setters are private. It takes
 * input through the settable BlockInputIsDown and InputPressed, which the coroutines poll while
 * Time.timeScale is zero. Instance is set in Awake and cleared in OnDestroy, and the static
 * PauseFor entry points go through it. Prompt text, glows and hands animate on unscaled time, so
 * they move while the game is frozen.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;
using I2.Loc;
using System.Collections.Generic;

public class BTutorialManager : MonoBehaviour
{
	public static BTutorialManager Instance
	{ get; private set; }

	/// <summary>
	/// Real seconds that waitForPlayerToRead keeps the game frozen before pointToStamina starts
	/// listening for the dismissing input.
	/// </summary>
	const float preventSkipBufferTime = 1.0f;
	/// <summary>
	/// Seconds for text fades; it is also the swipe hand's pause before sliding and the delay
	/// before checking whether an attack is charging.
	/// </summary>
	const float fadeTextTime = 0.2f;

	// Static Story Shares
	public static bool InTutorial = true;

	// Dynamic Story Shares
	public static bool ShownCharacterSwap;
	public static bool ShownStun;
	public static int BattlesSinceStarted;
	public static bool ShownPerfectBlock;
	public static bool ShownChargeAttackTutorial;
	public static bool ShownCounterAttackTutorial;

	/// <summary>
	/// Static, so it outlives the manager; Awake resets it to true, and the opening lesson clears
	/// it until the first battle reaches PreBattle.
	/// </summary>
	public static bool AllowedToPause
	{ get; private set; }

	/// <summary>
	/// Example: 0 battles gives false; 1 battle with ShownPerfectBlock false gives true.
	/// </summary>
	public static bool DoPerfectBlockTutorial
	{
		get { return BattlesSinceStarted >= 1 && !ShownPerfectBlock; }
	}
	public static int RoomsTillFirstHeartShard = 2;

	[SerializeField]
	tk2dSprite swipeHand = null;
	[SerializeField]
	SpriteRenderer pressHand = null;
	[SerializeField]
	SpriteRenderer pointHand = null;
	[SerializeField]
	TextMeshProUGUI tutorialText = null;
	[SerializeField]
	UnityEngine.UI.Image tutorialTextBacking = null;
	[SerializeField]
	UnityEngine.UI.Image attackGlow = null;
	[SerializeField]
	UnityEngine.UI.Image blockGlow = null;

	[SerializeField]
	AudioClip blossomUghVO = null;
	[SerializeField]
	AudioClip bubblesUghVO = null;
	[SerializeField]
	AudioClip buttercupUghVO = null;

	/// <summary>
	/// Only each string's mTerm is used; setTutorialTextAndFadeIn hands it to the text's Localize
	/// component.
	/// </summary>
	[SerializeField]
	private LocalizedString attack = null;
	[SerializeField]
	private LocalizedString attackTakesStamina = null;
	[SerializeField]
	private LocalizedString block = null;
	[SerializeField]
	private LocalizedString blockTakesStamina = null;
	[SerializeField]
	private LocalizedString characterSelect = null;
	[SerializeField]
	private LocalizedString stun = null;
	[SerializeField]
	private LocalizedString chargeAttack = null;
	[SerializeField]
	private LocalizedString keepHolding = null;
	[SerializeField]
	private LocalizedString counterattack = null;
	[SerializeField]
	private LocalizedString perfectBlock = null;
	/// <summary>
	/// Terms spoken in order by the active girl in the opening dialogue.
	/// </summary>
	[SerializeField]
	LocalizedString[] dialogue = null;

	/// <summary>
	/// Room entries still needed, while touch callbacks are on, before the swipe hand stops; the
	/// opening lesson resets it to 1 after its battle.
	/// </summary>
	int roomsForHand = 2;
	/// <summary>
	/// Counted down by onPlayerCompletedAttack: the first attack step ends at 3 (two hits), and the
	/// free-attack phase ends at 0 (three more).
	/// </summary>
	int freeAttacks = 5;

	/// <summary>
	/// Latched true once freeAttacks hits 3, and it stays true as the count keeps falling.
	/// </summary>
	bool playerCompletedFirstAttack;

	/// <summary>
	/// Latest alpha tween per sprite, so a new fade kills the previous one and does not fight it.
	/// </summary>
	private Dictionary<SpriteRenderer,Tweener> fadeTweenMapping = new Dictionary<SpriteRenderer, Tweener>();
	Coroutine bringSwipeInRoutine;
	/// <summary>
	/// The looping swipe-hand sequence; stopSwipeGesture treats null as nothing running.
	/// </summary>
	Sequence gestureMotionTween;
	/// <summary>
	/// Set only when Start subscribes to the swipe and room events, so OnDestroy removes only what
	/// was added.
	/// </summary>
	bool unregister;

	/// <summary>
	/// Stays false until the opening dialogue ends, so earlier room entries do not count down
	/// roomsForHand.
	/// </summary>
	bool useTouchCallbacks;

	/// <summary>
	/// Needs a live manager: Instance is null before Awake and after OnDestroy.
	/// </summary>
	public static void PauseForCounterAttack()
	{
		Instance.StartCoroutine( Instance.doCounterAttackTutorial() );
	}

	public static void PauseForCharacterSwap()
	{
		Instance.StartCoroutine( Instance.doCharacterSwapTutorial() );
	}

	/// <summary>
	/// The block lessons clear it and wait for it to turn true; the perfect-block step lets time
	/// run only while it is true.
	/// </summary>
	public bool BlockInputIsDown
	{ get; set; }

	public bool ForceDisableBlock
	{ get; private set; }

	public bool ForceDisableAttack
	{ get; private set; }

	public bool ForceKeepBlockButtonHeldDown
	{ get; private set; }

	public bool PauseStaminaFill
	{ get; private set; }

	/// <summary>
	/// A lesson clears it just before waiting, so only a press made after that dismisses the frozen
	/// prompt.
	/// </summary>
	public bool InputPressed
	{ get; set; }

	public bool AllowPerfectBlockInTutorial
	{ get; private set; }

	/// <summary>
	/// True across the guided block loop and the stamina note that follows it.
	/// </summary>
	public bool InBlockTutorial
	{ get; private set; }

	private void Awake()
	{
		Instance = this;
		AllowedToPause = true;
	}

	private void Start()
	{
		// The swipe hand fades with its own tween; the two sprites go through tweenSpriteAlpha so
		// their fades replace earlier ones.
		System.Action hideGestures = () =>
		{
			swipeHand.DOFade( 0, 0.25f );
			fadeGestureOut( pressHand );
			fadeGestureOut( pointHand );
		};

		if( InTutorial )
		{
			// No pausing during the opening until the first battle reaches PreBattle.
			AllowedToPause = false;
			unregister = true;
			BSwipeManager.HandleSwipeStarted += onSwipeStart;
			BSwipeManager.HandleSwipeEnded += onSwipeEnd;
			BWorldMapDragger.HandleEnteredNewRoom += onEnteredNewRoom;
			hideGestures();
			StartCoroutine( goThroughTutorial() );
		}
		else
		{
			AllowedToPause = true;
			// Disable Stuff
			GameObject.Destroy( swipeHand.gameObject );
			GameObject.Destroy( pressHand.gameObject );
			GameObject.Destroy( attackGlow.gameObject );
			// The character swap lesson runs only on the first volcano visit after the main
			// tutorial; the hand and text objects are destroyed only once every lesson that uses them
			// (swap, stun, charge attack and counterattack) has been shown.
			if( !ShownCharacterSwap && EnvironmentManager.CurrentEnvironment == EnvironmentManager.EnvironmentType.Volcano )
				StartCoroutine( doCharacterSwapTutorial() );
			else if( ShownCharacterSwap && ShownStun && ShownChargeAttackTutorial && ShownCounterAttackTutorial )
			{
				GameObject.Destroy( pointHand.gameObject );
				GameObject.Destroy( tutorialText.gameObject );
				GameObject.Destroy( tutorialTextBacking.gameObject );
			}
			else
				hideGestures();
		}
	}

	private void OnDestroy()
	{
		if( unregister )
		{
			BSwipeManager.HandleSwipeStarted -= onSwipeStart;
			BSwipeManager.HandleSwipeEnded -= onSwipeEnd;
			BWorldMapDragger.HandleEnteredNewRoom -= onEnteredNewRoom;
		}
		// Cleared so that nothing reaches this destroyed manager through Instance.
		Instance = null;
	}

	void Update()
	{
		// The lessons started here need an active battle with a player lead.
		if( !BattleManager.InBattle || BattleManager.PlayerPartyLead == null )
			return;

		// Each flag is set before its coroutine starts, so the next frame's check does not start
		// it again.
		if( !ShownStun && BattleManager.PlayerPartyLead.IsStunned )
		{
			ShownStun = true;
			StartCoroutine( doStunTutorial() );
		}

		// Charge attack is taught the first time the active girl's stats report an unlocked aura
		// during battle.
		if( !ShownChargeAttackTutorial && PlayerManager.Instance.GetAcquiredStatForGirl(
			    PlayerManager.GetActiveGirl()
		     ).AuraUnlocked )
		{
			ShownChargeAttackTutorial = true;
			StartCoroutine( doChargeAttackTutorial() );
		}
	}

	private void onSwipeStart( Vector2 _start )
	{
		if( !useTouchCallbacks )
			return;
	}

	private void onSwipeEnd( Vector2 _end )
	{
		if( !useTouchCallbacks )
			return;
	}

	/// <summary>
	/// Each room entry counts one room down and restarts the swipe hand at the new room. It leaves
	/// the hand off once ShouldShowSwipeHand turns false.
	/// </summary>
	private void onEnteredNewRoom( RoomNode _current, bool _firstTime )
	{
		if( !useTouchCallbacks )
			return;
		// Counted by roomsForHand alone, as the room after the tutorial's battle comes once
		// InTutorial is cleared and goThroughTutorial waits for it.
		if( roomsForHand > 0 )
			decrementRooms();
		// Refresh! (reset Swipe Hand)
		if( bringSwipeInRoutine != null )
			StopCoroutine( bringSwipeInRoutine );
		// The old loop must be killed first, because startSwipeGesture overwrites
		// gestureMotionTween without killing it.
		stopSwipeGesture();
		if( ShouldShowSwipeHand )
			startSwipeGesture();
	}

	/// <summary>
	/// Freezes scaled time and both buttons for preventSkipBufferTime real seconds. It restores
	/// time scale to 1 but leaves both buttons disabled for the caller.
	/// </summary>
	private IEnumerator waitForPlayerToRead()
	{
		Time.timeScale = 0.0f;
		ForceDisableAttack = ForceDisableBlock = true;
		yield return new WaitForSecondsRealtime( preventSkipBufferTime );
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// The delay runs in scaled time before any freeze, and the optional action runs after it (the
	/// stun lesson zeroes shown stamina there). On exit, both buttons and stamina refill are
	/// re-enabled whatever they were on entry.
	/// </summary>
	private IEnumerator pointToStamina( string _text, float _feelzDelay = 0.02f, System.Action _postDelayAction = null )
	{
		ForceDisableBlock = ForceDisableAttack = PauseStaminaFill = true;
		yield return new WaitForSeconds( _feelzDelay );
		if( _postDelayAction != null )
			_postDelayAction();
		setTutorialTextAndFadeIn( _text );
		fadeGestureInAtLocation( pointHand, BPlayerInput.Instance.StaminaBarPosition() );
		startPointOnImage( pointHand );
		yield return StartCoroutine( waitForPlayerToRead() );
		// waitForPlayerToRead set time back to 1, so freeze again while waiting for the tap.
		Time.timeScale = 0.0f;
		// Cleared only now, so presses during the read buffer do not count.
		InputPressed = false;
		while( !InputPressed )
			yield return null;
		stopPointOnImage( pointHand );
		fadeGestureOut( pointHand );
		fadeOutTutorialText();
		Time.timeScale = 1.0f;
		PauseStaminaFill = ForceDisableBlock = ForceDisableAttack = false;
	}

	/// <summary>
	/// Stages run strictly in order, each waiting by polling state once per frame: dialogue, swipe
	/// to the first battle, guided attacks, guided block, stamina notes, perfect block, then one
	/// more room with the swipe hand.
	/// </summary>
	IEnumerator goThroughTutorial()
	{
		// Swiping stays off until the dialogue is over.
		BSwipeManager.Instance.enabled = false;
		BPlayerInput.Instance.SwitchToBattleUI( false );
		BPlayerInput.Instance.SwitchToSuperUI();
		ForceDisableBlock = ForceDisableAttack = true;

		// Wait for camera move to finish
		while( BWorldMapDragger.Instance.CurrentRoom == null || PlayerManager.GetActiveGirl() == PPG.None )
			yield return null;
		yield return new WaitForSeconds( 2.0f );

		// Intro story scene
		DialogueBuilder builder = new DialogueBuilder();
		foreach( LocalizedString locString in dialogue )
		{
			builder.AddAsCurrentGirl( locString.mTerm );
		}
		// A girl other than these three gets no opening voice clip.
		if( PlayerManager.GetActiveGirl() == PPG.Blossom )
		{
			builder.dialogueStartVO = blossomUghVO;
		}
		else if( PlayerManager.GetActiveGirl() == PPG.Bubbles )
		{
			builder.dialogueStartVO = bubblesUghVO;
		}
		else if( PlayerManager.GetActiveGirl() == PPG.Buttercup )
		{
			builder.dialogueStartVO = buttercupUghVO;
		}
		builder.Go();
		// Wait first for the overlay to appear and then for it to close; checking only for closed
		// would pass before it opens.
		while( !BDialogOverlay.Instance.gameObject.activeInHierarchy )
			yield return null;
		while( BDialogOverlay.Instance.gameObject.activeInHierarchy )
			yield return null;

		// Bring on the swipe hand
		yield return new WaitForSeconds( 1.0f );
		startSwipeGesture();
		BSwipeManager.Instance.enabled = true;
		// From here, room entries count toward roomsForHand.
		useTouchCallbacks = true;

		// Ends after two room entries, or earlier if InTutorial is cleared.
		while( ShouldShowSwipeHand )
			yield return null;

		// Wait for battle
		while( BattleManager.CurrentGameState != GameState.PreBattle )
			yield return null;
		AllowedToPause = true;

		// Disable Swipe Hand
		BPlayerInput.Instance.SwitchFromSuperUI();

		// The enemy's AI stays paused until the perfect-block lesson is done, so its only attacks
		// are the ones triggered below.
		BTutorialAI enemyAI = BattleManager.EnemyPartyLead.GetComponent<BTutorialAI>();
		enemyAI.PauseAI = true;

		while( !BattleManager.InBattle ) // equiv to loading done;
			yield return null;
		// The battle starts with the buttons off; from here the Force flags hold them.
		BPlayerInput.Instance.EnableBlockButton();
		BPlayerInput.Instance.EnableAttackButton();

		yield return new WaitForSeconds( 0.5f );

		// Point to attack button, and point to stamina bar
		ForceDisableAttack = false;
		playerCompletedFirstAttack = false;
		// Only attack is opened, with block still forced off. The handler stays attached through
		// the free-attack phase.
		BattleManager.PlayerPartyLead.HandleSuccessfulAttack += onPlayerCompletedAttack;
		setTutorialTextAndFadeIn( attack.mTerm );
		startBlinkOnImage( attackGlow );
		// Two successful attacks take freeAttacks from 5 to 3.
		while( !playerCompletedFirstAttack )
			yield return null;
		stopBlinkOnImage( attackGlow );

		// pointToStamina re-enables both buttons when it returns, so block is forced off again
		// right after.
		yield return StartCoroutine( pointToStamina( attackTakesStamina.mTerm ) );
		ForceDisableBlock = true;
		fadeOutTutorialText();

		// Three more successful attacks take freeAttacks from 3 to 0.
		while( shouldGivePlayerFreeAttacks )
			yield return null;
		ForceDisableAttack = true;
		BattleManager.PlayerPartyLead.HandleSuccessfulAttack -= onPlayerCompletedAttack;

		// Each pass: the enemy attacks, and 0.5 s later the game freezes until block is pressed.
		// About 0.5 s of scaled time then plays out. If health is below max, after 1.7 real
		// seconds the shortfall goes to UpdateHealthAndUpdateUI and the pass repeats.
		float dmg;
		do
		{
			InBlockTutorial = true;
			yield return new WaitForSeconds( 1.5f );
			BattleManager.EnemyPartyLead.OnAttackPressed();
			yield return new WaitForSeconds( 0.5f );
			// You should block appear, and wait for input
			ForceDisableBlock = false;
			startBlinkOnImage( blockGlow );
			setTutorialTextAndFadeIn( block.mTerm );
			Time.timeScale = 0.0f;
			BlockInputIsDown = false;
			while( !BlockInputIsDown )
				yield return null;
			Time.timeScale = 1.0f;
			// Runs from 0.5 to just past 1.0: about 0.5 s of scaled time, roughly 30 frames at
			// 1/60 s.
			float time = 0.5f;
			while( time <= 1.0f )
			{
				yield return null;
				time += Time.deltaTime;
			}
			stopBlinkOnImage( blockGlow );
			fadeOutTutorialText();
			// Measured as max minus current health, so it includes any damage taken before this
			// pass.
			dmg = BattleManager.PlayerPartyLead.MaxHealth - BattleManager.PlayerPartyLead.Health;
			if( dmg > 0.0f )
			{
				yield return new WaitForSecondsRealtime( 1.7f );
				BattleManager.PlayerPartyLead.UpdateHealthAndUpdateUI( dmg );
			}
		}
		while( dmg > 0.0f );

		// now explain again:
		ForceKeepBlockButtonHeldDown = true;
		// Frozen for 3.5 real seconds with no tap required, while ForceKeepBlockButtonHeldDown
		// stays raised.
		Time.timeScale = 0.0f;
		setTutorialTextAndFadeIn( blockTakesStamina.mTerm );
		fadeGestureInAtLocation( pointHand, BPlayerInput.Instance.StaminaBarPosition() );
		startPointOnImage( pointHand );
		yield return new WaitForSecondsRealtime( 3.5f );
		stopPointOnImage( pointHand );
		fadeGestureOut( pointHand );
		fadeOutTutorialText();
		Time.timeScale = 1.0f;

		// reset block controls
		PauseStaminaFill = false;
		ForceKeepBlockButtonHeldDown = false;
		InBlockTutorial = false;
		// Block stays off until the perfect-block lesson opens it.
		ForceDisableBlock = true;

		// Do Perfect block
		yield return StartCoroutine( doPerfectBlockTutorial() );

		Time.timeScale = 1.0f;
		enemyAI.PauseAI = false;
		yield return new WaitForSeconds( 0.5f );
		// Done; tutorial enemies be throw-aways.
		ForceDisableBlock = ForceDisableAttack = false;
		// From here ShouldShowSwipeHand is always false, so the next room entry stops the swipe
		// hand without restarting it.
		InTutorial = false;
		SaveLoadManager.Save();

		// Swiping is off for the rest of the battle and comes back 0.1 s after navigation resumes.
		BSwipeManager.Instance.enabled = false;
		// Wait for battle to end
		while( BattleManager.CurrentGameState != GameState.Navigation )
			yield return null;
		yield return new WaitForSeconds( 0.1f );
		BSwipeManager.Instance.enabled = true;
		stopSwipeGesture();
		// point swipe hand
		startSwipeGesture();
		// One more room entry ends this coroutine.
		roomsForHand = 1;

		while( roomsForHand > 0 )
			yield return null;
	}

	/// <summary>
	/// After 1.5 scaled seconds, freezes the game with the hand on the swap button.
	/// FindObjectOfType checks each frame until a BGirlSelectOverlay exists, then time and attack
	/// come back.
	/// </summary>
	private IEnumerator pointToCharacterSelect()
	{
		ForceDisableAttack = true;
		yield return new WaitForSeconds( 1.5f );
		Time.timeScale = 0.0f;
		setTutorialTextAndFadeIn( characterSelect.mTerm );
		fadeGestureInAtLocation( pointHand, BPlayerInput.Instance.CharacterSwapPosition() );
		// Bounces vertically here and horizontally for the stamina bar.
		startPointOnImage( pointHand, true );
		while( FindObjectOfType<BGirlSelectOverlay>() == null )
			yield return null;
		stopPointOnImage( pointHand );
		fadeGestureOut( pointHand );
		fadeOutTutorialText();
		Time.timeScale = 1.0f;
		ForceDisableAttack = false;
	}

	IEnumerator doCharacterSwapTutorial()
	{
		pointHand.transform.rotation = Quaternion.identity;
		// Entered in play, the volcano brings a girl to meet; the swap is shown once she has joined.
		while( BDialogOverlay.Instance.gameObject.activeSelf )
			yield return null;
		// ShownCharacterSwap is set only after the player opens the select overlay, so an
		// unfinished lesson runs again on a later eligible Start.
		yield return StartCoroutine( pointToCharacterSelect() );
		ShownCharacterSwap = true;
		SaveLoadManager.Save();
	}

	IEnumerator doStunTutorial()
	{
		yield return new WaitForSeconds( 0.15f );
		// Update marked ShownStun before starting this, so it runs once per saved flag.
		yield return StartCoroutine( pointToStamina( stun.mTerm, 0.0f, () => BattleManager.PlayerPartyLead.FakeZeroOutStamina() ) );
		SaveLoadManager.Save();
	}

	/// <summary>
	/// Pauses the friendly monster (if any) and the enemy AI. It loops until an attack is still
	/// charging fadeTextTime after it begins. A short attack disables attack, passes float.MaxValue
	/// to the enemy's UpdateHealthAndUpdateUI, and prompts again.
	/// </summary>
	IEnumerator doChargeAttackTutorial()
	{
		BEnemyAgent enemy = BattleManager.EnemyPartyLead;
		BPlayerAgent player = BattleManager.PlayerPartyLead;
		BBaseFriendlyMonster fmScript = null;
		if( BPlayerAgent.FmInstance != null )
			fmScript = BPlayerAgent.FmInstance.GetComponent<BBaseFriendlyMonster>();
		if( fmScript != null )
			fmScript.SetPaused( true );
		ForceDisableBlock = true;
		enemy.SetAIPause( true );

		bool charging;
		do
		{
			ForceDisableAttack = false;
			setTutorialTextAndFadeIn( chargeAttack.mTerm );
			while( !player.IsAttacking )
				yield return null;
			yield return new WaitForSeconds( fadeTextTime );
			// Sampled once, 0.2 s into the attack; a tap that ends sooner counts as not charging.
			charging = player.IsCurrentlyCharging;
			if( !charging )
			{
				ForceDisableAttack = true;
				fadeOutTutorialText();
				yield return new WaitForSeconds( 1.0f );
				enemy.UpdateHealthAndUpdateUI( float.MaxValue );
				yield return new WaitForSeconds( 1.0f );
			}
		}
		while( !charging );

		yield return new WaitForSeconds( 0.1f );
		// Frozen for 2 real seconds while the keep-holding text shows.
		Time.timeScale = 0.0f;
		setTutorialTextAndFadeIn( keepHolding.mTerm );

		yield return new WaitForSecondsRealtime( 2.0f );

		Time.timeScale = 1.0f;
		// Wait for attack to finish
		while( player.IsAttacking )
			yield return null;
		// Now you can block!
		ForceDisableBlock = false;
		fadeOutTutorialText();
		enemy.SetAIPause( false );
		if( fmScript != null )
		{
			fmScript.SetPaused( false );
		}
		SaveLoadManager.Save();
	}

	/// <summary>
	/// Marks itself shown, then waits one frame. It freezes with the text, ignores input for 1 real
	/// second, and waits for InputPressed. Unlike pointToStamina, it changes no Force flags.
	/// </summary>
	IEnumerator doCounterAttackTutorial()
	{
		BBaseFriendlyMonster fmScript = null;
		if( BPlayerAgent.FmInstance != null )
			fmScript = BPlayerAgent.FmInstance.GetComponent<BBaseFriendlyMonster>();
		if( fmScript != null )
			fmScript.SetPaused( true );

		ShownCounterAttackTutorial = true;
		yield return null;
		setTutorialTextAndFadeIn( counterattack.mTerm );
		Time.timeScale = 0.0f;
		yield return new WaitForSecondsRealtime( 1.0f );
		InputPressed = false;
		while( !InputPressed )
			yield return null;
		fadeOutTutorialText();
		Time.timeScale = 1.0f;
		SaveLoadManager.Save();

		if( fmScript != null )
			fmScript.SetPaused( false );
	}

	/// <summary>
	/// Releases block, has the enemy attack, and 0.92 s later opens block for the window. Time then
	/// runs only while block is held, so the last ~0.08 s of scaled time passes only under a held
	/// block (about 5 frames at 60 fps).
	/// </summary>
	IEnumerator doPerfectBlockTutorial()
	{
		BPlayerInput.Instance.OnBlockReleased();
		ForceDisableAttack = ForceDisableBlock = true;
		yield return new WaitForSeconds( 1.5f );
		BattleManager.EnemyPartyLead.OnAttackPressed();
		yield return new WaitForSeconds( 0.92f );
		ForceDisableBlock = false;
		AllowPerfectBlockInTutorial = true;
		setTutorialTextAndFadeIn( perfectBlock.mTerm );
		startBlinkOnImage( blockGlow );
		ForceKeepBlockButtonHeldDown = true;

		// Counts on from the 0.92 s already spent since the enemy attacked.
		float time = 0.92f;
		while( time <= 1.0f )
		{
			Time.timeScale = BlockInputIsDown ? 1.0f : 0.0f;
			yield return null;
			time += Time.deltaTime;
		}

		ForceKeepBlockButtonHeldDown = false;
		stopBlinkOnImage( blockGlow );
		fadeOutTutorialText();
	}

	/// <summary>
	/// Places the hand 20% of screen width right of the room handle and half its height below. It
	/// then loops: fade in, press to 0.9 scale, slide left a quarter screen width, release, fade
	/// out. Needs a current room.
	/// </summary>
	private void startSwipeGesture()
	{
		Vector3 pos = BWorldMapDragger.Instance.CurrentRoom.Handle.position +
		              new Vector3(0.2f * Screen.width, -swipeHand.GetBounds().size.y / 2.0f);
		pos.z = 0;
		swipeHand.transform.position = pos;
		gestureMotionTween = DOTween.Sequence();
		gestureMotionTween.Append( swipeHand.transform.DOScale( Vector3.one, 0.0f ) );
		gestureMotionTween.Append( swipeHand.DOFade(1, 0.25f) );
		gestureMotionTween.Append(
			swipeHand.transform.DOScale( Vector3.one * 0.9f, 0.3f ).SetDelay(0.25f)
		);
		gestureMotionTween.Append(
			swipeHand.transform.DOMoveX(pos.x - Screen.width * 0.25f, 0.75f).SetDelay( fadeTextTime ).SetEase(Ease.Linear)
		);
		gestureMotionTween.Append( swipeHand.transform.DOScale( Vector3.one, 0.3f ) );
		gestureMotionTween.Append(
			swipeHand.DOFade(0, 0.5f)
		);
		// -1 loops forever; within this class only stopSwipeGesture kills it.
		gestureMotionTween.SetLoops( -1, LoopType.Restart );
	}

	private void stopSwipeGesture()
	{
		swipeHand.DOFade( 0, 0.25f );
		if( gestureMotionTween != null )
		{
			gestureMotionTween.Kill();
			gestureMotionTween = null;
		}
	}

	/// <summary>
	/// Completing a fresh zero-target fade snaps alpha to 0. The loop then pulses alpha between 0
	/// and 0.5, 0.5 s each way on unscaled time, so it blinks while frozen.
	/// </summary>
	void startBlinkOnImage( UnityEngine.UI.Graphic _image )
	{
		_image.DOFade( 0, 1.0f ).Kill( true ); // Don't know why killing the render-color tween would give an error...
		_image.DOFade( 0.5f, 0.5f )
			.SetEase( Ease.Linear )
			.SetUpdate( true )
			.SetLoops( -1, LoopType.Yoyo );
	}

	/// <summary>
	/// Kills the image's tweens, then snaps alpha to 0 the same way.
	/// </summary>
	void stopBlinkOnImage( UnityEngine.UI.Graphic _image )
	{
		_image.DOKill( true );
		_image.DOFade( 0.0f, 1.0f ).Kill( true ); // Don't know why killing the render-color tween would give an error...
	}

	/// <summary>
	/// Moves the sprite by its half-size on one axis, relative to where it is, yoyo forever on
	/// unscaled time. Example: a hand 2 units wide moves 1 unit right and back.
	/// </summary>
	void startPointOnImage( SpriteRenderer _image, bool _doY = false )
	{
		Bounds bounds = _image.bounds;
		Tweener tweener = null;
		if( _doY )
			tweener = _image.transform.DOMoveY( bounds.extents.y, 0.5f );
		else
			tweener = _image.transform.DOMoveX( bounds.extents.x, 0.5f );
		tweener
			.SetRelative( true )
			.SetEase( Ease.Linear )
			.SetUpdate( true )
			.SetLoops( -1, LoopType.Yoyo );
	}

	void stopPointOnImage( SpriteRenderer _image )
	{
		_image.DOKill( true );
	}

	/// <summary>
	/// Alpha is zeroed first so every prompt fades in from transparent; the backing fades only to
	/// 0.376 alpha.
	/// </summary>
	private void setTutorialTextAndFadeIn( string text )
	{
		tutorialText.gameObject.GetComponent<Localize>().Term = text;
		tutorialText.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
		tutorialText.DOFade( 1.0f, fadeTextTime ).SetEase( Ease.Linear ).SetUpdate( true );
		tutorialTextBacking.DOFade( 0.376f, fadeTextTime ).SetEase( Ease.Linear ).SetUpdate( true );
	}

	private void fadeOutTutorialText()
	{
		tutorialText.DOFade( 0.0f, fadeTextTime ).SetEase( Ease.Linear ).SetUpdate( true );
		tutorialTextBacking.DOFade( 0.0f, fadeTextTime ).SetEase( Ease.Linear ).SetUpdate( true );
	}

	/// <summary>
	/// Example: 5 → 4 leaves the flag false, 4 → 3 sets it, and 2 → 1 keeps it.
	/// </summary>
	private void onPlayerCompletedAttack()
	{
		decrementFreeAttacks();
		playerCompletedFirstAttack = playerCompletedFirstAttack || (freeAttacks == 3);
	}

	private void fadeGestureInAtLocation( SpriteRenderer _gesture, Vector3 _position )
	{
		tweenSpriteAlpha( _gesture, 1.0f );
		_gesture.transform.position = _position;
	}

	private void fadeGestureOut( SpriteRenderer _gesture )
	{
		tweenSpriteAlpha( _gesture, 0.0f );
	}

	/// <summary>
	/// Duration is a quarter second per full alpha step: 1 → 0 takes 0.25 s, and 0.6 → 1 takes 0.1
	/// s. Any earlier tween for the sprite is killed without completing, so the fade starts from
	/// the current alpha.
	/// </summary>
	private void tweenSpriteAlpha( SpriteRenderer _gesture, float target )
	{
		bool containsKey = false;
		if( fadeTweenMapping.ContainsKey( _gesture ) )
		{
			fadeTweenMapping[ _gesture ].Kill( false );
			containsKey = true;
		}
		float duration = Mathf.Abs( target - _gesture.color.a ) / 4.0f;
		Tweener tween = _gesture.DOFade( target, duration ).SetEase( Ease.Linear ).SetUpdate( true );
		if( containsKey )
			fadeTweenMapping[ _gesture ] = tween;
		else
			fadeTweenMapping.Add( _gesture, tween );
	}

	public int RoomsForHand { get { return roomsForHand; } }

	public bool ShouldShowSwipeHand { get { return InTutorial && roomsForHand > 0; } }

	private void decrementRooms()
	{
		--roomsForHand;
	}

	private bool shouldGivePlayerFreeAttacks { get { return freeAttacks > 0; } }

	private void decrementFreeAttacks()
	{
		--freeAttacks;
	}
}
