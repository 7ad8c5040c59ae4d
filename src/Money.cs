/*
 * Holds the player's balance, which starts at Starting_Money, and writes each change to the
 * "Wallet" text. Every fifth AddMoney call also heals the Health on the object tagged "Player".
 */
using UnityEngine;
using UnityEngine.UI;

public class Money : MonoBehaviour
{
    public int Starting_Money;
    private int Current_Money;
    public GameObject Money_text;

    public int count = 0;
    // Start is called before the first frame update
    void Start()
    {
        Current_Money = Starting_Money;
        Text money = GameObject.Find("Wallet").GetComponent<Text>();
        money.text = Current_Money.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public int get_Cur_Money()
    {
        return Current_Money;
    }

    public void AddMoney(int gain)
    {
        Current_Money += gain;
        Text money = GameObject.Find("Wallet").GetComponent<Text>();
        money.text = Current_Money.ToString();
        count++;
        // count runs from 1 to 5 and resets on the fifth gain, so calls 5, 10 and 15 each heal
        // once, whatever the amounts.
        if(count == 5)
        {
            count = 0;
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            Health health = player.GetComponent<Health>();
            health.Heal();
        }
        
        
    }

    public bool CanPurchase(int price)
    {
        // Covering the price exactly is enough: balance 10 and price 10 gives 0 >= 0, which is
        // true.
        return ((Current_Money - price) >= 0);
    }

    public void RestMoney(int price)
    {
        // There is no floor, so a penalty can go below zero, e.g. 3 - 10 = -7.
        Current_Money -= price;
        Text money = GameObject.Find("Wallet").GetComponent<Text>();
        money.text = Current_Money.ToString();
    }
}
