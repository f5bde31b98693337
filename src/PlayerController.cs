/*
 * Runs the menus, VR mode, a three-second countdown, a 120-second round with an oscillating power
 * meter, and ball shots aimed at the reticle's hit point. Button_Play and Btn_Reply start
 * StartCountDown, which starts StartTimer, which sets startGame and starts PowerProgress.
 * TriggerPulled shoots only while both startGame and the static isplayerReady are true. ShootBall
 * clears isplayerReady, and BallDestroyer sets it again when the ball reaches the floor, so only
 * one ball is in play at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public GameObject BallPrefab;
    public Transform HoopTraget;
    public Transform Player;

    public float Power;

    GameObject currentBall;

    /// <summary>
    /// Assigned in Awake; BallDestroyer reaches the score and the goal particles through it.
    /// </summary>
    public static PlayerController Instance;

    /// <summary>
    /// Static so BallDestroyer can set it without a reference; it is set at the end of the
    /// countdown and cleared by each shot.
    /// </summary>
    public static bool isplayerReady= false;

    /// <summary>
    /// True only between the end of the countdown and the end of the timer; it also keeps
    /// PowerProgress looping.
    /// </summary>
    public bool startGame = false;

    [Serializable]
    public class UiElements
    {
        public Image[] imgPower;
        public Text[] txtScore;
        public Text[] txtTime;
        public Text[] txtCountdown;
    }
    public UiElements UI;


    public GameObject Mainscreen;

    public GameObject HelpScreen;

    public Image img_btnsound;

    public Sprite[] spr_sound;

    void Awake()
    {
        startGame = false;
        Instance = this;
    }

    void Start()
    {
        GvrViewer.Instance.VRModeEnabled = false;
        
    }


    #region Button Events

    public void Button_Play()
    {
       
        Mainscreen.SetActive(false);
        GvrViewer.Instance.VRModeEnabled = true;
        StartCoroutine(StartCountDown());
        _Score = 0;
    }

    public void Button_Help()
    {

        SoundController.Instance.play_Clicksound();
        HelpScreen.SetActive(true);
    }

    public void Button_CloseHelp()
    {

        SoundController.Instance.play_Clicksound();
        HelpScreen.SetActive(false);
    }

    public void Button_Rate()
    {
        SoundController.Instance.play_Clicksound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.vr.basketball");
    }

    /// <summary>
    /// A volume of exactly zero counts as muted; sprite 1 shows sound on and sprite 0 shows muted.
    /// The click plays after the change, so it is silent when muting.
    /// </summary>
    public void Button_Sound()
    {
        if (AudioListener.volume == 0)
        {
            AudioListener.volume = 1;            
            img_btnsound.sprite = spr_sound[1];
        }
        else
        {
            AudioListener.volume = 0;
            img_btnsound.sprite = spr_sound[0];
        }
       
            SoundController.Instance.play_Clicksound();
        
    }

  

    #endregion

    public void button_Home()
    {
        SoundController.Instance.play_Clicksound();

        GvrViewer.Instance.VRModeEnabled = false;   
        // Stopping every coroutine halts the countdown, timer and power meter mid-run, so the
        // countdown texts are hidden and startGame is cleared here by hand.
        StopAllCoroutines();
        UI.txtCountdown[0].gameObject.SetActive(false);
        UI.txtCountdown[1].gameObject.SetActive(false);

        startGame = false;
        GameResultPopup.SetActive(false);
        UI.txtTime[0].text = "02:00";
        GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
        Mainscreen.SetActive(true);
    }

    void OnEnable()
    {
        GvrViewer.Instance.OnTrigger += TriggerPulled;
        GvrViewer.Instance.OnBackButton += OnBackButton;
        _Score = 0;
    }

    void OnBackButton()
    {
        // On the main screen the back button does nothing here; Update's Escape handling quits
        // instead.
        if (!Mainscreen.activeSelf)
        {
            button_Home();
            Debug.Log("HOME");
        }

    }

    void TriggerPulled()
    {

        if (startGame && isplayerReady)
        {


            Debug.Log("Trigger pooled");
            ShootBall();
        }


    }

    IEnumerator StartCountDown()
    {
        UI.txtCountdown[0].gameObject.SetActive(true);
        UI.txtCountdown[1].gameObject.SetActive(true);

        // Shows 3, 2 and 1 for one second each, then starts the round.
        countdown = 3;
        while (countdown > 0)
        {
            UI.txtCountdown[0].text = countdown + "";
            UI.txtCountdown[1].text = countdown + "";
            countdown--;
            yield return new WaitForSeconds(1);
        }
        UI.txtCountdown[0].gameObject.SetActive(false);
        UI.txtCountdown[1].gameObject.SetActive(false);
        StartCoroutine(StartTimer());
        isplayerReady = true;
    }

    int countdown;
    float timer;
    int minutes;
    int seconds;
    public ParticleSystem ps_Goal;

    IEnumerator StartTimer()
    {
        startGame = true;

        StartCoroutine(PowerProgress());

        timer = 120;

        // The timer is decremented before it is shown, so the first display is 01:59 (119 gives 1
        // minute, 59 seconds) and 00:00 stays for one second before the result popup, 120 seconds
        // in all.
        while (timer> 0)
        {
             timer--;

            minutes = (int)(timer / 60);
            seconds=(int)(timer % 60);

            UI.txtTime[0].text = string.Format("{0:00} : {1:00} ", minutes, seconds);
            yield return new WaitForSeconds(1);
        }

        Debug.Log("GameResult");
        startGame = false;

        GameResultPopup.SetActive(true);

    }

    IEnumerator PowerProgress()
    {

        while (startGame)
        {
            // PingPong over Time.time times 0.5 climbs from 0 to 1 in two seconds and falls back,
            // and both power images show the same value.
            Power = Mathf.PingPong(Time.time * .5f, 1);
            UI.imgPower[0].fillAmount = UI.imgPower[1].fillAmount = Power;
            yield return new WaitForEndOfFrame();
        }
    }

    int Score;
    public int _Score
    {
        get
        {
            return Score;
        }
        set
        {

            Score = value;
            // Only the first score text is refreshed.
            UI.txtScore[0].text = string.Empty + Score;
        }
    }


    public GameObject GameResultPopup;
    

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && Mainscreen.activeSelf)
        {
            Application.Quit();
            Debug.Log("EXIT");
        }
    }

    void ShootBall()
    {
        // A zero intersection is taken to mean the reticle hits nothing, so no ball is thrown.
        if (GvrReticle.IntersectionPosition != Vector3.zero)
        {
            Vector3 hitpoint = GvrReticle.IntersectionPosition;

            Vector3 velocity = BallisticVelocity(hitpoint, 40f);

            // A target too far below gives a negative root in BallisticVelocity; the shot is then
            // skipped and isplayerReady stays true.
            if (float.IsNaN(velocity.x) || float.IsNaN(velocity.y) || float.IsNaN(velocity.z))
            {
                Debug.Log("velocity="+velocity);
                return;
            }

            SoundController.Instance.PlayShootBall();
            CreateBall();
            // VelocityChange ignores the ball's mass, and the factor Power + 0.2 runs from 0.2 to
            // 1.2, so the exact ballistic speed needs a power of 0.8.
            currentBall.GetComponent<Rigidbody>().AddForce(velocity * (Power + 0.2f), ForceMode.VelocityChange);
            // Gives a random spin of up to 5 radians per second on each axis.
            currentBall.GetComponent<Rigidbody>().angularVelocity = new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f));
            isplayerReady = false;
        }
    }

    void CreateBall()
    {
        currentBall = Instantiate(BallPrefab, Player.position, Quaternion.identity) as GameObject;
    }



    /// <summary>
    /// Uses the flat-ground range formula v = sqrt(d·g / sin 2a) along a direction tilted up by the
    /// angle. For example, a distance of 10 with no height difference at 40 degrees gives sqrt(10 ×
    /// 9.81 / 0.985), about 9.98.
    /// </summary>
    Vector3 BallisticVelocity(Vector3 target, float angle)
    {
        Vector3 dir = target - transform.position;  // get target direction  
        float h = dir.y;  // get height difference  
        dir.y = 0;  
        float dist = dir.magnitude;  // get horizontal distance  
        float a = angle * Mathf.Deg2Rad;  
        dir.y = dist * Mathf.Tan(a);  // set dir to the elevation angle  
        // A higher target adds h/tan(a) to the range. A target more than dist*tan(a) below makes the
        // root argument negative and the result NaN.
        dist += h / Mathf.Tan(a);  // correct for small height differences  

        float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude / Mathf.Sin(2 * a));  
        return vel * dir.normalized;
    }


   /// <summary>
   /// Restarts the round from the result popup with a new countdown and a zero score, leaving VR
   /// mode and the screens as they are.
   /// </summary>
   public void Btn_Reply()
    {
        GameResultPopup.SetActive(false);
        StartCoroutine(StartCountDown());
        _Score = 0;
    }

}
