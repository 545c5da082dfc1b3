/*
 * Declares a MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class ShopDetailPopupUIController : MonoBehaviour
{   
    void Start()
    {
    }

    void Update()
    {
    }
}
