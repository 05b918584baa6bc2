/*
 * Plays an intro caption sequence. Four bilingual lines appear one after another on this object's
 * Text, each faded in and out through the CanvasGroup on the same object, and the object is
 * deactivated after the last line. Awake must run before the coroutine that Start launches,
 * because it fills the caption strings and caches both components the coroutine uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class PrintWord : MonoBehaviour
{
    private Text _showText;
    string explain1;
    string explain2;
    string explain3;
    string explain4;

    CanvasGroup blackCanva;

    private void Awake()
    {
        _showText = transform.GetComponent<Text>();
        blackCanva = transform.GetComponent<CanvasGroup>();

        explain1 = "朗克多帝都，这里是帝国的中心。\nThis is the center of the Empire.";
        explain2 = "也是过去回忆的终结，和未来冒险的开始。\nIt is the end of past memories and the beginning of future adventures.";
        explain3 = "历经冒险，终会有人成为最闪耀的星辰，照亮整个时代。\nAfter adventure ,someone will be the brightest star to illuminate the whole age.";
        explain4 = "勇士，欢迎您的到来\nWelcome to this place ,Warrior！";

        LanguagesManager.Instance.SetTextsInChildren(gameObject.transform);
    }



    private void Start()
    {
        StartCoroutine(PrintEveryWord());

    }

    IEnumerator PrintEveryWord()
    {
        WaitForSeconds waitSec002 = new WaitForSeconds(0.02f);

        yield return new WaitForSeconds(0.9f);
        _showText.text = explain1;
        // Each fade steps i from 0 to 20, so alpha goes 0, 0.05 … 1.0 over 21 steps 0.02 s apart,
        // about 0.42 s in all.
        for (int i = 0; i <= 20; i++)
        {
            blackCanva.alpha = i * 0.05f;
            yield return waitSec002;
        }

        yield return new WaitForSeconds(2f);

        for (int i = 20; i >= 0; i--)
        {
            blackCanva.alpha = i * 0.05f;
            yield return waitSec002;
        }
        yield return new WaitForSeconds(2f);

        // The text is swapped only after the previous fade-out has ended at alpha 0, so the change
        // is not visible.
        _showText.text = explain2;
        for (int i = 0; i <= 20; i++)
        {
            blackCanva.alpha = i * 0.05f;
            yield return waitSec002;
        }
        yield return new WaitForSeconds(2f);

        for (int i = 20; i >= 0; i--)
        {
            blackCanva.alpha = i * 0.05f;
            yield return waitSec002;
        }
        yield return new WaitForSeconds(2f);

        _showText.text = explain3;
        for (int i = 0; i <= 20; i++)
        {
            blackCanva.alpha = i * 0.05f;
            yield return waitSec002;
        }
        yield return new WaitForSeconds(2f);

        for (int i = 20; i >= 0; i--)
        {
            blackCanva.alpha = i * 0.05f;
            yield return waitSec002;
        }
        yield return new WaitForSeconds(1.5f);


        _showText.text = explain4;
        for (int i = 0; i <= 20; i++)
        {
            blackCanva.alpha = i * 0.05f;
            yield return waitSec002;
        }
        yield return new WaitForSeconds(1.5f);


        // The last caption holds at full alpha for 1.5 s and is not faded out; the object is
        // hidden instead.
        blackCanva.gameObject.SetActive(false);
    }



}
