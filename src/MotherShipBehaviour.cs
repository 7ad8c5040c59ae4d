/*
 * Drives the arena each frame. Timers add frame time, and when one passes its setting it raises
 * the fast-spawn threshold, raises the ships per wave, or places a rescue object near the player.
 * Waves use the fast interval while the tracked ship count is below num_fast_spawning_ships, and
 * the slow interval otherwise. Ships are placed outside bands centred on "Helicoptero" and kept in
 * ShipList, which UFOs shrink through RemoveFromList and EraseList empties. A "Winloux(Clone)"
 * object is also put back whenever none is found.
 */
using System.Collections.Generic;
using UnityEngine;

public class MotherShipBehaviour : MonoBehaviour
{
    [SerializeField]
    private GameObject alien_ship;

    [SerializeField]
    private GameObject rescue_thing;

    [SerializeField]
    private GameObject win_thing;

    [SerializeField]
    public float arena_width;
    [SerializeField]
    public float arena_height;

    [SerializeField]
    private float player_fov_width;
    [SerializeField]
    private float player_fov_height;

    [SerializeField]
    private uint num_fast_spawning_ships;

    [SerializeField]
    private float time_fast_spawning_ships;

    [SerializeField]
    private uint num_concurrent_spawning_ships;

    [SerializeField]
    private float time_concurrent_spawning_ships;

    [SerializeField]
    private float fast_spawning_time;
    [SerializeField]
    private float slow_spawning_time;

    [SerializeField]
    private float time_for_rescue;

    private bool spawning_fast;

    /// <summary>
    /// Seconds since the last increment of each matching setting.
    /// </summary>
    private float counter_fast_spawn;
    private float counter_spawn_amount;

    private float time;
    private float rescue_time;

    private List<GameObject> ShipList = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        spawning_fast = false;
        // Starting past the slow interval makes the CheckForSpawning call below spawn a wave at
        // once.
        time = slow_spawning_time + 1;
        counter_fast_spawn = 0;
        counter_spawn_amount = 0;
        rescue_time = 0;
        CheckForSpawning();
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        counter_fast_spawn += Time.deltaTime;
        counter_spawn_amount += Time.deltaTime;
        rescue_time += Time.deltaTime;
        // The ramp has no upper limit: with time_fast_spawning_ships 10, the threshold gains one
        // ship a little after every 10 seconds, and the wave size grows the same way below.
        if (counter_fast_spawn > time_fast_spawning_ships)
        {
            num_fast_spawning_ships++;
            counter_fast_spawn = 0;
        }
        if (counter_spawn_amount > time_concurrent_spawning_ships)
        {
            num_concurrent_spawning_ships++;
            counter_spawn_amount = 0;
        }
        if (rescue_time > time_for_rescue)
        {
            SpawnRescue();
            rescue_time = 0;
        }
        CheckForSpawning();

