using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using I2.Loc;
using DG.Tweening;

/// <summary>
/// Overlay where the player picks a heroine. Awake registers the singleton and then hides the
/// object, so it must exist in the scene inactive-capable before SpawnGirlSelect is called.
/// </summary>
public class BGirlSelectOverlay : BBaseOverlay
{
    // Singleton instance
    public static BGirlSelectOverlay Instance { get; private set; }

    /// <summary>
    /// When set, onSelectGirl skips SetActiveGirl and the save, and clears this flag itself so it
    /// covers one selection only.
    /// </summary>
    public bool CallerWillCallSetActiveGirl;
    /// <summary>
    /// When set, the selection punch does not close the overlay; the caller must call Close.
    /// </summary>
    public bool CallerWillCloseOverlay;

    [SerializeField]
    private Localize header;
    [SerializeField]
    private Button blossom;
    [SerializeField]
    private Button bubbles;
    [SerializeField]
    private Button buttercup;
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private Image blossomImage;
    [SerializeField]
    private Image bubblesImage;
    [SerializeField]
    private Image buttercupImage;
    [SerializeField]
    private AudioClip blossomSelectedVO;
    [SerializeField]
    private AudioClip bubblesSelectedVO;
    [SerializeField]
    private AudioClip buttercupSelectedVO;

    [SerializeField]
    private LocalizedString characterFirst;
    [SerializeField]
    private LocalizedString characterChoice;

    // The canvas on this overlay
    private Canvas canvas;

    // Is this the first time the player is choosing a girl (post-tutorial)
    private bool firstTime = false;
    private bool hideCloseButton = false;

    // For recalling reasons
    private Vector3 blossomScale, bubblesScale, buttercupScale;

    // The button the player selected
    public PPG Selected { get; private set; }

    // Store original positions
    private Dictionary<Object, Vector3> originalPositions = new Dictionary<Object, Vector3>();

    // The parallax for this class
    private BOverlayParallax parallax;

