// Stand-in for two classes of the Pyro Particles asset, named by the delegates in Rotation.cs; nothing
// calls a member of them, so they are empty.
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class FireProjectileScript : MonoBehaviour
    {
    }

    public class MeteorSwarmScript : MonoBehaviour
    {
    }
}
