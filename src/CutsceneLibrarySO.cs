/*
 * Asset listing the cutscene configs used after a won game and after a lost game.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
[CreateAssetMenu(fileName = "CutsceneLibrarySO", menuName = "Scriptable Objects/Cutscene Library SO")]
public class CutsceneLibrarySO : ScriptableObject
{
    public List<CutsceneConfig> WinConfigs;
    public List<CutsceneConfig> LostConfigs;
}
