/*
 * Controls one enemy ship of a random kind, each with its own speed and sprite. A slider travels
 * straight to where the player was, a chaser heads for the player every frame, and a circler
 * approaches and then orbits the player at a swinging radius. Each frame Update sets a target when
 * none is held, moves, and fires at the player every time_to_shot seconds for sliders and
 * circlers. Any trigger contact except with another UFO, a rescue or a win object takes it off the
 * mothership's list and destroys it.
 */
using UnityEngine;

public class UFOBehaviour : MonoBehaviour
{
    private GameObject player;
    private Vector3 objective;

    [SerializeField]
    private float slider_speed;

    [SerializeField]
    private float chaser_speed;

    [SerializeField]
    private float circler_speed;
    [SerializeField]
    private float inner_circle;
    [SerializeField]
    private float outer_circle;

    [SerializeField]
    private float angular_velocity_objective;
    [SerializeField]
    private float angular_velocity_margin;

    [SerializeField]
    private GameObject bullet;

    [SerializeField]
    private GameObject explosion;

    [SerializeField]
    private float time_to_shot;

    public Sprite red;
    public Sprite blue;
    public Sprite yellow;

    private float shot_time;

    private float speed;
    private int mode; //0 slider, 1 chaser, 2 circler. Random.
    private bool objective_set;

    private float angle;
    private float marginangle;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Helicoptero");

        // Integer Random.Range excludes 3, so the modes 0, 1 and 2 are equally likely.
        mode = Random.Range(0,3);

        if (mode == 0)
        {
            this.speed = slider_speed;
            GetComponent<SpriteRenderer>().sprite = yellow;
        }
        else if(mode == 1)
        {
            this.speed = chaser_speed;
            GetComponent<SpriteRenderer>().sprite = red;

        }
        else if(mode == 2)
        {
            this.speed = circler_speed;
            GetComponent<SpriteRenderer>().sprite = blue;

        }
        objective_set = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(!objective_set)
        {
            UpdateObjective();
        }
        Move();

        // The timer cycles every time_to_shot seconds, firing each time it comes round.
        if(shot_time > time_to_shot)
        {
            // With time_to_shot 2, shot_time must pass 2, so one frame later the shot fires and
            // the count restarts.
            shot_time = 0;
            Shoot();
        }
        else
        {
            shot_time+= Time.deltaTime;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Bullets, the player and any other object without these three components destroy the
        // ship.
        if(!(other.gameObject.GetComponent<UFOBehaviour>()) && !(other.gameObject.GetComponent<RescueLogic>()) && !(other.gameObject.GetComponent<WinlousLogic>()))
        {
            OnDestruction();
        }
    }

    public void OnDestruction()
    {
        GameObject mothership = GameObject.Find("MotherShip");

        // Without a "MotherShip" object the ship is still destroyed, but its list entry stays.
        if (mothership)
        {
            mothership.GetComponent<MotherShipBehaviour>().RemoveFromList(this.gameObject);
        }

        Destroy(this.gameObject);
    }

    private void UpdateObjective()
    {
        if(mode == 0)
        {
            objective = player.GetComponent<Transform>().position;
            // The slider keeps this target until Move finds it has arrived.
            objective_set = true;
        }
        else if(mode == 1)
        {
            // objective_set stays false, so the chaser aims at the player's current position every
            // frame.
            objective = player.GetComponent<Transform>().position;
        }
        else if(mode == 2)
        {
            // Outside inner_circle the circler chases; the first frame inside, it fixes its orbit
            // angle.
            if((player.GetComponent<Transform>().position - this.GetComponent<Transform>().position).sqrMagnitude > inner_circle*inner_circle)
            {
                objective = player.GetComponent<Transform>().position;
            }
            else
            {
                // Acos of the dot with the x axis gives only 0 to 180 degrees. When the player is
                // above the ship, the angle is mirrored. Example: the ship is straight below the
                // player, so the direction is (0,-1), acos(0) is 90, and mirroring gives 270,
                // whose cos and sin point back to the ship.
                angle = Mathf.Rad2Deg * Mathf.Acos(Vector3.Dot(Vector3.right,(this.GetComponent<Transform>().position - player.GetComponent<Transform>().position).normalized));
                
                if(player.GetComponent<Transform>().position.y > this.GetComponent<Transform>().position.y)
                {
                    angle = 360 - angle;
                }

                // At 0 the radius starts midway between its limits.
                marginangle = 0;

                objective_set = true;
            }
        }
    }

    private void Move()
    {
        Vector3 position = GetComponent<Transform>().position;

        if(mode == 0)
        {
            Vector3 new_pos = position + (objective - position).normalized * speed * Time.deltaTime;

            // A negative dot means the step would pass the target. For example, at 0.5 units away
            // with a step of 1, the two vectors point opposite ways, so the ship holds still this
            // frame and picks the player's current position next frame.
            if(Vector3.Dot(new_pos - position,objective - new_pos) < 0)
            {
                objective_set = false;
            }
            else
            {
                GetComponent<Transform>().position = new_pos;
            }
        }
        else if(mode == 1)
        {
            GetComponent<Transform>().position = GetComponent<Transform>().position + (objective - position).normalized * speed * Time.deltaTime;
        }
        else if(mode == 2)
        {
            if(!objective_set)
            {
                GetComponent<Transform>().position = GetComponent<Transform>().position + (objective - position).normalized * speed * Time.deltaTime;
            }
            else
            {
                // The ship is placed on a circle, not stepped: the radius is inner_circle +
                // (sin(marginangle)+1)/2 * outer_circle. With inner 3 and outer 2 it swings from 3
                // to 5, so on the first orbit frame it jumps out to radius 4.
                GetComponent<Transform>().position = player.GetComponent<Transform>().position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle), 0) * (inner_circle + (Mathf.Sin(Mathf.Deg2Rad * marginangle) + 1) / 2 * outer_circle);

                // Both angles are in degrees and grow every frame without wrapping; cos and sin
                // repeat anyway.
                angle += angular_velocity_objective * Time.deltaTime;
                marginangle += angular_velocity_margin * Time.deltaTime;
            }
        }
    }

    private void Shoot()
    {
        GameObject mShot;
        if (mode == 0)
        {
            Vector3 oriente = (player.GetComponent<Transform>().position - this.gameObject.GetComponent<Transform>().position).normalized;
            // LookRotation turns the bullet's forward axis toward the player; the bullet moves at
            // 6 units per second and lasts 5 seconds.
            mShot = Instantiate(bullet, this.gameObject.GetComponent<Transform>().position, Quaternion.LookRotation(oriente));
            mShot.GetComponent<Rigidbody2D>().velocity = new Vector2(oriente.x,oriente.y)*6;
            Destroy(mShot, 5);
        }
        else if(mode == 1)
        {
            
        }
        else if (mode == 2)
        {
            Vector3 oriente = (player.GetComponent<Transform>().position - this.gameObject.GetComponent<Transform>().position).normalized;
            mShot = Instantiate(bullet);
            mShot.GetComponent<Transform>().position = this.gameObject.GetComponent<Transform>().position;
            mShot.GetComponent<Rigidbody2D>().velocity = new Vector2(oriente.x, oriente.y)*6;
            Destroy(mShot, 5);
        }
    }
}
