/*
 * Drives a Unity runner character: each frame Update sets the Rigidbody's forward speed to 30 (or
 * 50 while boosted) and its sideways speed to horizVel, which the UI button handlers set. Trigger
 * contacts collect pickups, count obstacle hits into GlobalData.Life and swap the left/right
 * button variants near slider zones. Three collected Life pickups switch the static speed flags to
 * boost mode, and MoveFast reverts them after ten seconds. A third hit, when GlobalData.fillArea
 * is set, freezes time, shows LFCanvas and silences all audio sources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class movesphere : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene reloads; Start does not reset it.
    /// </summary>
    public static bool NormalSpeed = true;
    private float gravity = 10f;
    private float jumpforce = 10f;
    private float verticalVelocity;
    public Animation anim;
    CharacterController controller;
    public GameObject btnLeft, btnRight, btnLeft1, btnRight1;
    public float horizVel;
    public AudioSource HorseRun, BGSOUND, Booster, Getpoint, HitSound1;
    public static bool LateAddR;
    public GameObject Particals, Particals2, Particals3, PointPart;
    /// <summary>
    /// PowerCount counts collected Life pickups; at 3, Update starts the boost, and the boost
    /// branch resets it to 0 in the same frame.
    /// </summary>
    public int laneNum, PowerCount;
    public GameObject PowerImg1, PowerImg2, PowerImg3, ImgBoost2, ImgBoost3;
    public Text LifeText;
    public GameObject LFCanvas;
    public static bool Left, Right, Incrspeed, DescSpeed;
    public string controlLocked ="n";
    public bool jumpbool;
    public bool TriggerOff;

    public Material mTruck1, mTruck2, mTruck3, mTruck4, NTruck1, NTruck2, NTruck3, NTruck4;
    public SkinnedMeshRenderer currentRenderer1;
    public SkinnedMeshRenderer currentRenderer3;
    public SkinnedMeshRenderer currentRenderer4;

    void Start()
    {
        anim["Jockey_Run"].speed = 3;
        controller = GetComponent<CharacterController>();
        // Life is reset here so that obstacle-hit counting starts from zero each time the
        // component starts.
        GlobalData.Life = 0;
        PowerCount = 0;
        btnLeft1.SetActive(false);
        btnRight1.SetActive(false);
        ImgBoost2.SetActive(false);
        ImgBoost3.SetActive(false);
        HorseRun.Play();
        BGSOUND.Play();
        LFCanvas.SetActive(false);
        Particals.SetActive(false);
        Particals2.SetActive(false);
        Particals3.SetActive(false);
        PointPart.SetActive(false);
        Time.timeScale = 1;
    }

   void Update ()
    {
        // The materials are reassigned every frame from HorseSelect. Values outside 1 to 4 leave
        // the current materials unchanged.
        if (GlobalData.HorseSelect == 1)
        {
            currentRenderer1.material = mTruck1;
            currentRenderer3.material = NTruck1;
            currentRenderer4.material = NTruck1;
        }
        if (GlobalData.HorseSelect == 2)
        {
            currentRenderer1.material = mTruck2;
            currentRenderer3.material = NTruck2;
            currentRenderer4.material = NTruck2;
        }
        if (GlobalData.HorseSelect == 3)
        {
            currentRenderer1.material = mTruck3;
            currentRenderer3.material = NTruck3;
            currentRenderer4.material = NTruck3;
        }
        if (GlobalData.HorseSelect == 4)
        {
            currentRenderer1.material = mTruck4;
            currentRenderer3.material = NTruck4;
            currentRenderer4.material = NTruck4;
        }
        // This check runs every frame, so while sound is off the sources started in Start are
        // stopped again immediately.
        if (!GlobalData.isSound)
        {
            HorseRun.Stop();
            BGSOUND.Stop();
            Booster.Stop();
            Getpoint.Stop();
            HitSound1.Stop();
        }
        if (PowerCount == 1)
        {
            PowerImg1.SetActive(true);
        }
        if (PowerCount == 2)
        {
            PowerImg2.SetActive(true);
            PowerImg1.SetActive(true);
        }
        // Setting Incrspeed and clearing NormalSpeed makes the else-if branch below run in this
        // same frame. That branch sets PowerCount back to 0, so this block fires once per set of
        // three pickups.
        if (PowerCount == 3)
        {
            Incrspeed = true;
            DescSpeed = false;
            NormalSpeed = false;
            Booster.Play();
            PowerImg1.SetActive(true);
            PowerImg2.SetActive(true);
            PowerImg3.SetActive(true);
        }
        if (NormalSpeed)
        {
            DescSpeed = false;
            Incrspeed = false;
            Particals.SetActive(false);
            Particals2.SetActive(false);
            Particals3.SetActive(false);
            // Vertical velocity is forced to 0 every frame, and forward speed is fixed at 30 units
            // per second.
            GetComponent<Rigidbody>().velocity = new Vector3(horizVel, 0, 30);

        }
        else if (Incrspeed)
        {
            NormalSpeed = false;
            DescSpeed = false;
            // While this stays true, obstacle hits are ignored in OnTriggerEnter. MoveFast clears
            // it after ten seconds, so it is started only on the frame that sets TriggerOff.
            if (!TriggerOff)
                StartCoroutine(MoveFast());
            TriggerOff = true;
            ImgBoost2.SetActive(true);
            ImgBoost3.SetActive(true);
            Particals.SetActive(true);
            Particals2.SetActive(true);
            Particals3.SetActive(true);
            GlobalData.LBoost = true;            
            GetComponent<Rigidbody>().velocity = new Vector3(horizVel, 0, 50);
            print("70");
            PowerCount = 0;
        }

    }

    IEnumerator stopSlide()
    {
        yield return new WaitForSeconds(0.5f);
        horizVel = 0;
        controlLocked = "n";
    }



    public void OnLeft()
    {
        HorseRun.Stop();
        horizVel = -20f;
    }

    public void OnRight()
    {
        HorseRun.Stop();
        horizVel = 20f;
    }

    public void OnCenter()
    {
        HorseRun.Play();
        horizVel =0;
    }

    /// <summary>
    /// RunAnim cross-fades back to the gallop 1.5 seconds after the jump starts.
    /// </summary>
    public void OnJump()
    {
        GetComponent<Animation>().CrossFade("horse_jump");
        verticalVelocity = jumpforce;
        StartCoroutine(RunAnim());
    }

    void OnTriggerEnter(Collider other)
    {
        // The tag checks below are independent, so one trigger can match several of them. The
        // slider else-branches run for every trigger.
        if (other.gameObject.tag == "Life")
        {
            PowerCount++;
            other.gameObject.SetActive(false);
        }

         // Hits are ignored while boosted. Example: with fillArea false, the third hit only sets
         // process, and a fourth makes Life 4, which matches no case.
         if ( !TriggerOff  && other.gameObject.tag == "Collider")
        {
            HitSound1.Play();
            GlobalData.Life++;
            if (GlobalData.Life == 1)
            {
                GlobalData.process = true;
            }
            if (GlobalData.Life == 2)
            {
                GlobalData.process = true;
            }
            if (GlobalData.Life == 3)
            {
                GlobalData.process = true;
                if (GlobalData.fillArea)
                {
                    LFCanvas.SetActive(true);
                    // stopAnim sets timeScale to 0. This also halts any WaitForSeconds-based
                    // coroutine, such as MoveFast, because those waits use scaled time.
                    StartCoroutine(stopAnim());
                }

            }
        }

     
        if (other.gameObject.tag == "Point")
        {
            PointPart.SetActive(true);
            Getpoint.Play();
            other.gameObject.SetActive(false);
            StartCoroutine(hidePoinPart());
        }

        // Entering slider1 stops sideways motion and shows the alternate left button. Any other
        // trigger restores the normal left button.
        if (other.gameObject.tag == "slider1")
        {
            btnLeft.SetActive(false);
            btnLeft1.SetActive(true);
            horizVel = 0;
        }

        else
        {
            btnLeft.SetActive(true);
            btnLeft1.SetActive(false);
        }

        // This mirrors the slider1 logic for the right button.
        if (other.gameObject.tag == "slider2")
        {
            horizVel = 0;
            btnRight.SetActive(false);
            btnRight1.SetActive(true);
        }

        else
        {
            btnRight.SetActive(true);
            btnRight1.SetActive(false);
        }

    }

    IEnumerator hidePoinPart()
    {
        yield return new WaitForSeconds(1);
        PointPart.SetActive(false);
    }

    IEnumerator RunAnim()
    {
        yield return new WaitForSeconds(1.5f);
        GetComponent<Animation>().CrossFade("horse_galloping");
    }



    /// <summary>
    /// This runs once per boost. Setting NormalSpeed makes the next Update restore forward speed to
    /// 30, and clearing TriggerOff makes obstacles count again.
    /// </summary>
    IEnumerator MoveFast()
    {
        yield return new WaitForSeconds(10);
        Booster.Stop();
        DescSpeed = false;
        Incrspeed = false;
        NormalSpeed = true;
        ImgBoost2.SetActive(false);
        ImgBoost3.SetActive(false);
        GlobalData.LBoost = false;
        PowerImg1.SetActive(false);
        PowerImg2.SetActive(false);
        PowerImg3.SetActive(false);
        TriggerOff = false;
    }

    IEnumerator stopAnim()
    {
        yield return new WaitForSeconds(0f);
        Time.timeScale = 0;
        LFCanvas.SetActive(true);
        RepeatAdd();
        soundoff();

    }

    /// <summary>
    /// LateAdd is raised only on the first call. LateAddR is static and is never cleared here, so
    /// later calls in the same run do nothing.
    /// </summary>
    public void RepeatAdd()
    {
        if (!LateAddR)
        {
            GlobalData.LateAdd = true;
            LateAddR = true;
          
        }
    }
    /// <summary>
    /// Stops the same five sources that Update stops when sound is disabled.
    /// </summary>
    public void soundoff()
    {
        HorseRun.Stop();
        BGSOUND.Stop();
        Booster.Stop();
        Getpoint.Stop();
        HitSound1.Stop();
    }
}
