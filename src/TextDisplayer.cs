/*
 * Reveals a TextMeshPro text one character at a time each time its object is enabled, and hides it
 * again on disable.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class TextDisplayer : MonoBehaviour
{
    [SerializeField] float _durationPerChar = 0.05f;
    [SerializeField] float _maxDuration = 2f;
    [SerializeField] float _delay;
    
    TextMeshProUGUI _text;
	int _length;

	void Awake()
    {
        _text = GetComponent<TextMeshProUGUI>();
		var localisable = _text.gameObject.GetComponent<I2.Loc.Localize>();
		// Localizes first so the stored length matches the displayed text.
		if(localisable != null) localisable.OnLocalize(true);
		_length = _text.text.Length;
		_text.maxVisibleCharacters = 0;
	}

    void OnEnable()
    {
        // Duration is length times the per-char time, capped. Example with defaults: 30 characters
        // take 1.5 s, 60 are capped at 2 s. The tween ignores time scale.
        _text.DOMaxVisibleCharacters( _length, Mathf.Min( _length * _durationPerChar, _maxDuration ) ).SetUpdate( UpdateType.Normal, true ).SetDelay(_delay);
    }

    void OnDisable()
    {
        _text.DOKill();
		_text.maxVisibleCharacters = 0;
	}
}
