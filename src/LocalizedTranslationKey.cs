/*
 * Holds a translation key set in the inspector, exposed read-only.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizedTranslationKey
{
    [SerializeField]
    private string _key;

    public string Key => _key;
}
