/*
 * Each press of "Fire1" fires two bullets, one from each spawn point. Both face along the
 * shooter's rotation, move along its up direction at 20 units per second, and are destroyed after
 * mLifeTime seconds.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    [SerializeField]
    public UnityEngine.GameObject mNormalBullet;

    [SerializeField]
    public Transform mSpawn1, mSpawn2;

    [SerializeField]
    public float mLifeTime = 2f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            // GetComponentInParent returns this object's own transform first, so shots copy the
            // shooter's rotation.
            GameObject mShot = Instantiate(mNormalBullet, mSpawn1.position, GetComponentInParent<Transform>().rotation);

            mShot.GetComponent<Rigidbody2D>().velocity = GetComponentInParent<Transform>().up * 20;

            // The delayed Destroy removes the bullet when its lifetime ends, if nothing removes it
            // sooner.
            Destroy(mShot, mLifeTime);

            mShot = Instantiate(mNormalBullet, mSpawn2.position, GetComponentInParent<Transform>().rotation);

            mShot.GetComponent<Rigidbody2D>().velocity = GetComponentInParent<Transform>().up * 20;

            Destroy(mShot, mLifeTime);
        }
    }
}
