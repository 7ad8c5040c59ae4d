using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Tank-style controls: horizontal input turns, vertical input adds thrust along the facing
/// direction.
/// </summary>
public class PlayerMov : MonoBehaviour
{
    private bool pause;
    private Rigidbody2D m_Rigidbody2D;
    private Transform mTransform;
    [SerializeField]
    public float m_MaxSpeed = 10f;
    [SerializeField]
    public float mRotSpeed = 1f;
    private bool m_FacingRight = true;

    private void Awake()
    {
        // Set up references.
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        mTransform = GetComponent<Transform>();
    }

    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKey("escape"))
            Application.Quit();

        // Pause toggles timeScale; Update still runs at scale 0, so P can unpause.
        if (Input.GetKeyDown(KeyCode.P))
        {
            if (pause)
            {
                pause = false;
                Time.timeScale = 1;
            }
            else
            {
                pause = true;
                Time.timeScale = 0;
            }
        }
    }

    /// <summary>
    /// FixedUpdate stops while timeScale is 0, so steering freezes during pause.
    /// </summary>
    void FixedUpdate()
    {
        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");

        // If we're gonna rotate the player
        if (h != 0)
        {
            // Add to our root z rotation
            // Unity doesn't make this a bad thing if we go over 180 or below -180
            mTransform.Rotate(Vector3.forward * -h * mRotSpeed);
        }

        if (v != 0)
        {
            // Velocity is accumulated each physics step and never clamped, so m_MaxSpeed acts as
            // thrust per step, not a top speed.
            m_Rigidbody2D.velocity += (Vector2)this.transform.up * m_MaxSpeed * v;
        }
    }

    private void Flip()
    {
        // Switch the way the player is labelled as facing.
        m_FacingRight = !m_FacingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
