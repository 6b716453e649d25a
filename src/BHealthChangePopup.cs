using UnityEngine;
using TMPro;
using DG.Tweening;

/// <summary>
/// Pooled floating number for a health change; it returns itself to PoolHandle when the fade ends.
/// </summary>
public class BHealthChangePopup : MonoBehaviour
{
    // Constants
    private const float travelTime = 1f; // In seconds.
    private const float hangTime = .75f;
    private const float fadeTime = 0.5f;

    // The element to modify with UI changes
    [SerializeField]
    private TextMeshProUGUI text;

    // The two colors we can be
    [SerializeField]
    private Color healthDown;
    [SerializeField]
    private Color healthUp;

    public ObjectPool PoolHandle;    // Reference to the pool we've spawned from

    /// <summary>
    /// _change is shown times 10 and cut toward zero: a change of -2.57 shows "-25", 0.05 shows
    /// "+0".
    /// </summary>
    public void Show(float _change, Vector3 _location, bool _critical)
    {
        // Set our location
        // Randomly offset it an x-value by -30 to 30
        transform.position = _location + Vector3.right * Random.Range(-30, 30);

        // Represent the change as an integer value (not float--we don't need precision to a tenth of a point)
        text.color = _change < 0 ? healthDown : healthUp;

        int change = (int)(10f * _change);

        // HACK
        if (change <= -9990)
        {
            change = -9999;
        }

        text.text = string.Format("{0}{1}", _change >= 0 ? "+" : string.Empty, change);

        // The font size is put back when the fade ends, so a pooled instance does not stay at
        // critical size.
        float originalFontSize = text.fontSize;
        if (_critical)
        {
            text.fontSize *= 1.5f;

            transform.DOShakeRotation(.8f, Vector3.forward * 50, 60, 90);
        }

        // A zero-length fade, completed at once, resets alpha to full after earlier use.
        text.DOFade(1, 0).Kill(true);

        // Animate
        transform.DOMoveY(_location.y + (_critical ? .20f : .12f) * Screen.height, travelTime)
                 .SetEase(Ease.OutCirc);

        // Fade starts after 0.5 s and lasts 0.5 s, ending as the 1 s rise ends.
        text.DOFade(0, fadeTime)
            .SetEase(Ease.Linear)
            .SetDelay(fadeTime)
            .OnComplete(() =>
            {
                // Deinit
                text.fontSize = originalFontSize;

                PoolHandle.Release(gameObject);
            });
    }
}
