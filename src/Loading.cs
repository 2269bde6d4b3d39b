/*
 * Animates a loading label. Three coroutines hand off to one another every half second, cycling
 * one, two and three dots for as long as the object stays active. The text without dots shows only
 * for the first half second.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    Text loadText;

    void Start()
    {
        loadText = transform.Find("Text").GetComponent<Text>();
        loadText.text = "Loading";
        StartCoroutine(load()); 
    }

    IEnumerator load()
    {
        yield return new WaitForSeconds(0.5f);
        loadText.text = "Loading .";
        StartCoroutine(load1());
    }

    IEnumerator load1()
    {
        yield return new WaitForSeconds(0.5f);
        loadText.text = "Loading . .";
        StartCoroutine(load2());
    }

    IEnumerator load2()
    {
        yield return new WaitForSeconds(0.5f);
        loadText.text = "Loading . . .";
        StartCoroutine(load());
    }
}
