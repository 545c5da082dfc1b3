/*
 * Gives a placed entry point's position as a 2D coordinate and the shop reached through its
 * placeholder. It also runs in edit mode.
 */
using DG.Tweening;
using UnityEngine;

[ExecuteInEditMode]
public class EntryPointController : MonoBehaviour {
    public Vector2 Coord {
        get => transform.position;
    }

    public ShopPlaceHolderController ShopPlaceHolder;
    private void Update() {
    }
    public void SetPosition(Vector3 pos) {
        if (transform.position != pos) {
            transform.position = pos;
        }
    }
    public ShopController Shop {
        get => ShopPlaceHolder.Shop;
    }
}
