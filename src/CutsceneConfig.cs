/*
 * Inspector-serializable holder for one cutscene prefab reference.
 */
using DG.Tweening;

using TMPro;

using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

[System.Serializable]
public class CutsceneConfig
{
    public GameObject Prefab;
}
