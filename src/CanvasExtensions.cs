/*
 * Converts a world position into the canvas's local space, whose origin is the canvas center, by
 * way of the camera's viewport coordinates; a null camera falls back to Camera.main.
 */
using UnityEngine;

public static class CanvasExtensions {
    public static Vector2 WorldToCanvas(this Canvas canvas, Vector3 world_position, Camera camera = null) {

        if (camera == null) {
            camera = Camera.main;
        }

        Vector3 viewport_position = camera.WorldToViewportPoint(world_position);
        RectTransform canvas_rect = canvas.GetComponent<RectTransform>();

        // Each viewport value from 0 to 1 is scaled by the canvas size and then shifted by half of
        // it. For a width of 1080, a viewport x of 0 gives -540 and an x of 1 gives 540.
        return new Vector2((viewport_position.x * canvas_rect.sizeDelta.x) - (canvas_rect.sizeDelta.x * 0.5f),
                           (viewport_position.y * canvas_rect.sizeDelta.y) - (canvas_rect.sizeDelta.y * 0.5f));
    }
}
