/*
 * Shows a gold amount that can count smoothly up or down. Init snaps the text to the cached coin
 * value, and Play starts an ease from one amount to another. Update then moves a tenth of the
 * remaining gap each frame. While enabled, CoinChangeEvent also writes the cached coin value
 * straight into the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class GoldPanel : MonoBehaviour {

    public Text goldText;
    float  oldGold;
    float newGold;

    int oldGoldInt;
    int newGoldInt;

    float time = 0f;

    bool play;

    int cost;
    float delta = 0f;


     
    public void Play (int oldGold,int newGold)
    {
        this.oldGold = oldGold;
        this.newGold = newGold;
        oldGoldInt = oldGold;
        cost = newGold - oldGold;

        delta = 0f;

        time = 0;
        play = true;
    }

     void OnEnable () {
        GameData.Instance.dataUnion.CoinChangeEvent += RefreshCoin;
    }

    void OnDisable() {
        GameData.Instance.dataUnion.CoinChangeEvent -= RefreshCoin;
    }

    void RefreshCoin()
    {
        goldText.text = GameData.Instance.dataUnion.CoinCache + "";
    }
    void Awake () {
       
    }
    public void Init()
    {
        newGoldInt = GameData.Instance.dataUnion.CoinCache;
        newGold = newGoldInt;
        oldGold = newGold;
        goldText.text = GameData.Instance.dataUnion.CoinCache + "";
    }
	
	// Update is called once per frame
	void Update () {
        if (play)
        {
            // Going from 0 to 100, the text shows 10, 19, 27 and so on, stops once within 1, then
            // writes the exact target.
            oldGold = Mathf.Lerp(oldGold, newGold, 0.1f);
            oldGoldInt = (int)oldGold;
            goldText.text = oldGoldInt + "";
            if (Math.Abs(oldGold - newGold) < 1f)
            {
                goldText.text = newGold + "";
                play = false;
            }
        }
    }
}
