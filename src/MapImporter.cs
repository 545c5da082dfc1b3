/*
 * Empty component that can be added at most once per GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class MapImporter : MonoBehaviour
{
}
