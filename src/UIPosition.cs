using UnityEngine;

public class UIPosition
{
    /// <summary>
    /// The anchored position inside rectTransform of a world point: its screen point taken from
    /// the screen centre, less the rect's own position on the canvas.
    /// </summary>
    public static Vector2 WorldToUI(RectTransform rectTransform, Vector3 worldPosition)
    {
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(worldPosition);
        return new Vector2(screenPoint.x - Screen.width / 2f - rectTransform.position.x, screenPoint.y - Screen.height / 2f - rectTransform.position.y);
    }
}
