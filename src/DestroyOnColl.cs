/*
 * Removes its own game object when it touches, by collision or trigger, any object whose tag
 * differs from its own, and can leave an instance of mToSpawnOnCollision in its place. Both
 * physics callbacks run the same steps.
 */
using UnityEngine;

public class DestroyOnColl : MonoBehaviour
{
    [SerializeField]
    public bool SpawnOnCollision;

    [SerializeField]
    public UnityEngine.GameObject mToSpawnOnCollision;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(this.gameObject.tag == collision.gameObject.tag)
        {
            return;
        }

        // Unity carries out Destroy at the end of the frame, so the transform can still be read
        // for the spawn below.
        Destroy(this.gameObject);

        if(!SpawnOnCollision)
        {
            return;
        }

        // GetComponentInParent checks this object first, so the new object takes this object's own
        // position and rotation.
        Instantiate(mToSpawnOnCollision, GetComponentInParent<Transform>().position, GetComponentInParent<Transform>().rotation);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(this.gameObject.tag == other.gameObject.tag)
        {
            return;
        }

        Destroy(this.gameObject);

        if (!SpawnOnCollision)
        {
            return;
        }

        Instantiate(mToSpawnOnCollision, GetComponentInParent<Transform>().position, GetComponentInParent<Transform>().rotation);
    }
}
