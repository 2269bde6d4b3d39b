/*
 * Lazily created singleton that spawns floating text. Every Add takes an instance of the
 * FloatTextItem prefab from the ResourceManager pool and passes its arguments to the item's
 * matching Add, which animates the text and later returns the object to the pool.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ZendaRa;

public class FloatText
{
    private FloatText()
    {
    }


    private static FloatText Instance = null;

    public static FloatText getInstance()
    {
        if (Instance == null)
        {
            Instance = new FloatText();
        }
        return Instance;
    }

    public void Add(string text, Vector3 position)
    {
        GameObject item = ResourceManager.Instance.GetObjectFromPool(FloatTextItem.prefabPath);
        FloatTextItem floatText = item.GetComponent<FloatTextItem>();
        floatText.Add(text, position);
    }

    public void Add(string text, Transform parent, Vector3 localPosition)
    {
        GameObject item = ResourceManager.Instance.GetObjectFromPool(FloatTextItem.prefabPath);
        FloatTextItem floatText = item.GetComponent<FloatTextItem>();
        floatText.Add(text, parent, localPosition);
    }


    /// <summary>
    /// Only this overload sets colour, duration and scale; the other two use whatever values the
    /// pooled item already holds.
    /// </summary>
    public void Add(string text, Transform parent, Vector3 localPosition, Color color, float time = 2f, float scaleFactor = 1f)
    {

        GameObject item = ResourceManager.Instance.GetObjectFromPool(FloatTextItem.prefabPath);
        FloatTextItem floatText = item.GetComponent<FloatTextItem>();
        floatText.Add(text, parent, localPosition, color, time, scaleFactor);
    }
}
