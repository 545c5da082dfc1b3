/*
 * Asset that gathers the menu, win and lost music, the named sound effects, the rain, thunder and
 * electrical decor sounds, and the audio mixer, so other code can reference them all from one
 * place.
 */
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;

[CreateAssetMenu(fileName = "AudioSO", menuName = "Scriptable Objects/Audio SO")]
public class AudioSO : ScriptableObject
{
    [Header("Musics")]
    public AudioClip MenuMusic;
    /// <summary>
    /// Win and lost music are DeAudio clip data, while MenuMusic is a plain AudioClip.
    /// </summary>
    public DG.DeAudio.DeAudioClipData WinMusic;
    public DG.DeAudio.DeAudioClipData LostMusic;
    
    [Header("Sounds")]
    public Sound Button;
    public Sound Negative;
    public Sound AddAwaitingAction;
    public Sound PerformAwaitingAction;
    public Sound DailySummary;
    public Sound StartBrowsingShop;
    public Sound CurrentShopBrowsingChanged;
    public Sound BuyShop;
    public Sound ShowShopDetail;
    public Sound StopEditingShop;
    public Sound NewBestScore;
    public Sound Play;
    public Sound SpecialInteractableAreaSound;
    
    [Header("Deco")]
    public Sound Rain;
    public Sound Thunder;
    public Sound ElectricalBzz;

    [Header("Mix")]
    public AudioMixer Mixer;
}
