using UnityEngine;

/// <summary>
/// The camera following its target along x, offsetX ahead of it.
/// </summary>
public class FollowTarget : MonoBehaviour
{
    public GameObject target;
    [SerializeField] float offsetX;

    public void TestUpdate()
    {
        if (target == null) return;

        Vector3 pos = transform.position;
        pos.x = target.transform.position.x + offsetX;
        transform.position = pos;
    }
}