    /// <summary>
    /// Shows the overlay. Instance is null until Awake has run and after OnDestroy, so calling this
    /// then throws.
    /// </summary>
    public static void SpawnGirlSelect(bool _firstTime, bool _hideCloseButton)
    {
        BattleManager.StartCharacterSwap();

        // Both flags must be set before SetActive, because OnEnable reads them.
        Instance.firstTime = _firstTime;
        Instance.hideCloseButton = _hideCloseButton;

        // On the first pick the activation is deferred through BCoroutine; on later picks it is
        // immediate and plays the menu-in sound.
        if (_firstTime)
        {
            // HACK: Wait for a frame since we're initializing so the character spits into place properly
            BCoroutine.WaitAndPerformRealtime(delegate
            {
                Instance.gameObject.SetActive(true);
            }, -1);
        }
        else
        {
            Instance.gameObject.SetActive(true);

            Instance.PlayMenuInSound();
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        // Scales are cached before any tween runs so OnDisable can undo the looping pulse and
        // punch.
        blossomScale = blossom.transform.localScale;
        bubblesScale = bubbles.transform.localScale;
        buttercupScale = buttercup.transform.localScale;

        // Initialize original positions
        originalPositions.Add(header, header.GetComponent<RectTransform>().anchoredPosition);
        // Keys are the components themselves; the tween helpers look them up, so only these four
        // may be passed to them.
        originalPositions.Add(blossom, blossom.GetComponent<RectTransform>().anchoredPosition);
        originalPositions.Add(bubbles, bubbles.GetComponent<RectTransform>().anchoredPosition);
        originalPositions.Add(buttercup, buttercup.GetComponent<RectTransform>().anchoredPosition);

        canvas = GetComponent<Canvas>();
        parallax = GetComponentInChildren<BOverlayParallax>();


        // Starts in the hidden pose so the first animateIn has a consistent start.
        animateOutScaleInstant();

        gameObject.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();

        // Clicks on transparent pixels (alpha under 0.1) pass through, so overlapping portraits
        // only react to their visible parts; this needs readable sprite textures.
        blossom.image.alphaHitTestMinimumThreshold = .1f;
        bubbles.image.alphaHitTestMinimumThreshold = .1f;
        buttercup.image.alphaHitTestMinimumThreshold = .1f;
    }

    void OnDestroy()
    {
        Instance = null;
        // These are instance fields, so clearing them matters only for this object.
        CallerWillCallSetActiveGirl = false;
        CallerWillCloseOverlay = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Cleared on every show, so Selected stays None if the overlay closes without a pick.
        Selected = PPG.None;

        // Don't let the player select the currently selected girl
        if (!firstTime)
        {
            // Check if the girl is unlocked
            blossom.interactable = PlayerManager.IsGirlUnlocked(PPG.Blossom) && PlayerManager.BlossomHealth > 0;
            // Locked or zero-health girls are shown black and cannot be picked.
            blossomImage.color = blossom.interactable ? Color.white : Color.black;
            bubbles.interactable = PlayerManager.IsGirlUnlocked(PPG.Bubbles) && PlayerManager.BubblesHealth > 0;
            bubblesImage.color = bubbles.interactable ? Color.white : Color.black;
            buttercup.interactable = PlayerManager.IsGirlUnlocked(PPG.Buttercup) && PlayerManager.ButtercupHealth > 0;
            buttercupImage.color = buttercup.interactable ? Color.white : Color.black;

            // Disable the button for the girl we've currently selected
            switch (PlayerManager.GetActiveGirl())
            {
                // The active girl pulses between full and 95% scale forever; OnDisable restores
                // the cached scale and onSelectGirl kills it.
                case PPG.Blossom:
                    blossom.transform.DOScale(new Vector3(.95f, .95f, 1), .7f)
                             .SetLoops(-1, LoopType.Yoyo)
                             .SetEase(Ease.InOutQuad);
                    blossom.interactable = false;
                    break;
                case PPG.Bubbles:
                    bubbles.transform.DOScale(new Vector3(.95f, .95f, 1), .7f)
                             .SetLoops(-1, LoopType.Yoyo)
                             .SetEase(Ease.InOutQuad);
                    bubbles.interactable = false;
                    break;
                case PPG.Buttercup:
                    buttercup.transform.DOScale(new Vector3(.95f, .95f, 1), .7f)
                             .SetLoops(-1, LoopType.Yoyo)
                             .SetEase(Ease.InOutQuad);
                    buttercup.interactable = false;
                    break;
            }

            // Bring this word to the front--we're not on post-fight results here
            canvas.sortingOrder = 100;

            // Header term is picked per mode before the header slides in.
            header.Term = characterChoice.mTerm;
        }
        else
        {
            // Egg fight, we're over post-fight results--leading us to this point
            canvas.sortingOrder = 201;

            header.Term = characterFirst.mTerm;
        }

        // The close button only appears on repeat picks, and not when the caller asked to hide it.
        closeButton.SetActive(!firstTime && !hideCloseButton);

        // Animate this menu in
        animateIn();
    }

    private void OnDisable()
    {
        // Reset so the next show starts from enabled, full-size buttons before OnEnable applies
        // its rules; the active girl's endless pulse is stopped so a reopen does not stack another.
        blossom.transform.DOKill();
        bubbles.transform.DOKill();
        buttercup.transform.DOKill();
        blossom.interactable = true;
        bubbles.interactable = true;
        buttercup.interactable = true;

        blossom.transform.localScale = blossomScale;
        bubbles.transform.localScale = bubblesScale;
        buttercup.transform.localScale = buttercupScale;
    }

    public void OnSelectBlossom()
    {
        onSelectGirl(PPG.Blossom);

        // No voice line during Limbo.
        if (BattleManager.CurrentGameState != GameState.Limbo)
            BAudioManager.Instance.CreateAndPlayAudio(blossomSelectedVO, false);
    }

    public void OnSelectBubbles()
    {
        onSelectGirl(PPG.Bubbles);

        if (BattleManager.CurrentGameState != GameState.Limbo)
            BAudioManager.Instance.CreateAndPlayAudio(bubblesSelectedVO, false);
    }

    public void OnSelectButtercup()
    {
        onSelectGirl(PPG.Buttercup);

        if (BattleManager.CurrentGameState != GameState.Limbo)
            BAudioManager.Instance.CreateAndPlayAudio(buttercupSelectedVO, false);
    }

    /// <summary>
    /// Applies a pick: on a first pick unlocks the girl and heals all girls, then makes her active
    /// and saves unless the caller will do it. Picking the already active girl changes no state but
    /// still animates and closes.
    /// </summary>
    private void onSelectGirl(PPG _girl)
    {
        PPG currentGirl = PlayerManager.GetActiveGirl();

        // If the girl the player has selected isn't the currently selected girl,
        // then unlock this girl and heal the girls (since the current girl has taken damage)
        if (currentGirl == PPG.None || currentGirl != _girl)
        {
            if (firstTime)
            {
                PlayerManager.UnlockGirl(_girl);

                // If this is the first time the player is picking a girl, we may need to make them unlockable
                // We're going to heal all the girls
                PlayerManager.HealAllGirls();
            }

            if (!CallerWillCallSetActiveGirl)
            {
                PlayerManager.SetActiveGirl(_girl);
                SaveLoadManager.Save();
            }
            else
            {
                CallerWillCallSetActiveGirl = false;
            }
        }

        PlayButtonBigSound();

        // Store the player's selection
        Selected = _girl;

        // Kill punching moves and off and on--not sure why the logic has a hole in it that causes this
        blossom.transform.DOKill(true);
        bubbles.transform.DOKill(true);
        buttercup.transform.DOKill(true);

        // Disable our buttons
        blossom.interactable = false;
        bubbles.interactable = false;
        buttercup.interactable = false;

        // Have each button boop a bit in the direction of their movement (to the right) to show they've go selected
        Tweener t = null;
        switch (_girl)
        {
            case PPG.Blossom:
                t = blossom.transform.DOPunchScale(new Vector3(-.1f, -.1f, 1), 0.75f, 10, 1).SetRelative(false);
                break;
            case PPG.Bubbles:
                t = bubbles.transform.DOPunchScale(new Vector3(-.1f, -.1f, 1), 0.75f, 10, 1).SetRelative(false);
                break;
            case PPG.Buttercup:
                t = buttercup.transform.DOPunchScale(new Vector3(-.1f, -.1f, 1), 0.75f, 10, 1).SetRelative(false);
                break;
        }

        // If there's a tweener, when it's complete--we've played the punch animation
        if (t != null && !CallerWillCloseOverlay)
        {
            t.OnComplete(delegate
            {
                Close();
            });
        }
    }

    /// <summary>
    /// Closing with no pick leaves Selected as None. The state goes back to Navigation only on
    /// repeat picks.
    /// </summary>
    public void Close(bool _playMenuOut = false)
    {
        parallax.StopMotion(tweenTime);

        // Animate this menu out then disable it when that's done
        animateOut().OnComplete(delegate
        {
            // If we're not selecting the first girl, return to navigation
            if (!firstTime)
                BattleManager.CurrentGameState = GameState.Navigation;

            gameObject.SetActive(false);
        });

        if (_playMenuOut)
            PlayMenuOutSound();
    }

    private Tweener tweenToOffScreenRight(Component component)
    {
        float GIRL_SELECT_MAX_OFFSET = tk2dCamera.Instance.nativeResolutionWidth / 2f;

        RectTransform rectTransform = component.GetComponent<RectTransform>();

        // Completing a throwaway tween at once snaps the element to its resting X, so the exit
        // always starts from there.
        rectTransform.DOAnchorPosX(originalPositions[component].x, 1).Kill(true);

        // Moves past half the native width plus half the element's width, so it ends fully off the
        // right edge. SetUpdate(true) keeps it moving while time is paused.
        return rectTransform.DOAnchorPosX(GIRL_SELECT_MAX_OFFSET + rectTransform.rect.width / 2, tweenTime).SetUpdate(true);
    }

    private Tweener tweenFromOffScreenLeft(Component component)
    {
        float GIRL_SELECT_MAX_OFFSET = tk2dCamera.Instance.nativeResolutionWidth / 2f;

        RectTransform rectTransform = component.GetComponent<RectTransform>();

        // Snaps the element just off the left edge before sliding it back to its stored X.
        rectTransform.DOAnchorPosX(-(GIRL_SELECT_MAX_OFFSET + rectTransform.rect.width / 2), 1).Kill(true);

        return rectTransform.DOAnchorPosX(originalPositions[component].x, tweenTime).SetUpdate(true);
    }

    private Tweener animateIn()
    {
        // Prevent snap when tween re-starts while still visible
        bg.DOFade(0, 1).Kill(true);
        bg.DOFade(bgColor.a, tweenTime).SetEase(Ease.Linear).SetUpdate(true);
        // Container scale snaps to 1 only after the background fade has finished.
        container.DOScale(1, .02f).SetDelay(tweenTime).SetUpdate(true);

        parallax.StartMotion(tweenTime);

        tweenFromOffScreenLeft(header).SetDelay(tweenTime).SetEase(Ease.OutBack);

        closeButton.transform.DOScale(0, 1).Kill(true);
        closeButton.transform.DOScale(1,tweenTime)
                             .SetDelay(tweenTime)
                             .SetEase(Ease.OutBack)
                             .SetUpdate(true);

        Button[] selectButtons = { blossom, bubbles, buttercup };

        Tweener tweener = null;
        foreach (Button selectButton in selectButtons)
        {
            // Every button gets the same 0.45 s delay, so they enter together; the returned
            // tweener is the last one, Buttercup's.
            tweener = tweenFromOffScreenLeft(selectButton).SetDelay(3 * .15f).SetEase(Ease.OutBack);
        }

        return tweener;
    }

    private Tweener animateOut()
    {
        tweenToOffScreenRight(header).SetEase(Ease.InBack);

        closeButton.transform.DOScale(1, 1).Kill(true);
        closeButton.transform.DOScale(0, tweenTime)
                             .SetEase(Ease.InBack)
                             .SetUpdate(true);

        Button[] selectButtons = { blossom, bubbles, buttercup };

        foreach (Button selectButton in selectButtons)
        {
            // Buttons leave after 0.15 s; the background fade (0.45 s delay) decides when the
            // overlay is disabled.
            tweenToOffScreenRight(selectButton).SetDelay(.15f).SetEase(Ease.InBack);
        }
        parallax.StopMotion(3 * .15f);

        // Reset BG immediately
        bg.DOFade(bgColor.a, 1).Kill(true);
        container.DOScale(0, .02f).SetDelay(3 * .15f).SetUpdate(true);
        // The tween whose completion Close waits on.
        return bg.DOFade(0, tweenTime)
                 .SetDelay(3 * .15f)
                 .SetEase(Ease.Linear).SetUpdate(true);
    }

    protected override void onEscape()
    {
        // Escape does nothing until a girl is active, so the player cannot leave without one.
        if (PlayerManager.GetActiveGirl() != PPG.None)
        {
            Close();
        }
    }
}
