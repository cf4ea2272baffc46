using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the Text of an object from one value to another over game time. The text ends on the
/// exact target value, so callers can read it back as a number; in between it shows the nearest
/// whole value, so that a count restarted just before its end from its own text still reaches it.
/// </summary>
public class TweenTxt : MonoBehaviour
{
    private Text txt;
    private long fromValue;
    private long toValue;
    private float duration;
    private float elapsed;
    private bool isComma;
    private bool isPlus;
    private bool isPlaying;

    /// <summary>
    /// isComma shows "#,##0"; isPlus puts a "+" before the number (a line win flying to the total).
    /// A new call on the same object restarts from the given start value.
    /// </summary>
    public static void valueTo(GameObject obj, long from, long to, float time, bool isComma = false, bool isPlus = false)
    {
        TweenTxt tween = obj.GetComponent<TweenTxt>();
        if (!tween)
        {
            tween = obj.AddComponent<TweenTxt>();
        }
        tween.startTween(from, to, time, isComma, isPlus);
    }

    // Stops the count where it is.
    public static void stop(GameObject obj)
    {
        TweenTxt tween = obj.GetComponent<TweenTxt>();
        if (tween)
        {
            tween.isPlaying = false;
        }
    }

    void startTween(long from, long to, float time, bool comma, bool plus)
    {
        txt = GetComponent<Text>();
        fromValue = from;
        toValue = to;
        duration = time;
        elapsed = 0;
        isComma = comma;
        isPlus = plus;
        isPlaying = true;
        if (duration <= 0)
        {
            setValue(toValue);
            isPlaying = false;
        }
        else
        {
            setValue(fromValue);
        }
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            isPlaying = false;
            setValue(toValue);
            return;
        }
        setValue(fromValue + (long)System.Math.Round((toValue - fromValue) * (double)(elapsed / duration)));
    }

    void setValue(long value)
    {
        string str = isComma ? value.ToString("#,##0") : value.ToString();
        txt.text = isPlus ? "+" + str : str;
    }
}