        // The lookup relies on the "(Clone)" suffix Unity adds to instantiated objects. When
        // nothing is found, a new win_thing goes to a random point in the arena, which is centred
        // on the origin.
        GameObject winou = GameObject.Find("Winloux(Clone)");
        if (!winou)
        {
            winou = Instantiate(win_thing);
            winou.GetComponent<Transform>().position = new Vector3(Random.Range(-arena_width / 2, arena_width / 2), Random.Range(-arena_height / 2, arena_height / 2), 0);

        }
    }

    private void CheckForSpawning()
    {
        bool spawn = false;

        if (spawning_fast)
        {
            if(time > fast_spawning_time)
            {
                spawn = true;
            }
        }
        else
        {
            if(time > slow_spawning_time)
            {
                spawn = true;
            }
        }

        if (spawn)
        {
            Spawn();
            // The interval for the next wave is chosen after spawning. For example, with 3 ships
            // tracked and a threshold of 5, the next wave waits fast_spawning_time; at 5 or more
            // it waits slow_spawning_time.
            if(ShipList.Count < num_fast_spawning_ships)
            {
                spawning_fast = true;
            }
            else
            {
                spawning_fast = false;
            }

            // Resetting here makes the next interval count from this wave.
            time = 0;
        }
    }

    private void Spawn()
    {
        float new_y = 0;
        float new_x = 0;

        for (uint i = 0; i < num_concurrent_spawning_ships; i++)
        {
            GameObject new_ship = Instantiate(alien_ship);
            ShipList.Add(new_ship);

            // The excluded band is centred on the player.
            Transform player_location = GameObject.Find("Helicoptero").GetComponent<Transform>();

            bool coords_set = false;

            bool x_set = false;

            // y is drawn again until it lies outside a band of height player_fov_height centred on
            // the player; x is redrawn the same way below. Both axes must leave their band, so
            // ships land diagonally away from the player's view rectangle. Each band must leave
            // part of its axis open, or no draw succeeds.
            while (!coords_set)
            {
                // Range(-0.5, 0.5) times the height covers the arena: a height of 20 gives -10 to
                // 10.
                new_y = Random.Range(-0.5f, 0.5f) * arena_height;

                if (new_y < player_location.position.y - player_fov_height / 2)
                {
                    //We are done
                }
                else if (new_y > player_location.position.y + player_fov_height / 2)
                {
                    //We are done
                }
                else
                {
                    // continue skips setting coords_set, so the loop draws again.
                    continue;
                    //We need to regenerate (Y)
                }
                coords_set = true;
            }
            while (!x_set)
            {
                new_x = Random.Range(-0.5f, 0.5f) * arena_width;

                if (new_x < player_location.position.x - player_fov_width / 2)
                {
                    //We are done
                }
                else if (new_x > player_location.position.x + player_fov_width / 2)
                {
                    //We are done
                }
                else
                {
                    //We need to regenerate (X)
                    continue;
                }
                x_set = true;
            }

            new_ship.GetComponent<Transform>().position = new Vector3(new_x, new_y, 0);
        }
    }

    private void SpawnRescue()
    {
        // Integer Random.Range excludes the upper bound, so each sign is 0 or 1, mapped to -1 or
        // +1.
        int y_sign = Random.Range(0, 2);
        if (y_sign == 0)
        {
            y_sign = -1;
        }
        int x_sign = Random.Range(0, 2);
        if (x_sign == 0)
        {
            x_sign = -1;
        }

        // Offsets are 0.1 to 0.45 of the view size, so the rescue object appears within the view
        // but away from its centre.
        float ry = Random.Range(0.1f, 0.45f) * y_sign;
        float rx = Random.Range(0.1f, 0.45f) * x_sign;

        GameObject player = GameObject.Find("Helicoptero");

        if (player)
        {
            //Try to spawn HandWithPen.
            GameObject HandWithPen = Instantiate(rescue_thing);

            Transform pl = player.GetComponent<Transform>();

            // The bounds test uses the fov-scaled offset that the final position uses.
            if(player_fov_height * ry + pl.position.y < -arena_height/2 || player_fov_height * ry + pl.position.y > arena_height/2)
            {
                // A point outside the arena is mirrored to the other side of the player. For
                // example, with the player at y 9, height 20, fov 10 and ry 0.3, y would be 12 >
                // 10; ry becomes -0.3, giving y 6. The mirrored point is not checked again.
                ry = -ry;
            }

            if(player_fov_width * rx + pl.position.x < -arena_width/2|| player_fov_width * rx + pl.position.x > arena_width/2)
            {
                rx = -rx;
            }

            HandWithPen.GetComponent<Transform>().position = new Vector3(player_fov_width * rx + pl.position.x, player_fov_height * ry + pl.position.y, 0);
        }
    }

    /// <summary>
    /// UFOs call this as they are destroyed; removing an object that is not in the list does
    /// nothing.
    /// </summary>
    public void RemoveFromList(GameObject ufo)
    {
        ShipList.Remove(ufo);
    }

    public void EraseList()
    {
        // Iterating backward, so that RemoveFromList shrinking the list skips no ship.
        for(int i = ShipList.Count - 1; i >= 0; --i)
        {
            // OnDestruction destroys each ship and removes it through RemoveFromList; Clear then
            // empties the list even if that lookup of "MotherShip" fails.
            ShipList[i].GetComponent<UFOBehaviour>().OnDestruction();
        }
        ShipList.Clear();
    }
}
