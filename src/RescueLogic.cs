/*
 * Fades a rescue object from initialColor to finalColor over TimeToDissapear seconds, then removes
 * it. Touching the player adds mPointsPlus money. Touching anything but a UFO, rescue or win
 * object subtracts mPointsMinus. Both cases remove the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RescueLogic : MonoBehaviour
{
    [SerializeField]
    private Color initialColor;
    [SerializeField]
    private Color finalColor;
    
    [SerializeField]
    private float TimeToDissapear;

    private float elapsed_time;

    [SerializeField]
    private int mPointsPlus = 1;

    [SerializeField]
    private int mPointsMinus = 10;

    void Start()
    {
        elapsed_time = 0;
    }

    void Update()
    {
        // The ratio is the fade fraction: with 4 seconds, after 1 second the colour is a quarter
        // of the way to finalColor. Lerp(0,1,t) clamps t to 0 to 1, so it returns t here.
        if (elapsed_time/TimeToDissapear < 1)
        {
            gameObject.GetComponent<SpriteRenderer>().color = initialColor + (finalColor - initialColor) * Mathf.Lerp(0,1,elapsed_time/TimeToDissapear);
        }
        else
        {
            Die();
        }

        // The time is added after the check, so the first frame shows exactly initialColor.
        elapsed_time += Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.GetComponent<UFOBehaviour>() || other.gameObject.GetComponent<RescueLogic>() || other.gameObject.GetComponent<WinlousLogic>())
        {
            return;
        }

        if (other.gameObject.GetComponent<PlayerMov>())
        {
            OnRescue();
        }else{
            OnDestruction();
        }
    }

    private void OnRescue()
    {
        // The balance lives on the Money component of the object tagged "Player".
        GameObject.FindGameObjectWithTag("Player").GetComponent<Money>().AddMoney(mPointsPlus);

        Die();
    }

    private void OnDestruction()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<Money>().RestMoney(mPointsMinus);

        Die();
    }

    private void Die()
    {
        Destroy(this.gameObject);
    }
}
