/*
 * Click-to-move test: releasing the left mouse button raycasts from the main camera and sends the
 * NavMeshAgent to the hit point.
 */
using UnityEngine;
using UnityEngine.AI;

public class TestMove : UnityEngine.MonoBehaviour
{
    NavMeshAgent agent;
    public Vector3 point;

    void Start()
    {
        agent = gameObject.GetOrAddComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Camera.main != null && Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // No distance or mask is given, so any collider along the ray on the default raycast
            // layers counts.
            if (Physics.Raycast(ray, out hit))
            {
                Debug.Log("toxyz: x: " + hit.point.x + "  y: " + hit.point.y + "  z: " + hit.point.z);
                point = hit.point;
                agent.SetDestination(hit.point);
            }
        }
    }
}
