using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the end-of-game cutscenes of the cutscene library: the first one of a type is drawn
/// at random, the next ones follow in the list order.
/// </summary>
public class CutsceneManager : MonoBehaviour
{
    private int _winCutsceneIndex = -1;
    private int _lostCutsceneIndex = -1;

    public GameObject GetCutscenePrefab(CutsceneTypeEnum cutsceneType)
    {
        if (cutsceneType == CutsceneTypeEnum.Win)
        {
            return GetNextCutscenePrefab(ScriptableObjectsManager.CutsceneLibrary.WinConfigs, ref _winCutsceneIndex);
        }
        return GetNextCutscenePrefab(ScriptableObjectsManager.CutsceneLibrary.LostConfigs, ref _lostCutsceneIndex);
    }

    private GameObject GetNextCutscenePrefab(List<CutsceneConfig> cutsceneConfigs, ref int cutsceneIndex)
    {
        if (cutsceneIndex == -1)
        {
            cutsceneIndex = Random.Range(0, cutsceneConfigs.Count);
        }
        GameObject prefab = cutsceneConfigs[cutsceneIndex].Prefab;
        cutsceneIndex++;
        if (cutsceneIndex >= cutsceneConfigs.Count)
        {
            cutsceneIndex = 0;
        }
        return prefab;
    }
}
