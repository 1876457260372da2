// Unity's part: a collider on a UI element of a camera-space canvas lies where the camera shows it.
// The stand-in's canvas is in pixels, so this keeps a world collider under its UI element's screen point.
using UnityEngine;

public class CanvasCollider : MonoBehaviour
{
    internal Transform Ui;

    private void LateUpdate()
    {
        Vector3 p = Camera.main.ScreenToWorldPoint(Program.ScreenPoint(Ui.gameObject));
        transform.position = new Vector3(p.x, p.y, 0f);
    }
}
