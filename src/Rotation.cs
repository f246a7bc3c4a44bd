/*
 * Spins its object about its own up axis by speed degrees per second.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    private Transform trans;
    public float speed = 15f;

    private void Start()
    {
        trans = gameObject.transform;
    }

    private void Update()
    {
        trans.Rotate(Vector3.up * speed * Time.deltaTime);
    }
}
