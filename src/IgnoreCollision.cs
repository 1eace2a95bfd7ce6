using UnityEngine;

public class IgnoreCollision : MonoBehaviour
{
   [SerializeField] Collider thisCollider;

    public Collider[] colliderToIgnore;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        foreach(var item in colliderToIgnore)
        {

            // Set once in Start; colliders added to the array later are not ignored.
            Physics.IgnoreCollision(thisCollider,item, true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
