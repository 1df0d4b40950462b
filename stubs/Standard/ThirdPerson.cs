// Stand-in for the standard assets' third-person character (outside code, not rebuilt here): plain movement, turning and animator parameters.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float moveSpeed = 4f;      // units a second at full input
        public float turnSpeed = 720f;    // degrees a second
        public float strideLength = 2.4f; // JumpLeg changes sign every half stride
        float travelled;
        Animator anim;

        /// <summary>
        /// This stub ignores jump, which the standard asset acts on when the character is grounded.
        /// </summary>
        public void Move(Vector3 move, bool crouch, bool jump)
        {
            if (move.magnitude > 1f) move = move.normalized;
            float amount = move.magnitude;
            if (anim == null) anim = GetComponent<Animator>();
            if (amount > 0.001f)
            {
                float step = amount * moveSpeed * Time.deltaTime;
                transform.position = transform.position + move * (moveSpeed * Time.deltaTime);
                Vector3 flat = new Vector3(move.x, 0f, move.z);
                if (flat.magnitude > 0.001f)
                {
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), turnSpeed * Time.deltaTime);
                }
                travelled += step;
                if (anim != null) anim.SetFloat("JumpLeg", ((int)(travelled / (strideLength * 0.5f))) % 2 == 0 ? 1f : -1f);
            }
            if (anim == null) return;
            anim.SetBool("Crouch", crouch);
            anim.SetFloat("Forward", amount);
        }
    }

    public class ThirdPersonUserControl : MonoBehaviour
    {
        public bool aim;
        public bool crouch;
        ThirdPersonCharacter character;

        void Update()
        {
            if (character == null) character = GetComponent<ThirdPersonCharacter>();
            if (character == null) return;
            float h = CrossPlatformInputManager.GetAxis("Horizontal"), v = CrossPlatformInputManager.GetAxis("Vertical");
            Camera cam = Camera.main;
            Transform basis = cam != null ? cam.transform : transform;
            Vector3 f = basis.forward, r = basis.right;
            f = new Vector3(f.x, 0f, f.z).normalized;
            r = new Vector3(r.x, 0f, r.z).normalized;
            // Passes false for jump and the field for crouch, where the standard asset reads the
            // Jump button and the C key.
            character.Move(f * v + r * h, crouch, false);
        }
    }

    public class AICharacterControl : MonoBehaviour
    {
        public Transform target;
        public bool Crouch;
        NavMeshAgent agent;
        Animator anim;

        /// <summary>
        /// Never calls ThirdPersonCharacter.Move, which the standard asset calls with the agent's
        /// desired velocity.
        /// </summary>
        void Update()
        {
            if (agent == null) agent = GetComponent<NavMeshAgent>();
            if (anim == null) anim = GetComponent<Animator>();
            if (target != null && agent != null && agent.enabled) agent.SetDestination(target.position);
            if (anim != null) anim.SetBool("Crouch", Crouch);
        }
    }
}
