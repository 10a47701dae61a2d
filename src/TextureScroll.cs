/*
 * Scrolls a RawImage's texture by moving its uvRect origin by movement units per second, scaled by
 * deltaTime so speed does not depend on frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextureScroll : MonoBehaviour {

    public RawImage rawImage;
    public Vector2 movement;

    // Update is called once per frame
    void Update () {

        Rect rect = rawImage.uvRect;
        rect.x += movement.x * Time.deltaTime;
        rect.y += movement.y * Time.deltaTime;
        rawImage.uvRect = rect;
	}
}
