/*
 * Spins its object by Speed degrees per second on each axis while IsAuto is set. It also lets the
 * user turn the object around the y axis by dragging the mouse over its collider.
 */
using UnityEngine;

public class RotateAnim : MonoBehaviour
{
    public Vector3 Speed;
    public bool IsAuto = true;

    private Vector3 update_angle = new Vector3();
    private Vector3 Drag_angle = new Vector3();

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (IsAuto == false)
        {
            return;
        }

        update_angle.x = gameObject.transform.eulerAngles.x + (Time.deltaTime * Speed.x);
        update_angle.y = gameObject.transform.eulerAngles.y + (Time.deltaTime * Speed.y);
        update_angle.z = gameObject.transform.eulerAngles.z + (Time.deltaTime * Speed.z);

        gameObject.transform.eulerAngles = update_angle;
    }

    private void OnMouseDrag()
    {
        if (FairyGUI.Stage.isTouchOnUI)
            return;
        if (!this.enabled)
            return;

        // Speed.y doubles as degrees per Mouse X unit here; the minus sign makes a rightward drag
        // decrease the y angle.
        float mouse_X = -Input.GetAxis("Mouse X");

        Drag_angle.x = gameObject.transform.eulerAngles.x;
        Drag_angle.y = gameObject.transform.eulerAngles.y + (mouse_X * Speed.y);
        Drag_angle.z = gameObject.transform.eulerAngles.z;

        gameObject.transform.eulerAngles = Drag_angle;
    }
}
