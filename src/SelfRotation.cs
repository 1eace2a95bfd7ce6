/*
 * Spins its object about its own up axis at Speed degrees per second.
 */
using UnityEngine;
public class SelfRotation : MonoBehaviour
{
    public float Speed;

    public void Update()
    {
        transform.Rotate(Vector3.up, Speed * Time.deltaTime);
    }
}
