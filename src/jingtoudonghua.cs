/*
 * Runs a one-shot cutscene, then hands over to the main UI and destroys itself. Awake raises the
 * static isPlayMoive flag and caches three cinematic objects by path. Start finds the letterbox
 * bars and black layer under the object named MoiveCavas, then starts SwitchCamera. SwitchCamera
 * swaps cinematics on fixed timers, fades to black, re-enables the main camera, shows MainUIView
 * and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;

public class jingtoudonghua : MonoBehaviour
{
    public static bool isPlayMoive;
    GameObject _blackUp;
    GameObject _blackDown;


    GameObject movieCanvas;

    CanvasGroup blackCanva;

    GameObject[] themoives = new GameObject[3];

    private void Awake()
    {
        isPlayMoive = true;
        themoives[0] = transform.Find("longdonghua1").gameObject;
        themoives[1] = transform.Find("longdonghua2/longdonghua/Cinematic_02").gameObject;
        themoives[2] = transform.Find("longdonghua2/Cinematic_03").gameObject;
    }

    private void Start()
    {
        // GameObject.Find only returns active objects, so MoiveCavas must be active when Start
        // runs.
        movieCanvas = GameObject.Find("MoiveCavas");

        Transform UIcamera = movieCanvas.transform.Find("UICamera");

        _blackUp = UIcamera.Find("BlackUp").gameObject;
        _blackDown = UIcamera.Find("BlackDown").gameObject;

        Transform blackBg = UIcamera.Find("BlackGround");

        blackCanva = blackBg.GetComponent<CanvasGroup>();



        StartCoroutine(SwitchCamera());
    }

    public IEnumerator SwitchCamera()
    {
        WaitForSeconds waitSec002 = new WaitForSeconds(0.02f);

        LeanTween.moveLocalY(_blackUp, 370f, 0.9f);
        LeanTween.moveLocalY(_blackDown, -370f, 0.9f);

        yield return new WaitForSeconds(4f);

        themoives[0].SetActive(false);

        // The parent of Cinematic_03 is longdonghua2, which also holds themoives[1], so this
        // activates the branch containing both later cinematics.
        GameObject moiveParent = themoives[2].transform.parent.gameObject;
        moiveParent.SetActive(true);



        yield return new WaitForSeconds(12.5f);


        blackCanva.gameObject.SetActive(true);

        // Fades the black layer from 0 to 1 in 21 steps 0.02 s apart, covering the scene before
        // teardown.
        for (int i = 0; i <= 20; i++)
        {
            blackCanva.alpha = i * 0.05f;
            yield return waitSec002;
        }

        yield return new WaitForSeconds(1f);

        themoives[1].SetActive(false);

        GameGlobal.MainCamera.gameObject.SetActive(true);

        this.gameObject.SetActive(false);
        movieCanvas.SetActive(false);
        MainUIView.Show();
        isPlayMoive = false;
        Destroy(this.gameObject);


    }




}
