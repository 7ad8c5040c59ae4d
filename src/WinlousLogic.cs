/*
 * Moves a win object in straight lines between random points of the arena read from "MotherShip",
 * choosing a new point each time it arrives. When the player touches it, every ship the mothership
 * tracks is destroyed and the object removes itself; the mothership then makes a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WinlousLogic : MonoBehaviour
{
    [SerializeField]
    private float speed;

    private Vector3 Objective;

    private bool ObjectiveSet;
    // Start is called before the first frame update
    void Start()
    {
        ObjectiveSet = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!ObjectiveSet)
        {
            UpdateObjective();
        }
        Move();
    }

    private void UpdateObjective()
    {
        GameObject mothership = GameObject.Find("MotherShip");

        // Without a mothership no target is set, so Move does nothing and the search runs again
        // next frame.
        if (mothership)
        {
            // The point is uniform over the arena centred on the origin: a width of 20 gives x
            // from -10 to 10.
            Objective = new Vector3(Random.Range(-mothership.GetComponent<MotherShipBehaviour>().arena_width / 2, mothership.GetComponent<MotherShipBehaviour>().arena_width / 2), Random.Range(-mothership.GetComponent<MotherShipBehaviour>().arena_height / 2, mothership.GetComponent<MotherShipBehaviour>().arena_height / 2), 0);
            ObjectiveSet = true;
        }
    }

    private void Move()
    {
        Vector3 position = GetComponent<Transform>().position;

        if(ObjectiveSet)
        {
            Vector3 new_pos = position + (Objective - position).normalized * speed * Time.deltaTime;

            // A negative dot means the step would pass the target, so the object stops short this
            // frame and chooses a new point next frame.
            if(Vector3.Dot(new_pos - position,Objective - new_pos) < 0)
            {
                ObjectiveSet = false;
            }
            else
            {
                GetComponent<Transform>().position = new_pos;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<PlayerMov>())
        {
            GameObject mothership = GameObject.Find("MotherShip");
            if (mothership)
            {
                // Any contact with the player clears the enemy ships.
                mothership.GetComponent<MotherShipBehaviour>().EraseList();
            }

            Die();
        }
    }

    private void Die()
    {
        Destroy(this.gameObject);
    }
}
