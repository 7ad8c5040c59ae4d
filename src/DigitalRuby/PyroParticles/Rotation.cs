/*
 * Declares the namespace's collision types: a handler interface, serializable float and integer
 * ranges, and two collision callback delegates. It also declares a component that spins its
 * object.
 */
using System;
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public interface ICollisionHandler
    {
        void HandleCollision(GameObject obj, Collision c);
    }

    [Serializable]
    public struct RangeOfFloats
    {
        public float Minimum;
        public float Maximum;
    }

    [Serializable]
    public struct RangeOfIntegers
    {
        public int Minimum;
        public int Maximum;
    }

    public delegate void FireProjectileCollisionDelegate(FireProjectileScript script, Vector3 pos);
    public delegate void MeteorSwarmCollisionDelegate(MeteorSwarmScript script, GameObject meteor);
}

public class Rotation : MonoBehaviour
{
    public int mRotSpeed = 2;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The turn is per frame, not per second: mRotSpeed 2 turns the object 2 degrees about z
        // each frame, so the spin rate follows the frame rate.
        GetComponent<Transform>().Rotate(Vector3.forward * mRotSpeed);
    }
}
