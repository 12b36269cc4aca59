/*
 * Runs a selection screen where the camera steps between four cube positions and the chosen
 * position starts the game. Next and prev shift moveIndx and set which of the two buttons can be
 * pressed. LateUpdate glides the camera toward the cube matching moveIndx every frame. OnSelect
 * writes the choice into GlobalData before loading scene 1. Button sounds play only when
 * GlobalData.isSound is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMoveHorse : MonoBehaviour {

    public AudioSource BtnSound;
    public GameObject PrevButtton;
    public GameObject NextButtton;
    public GameObject loading;

    public int moveIndx = 0;
    /// <summary>
    /// Cube1 to Cube4 match moveIndx values 0 to 3.
    /// </summary>
    public Transform Cube1, Cube2, Cube3, Cube4;

    bool smooth = true;
    float smoothFactor = 0.125f;
    Vector3 offset = new Vector3(-1, 4f, -20.5f);

    void Start()
    {
        loading.SetActive(false);
        Time.timeScale = 1;
        // moveIndx starts at 0, so there is nothing to step back to.
        PrevButtton.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Each frame the camera covers 12.5% of the remaining gap to the target. For example, from 8
    /// units away it moves 1 unit, leaving 7. Any moveIndx outside 0 to 3 leaves the camera where
    /// it is.
    /// </summary>
    void LateUpdate () {

        //camera move
        if (moveIndx == 0)
        {
            Vector3 point = Cube1.position + offset;
            if (smooth)
                transform.position = Vector3.Lerp(transform.position, point, smoothFactor);
            else
                transform.position = point;
        }
        if (moveIndx == 1)
        {
            Vector3 point = Cube2.position + offset;
            if (smooth)
                transform.position = Vector3.Lerp(transform.position, point, smoothFactor);
            else
                transform.position = point;
        }
        if (moveIndx == 2)
        {
            Vector3 point = Cube3.position + offset;
            if (smooth)
                transform.position = Vector3.Lerp(transform.position, point, smoothFactor);
            else
                transform.position = point;
        }
        if (moveIndx == 3)
        {
            Vector3 point = Cube4.position + offset;
            if (smooth)
                transform.position = Vector3.Lerp(transform.position, point, smoothFactor);
            else
                transform.position = point;
        }

    }

    public void Next()
    {
        if (GlobalData.isSound)
            BtnSound.Play();
        moveIndx++;
        PrevButtton.GetComponent<Button>().interactable = true;
        // Disabling the buttons at 3 here and at 0 in prev keeps button presses within 0 to 3.
        if (moveIndx == 3)
            NextButtton.GetComponent<Button>().interactable = false;
    }
    public void prev()
    {
        if (GlobalData.isSound)
            BtnSound.Play();
        moveIndx--;
        NextButtton.GetComponent<Button>().interactable = true;
        if (moveIndx == 0)
            PrevButtton.GetComponent<Button>().interactable = false;
    }

    public void OnSelect()
    {
        if (GlobalData.isSound)
            BtnSound.Play();
        loading.SetActive(true);
        // HorseSelect is stored as moveIndx plus one, so index 2 stores 3. Every branch loads
        // scene 1.
        if (moveIndx == 0)
        {
            GlobalData.HorseSelect = 1;
            Application.LoadLevel(1);
        }
        if (moveIndx == 1)
        {
            GlobalData.HorseSelect = 2;
            Application.LoadLevel(1);
        }
        if (moveIndx == 2)
        {
            GlobalData.HorseSelect = 3;
            Application.LoadLevel(1);
        }
        if (moveIndx == 3)
        {
            GlobalData.HorseSelect = 4;
            Application.LoadLevel(1);
        }
    }
}
