/*
 * Turns a transform left or right by the sign of its local x scale; IsRight is true only for a
 * positive scale, so zero counts as left.
 */
using UnityEngine;

public class BTSprite : MonoBehaviour {
    public void SetLeft() {
        Vector3 localScale = transform.localScale;
        localScale.x = -1f;
        transform.localScale = localScale;
    }

    public void SetRight() {
        Vector3 localScale = transform.localScale;
        localScale.x = 1f;
        transform.localScale = localScale;
    }

    public bool IsRight() {
        if (transform.localScale.x > 0f) {
            return true;
        }
        return false;
    }
}
