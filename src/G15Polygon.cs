/*
 * UI Image that fetches a PolygonCollider2D from its own object in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class G15Polygon : Image {
    PolygonCollider2D collider;
    void Awake() {
        collider = GetComponent<PolygonCollider2D>();
    }
}
