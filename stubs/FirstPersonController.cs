// Stand-in for Unity Standard Assets' FirstPersonController: holds the movement settings the game tunes.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public float m_JumpSpeed = 10f;
        public float m_RunSpeed = 10f;
    }
}
