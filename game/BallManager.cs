using UnityEngine;
using System.Collections;

[System.Serializable]
public class BallManager : MonoBehaviour
{

#region Editable_Variables
    public GUISkin customSkin; //to show counter
    public Texture2D gaugeBack; //exterior texture
    public Texture2D gaugeFront; //interior texture
    public Attributes_Label textRounds; //rounds count
    public Attributes_Label textLevel;  //level
    public UISlider gaugeLevel; //status bar for the level
    public GaugeBalls gaugeBalls;
    public GameObject ballTemplate; //template of the balls
    public GameObject ballPreviewPhysicsTemplate; //physics based preview
    public GameObject ballPreviewStaticTemplate; //static preview

    public float pointsToLevel = 10000; //points needed to pass to the next level
    public int maxBallsAtStart = 1; //number of balls at start
    public int maxRounds = 10;  //max number of rounds
    public bool keepPollPointsLit;  //keep points arround
    public bool chuaRoundDecrease;
    public int maxPreviewPoints = 10; //max number of preview points in pool game
    public float offsetForward = 2; //offset from cannon when shooting balls
    public float previewTime = 1.0f; //time per trajectory render
    public float previewTimeAccurated = 1.0f; //time per trajectory render
    public float previewPulse = 0.20f; //delay between instantiate preview balls in seconds

    public AudioSource playerPinFirstHit; //audiosource for first hitted pins sound
    public AudioClip pinSoundFirstHit; //sound for first hitted pins effect
    public AudioSource playerPin; //audiosource for hitted pins sound
    public AudioClip pinSound; //sound for hitted pins effect

    public Attributes_Label textPoints; //label for points obtained
    public Attributes_Label textPot;    //label for pot points obtained
    public Attributes_Label textPowerups;    //label for powerups count
    public Attributes_Label textGoldLeft;    //label for gold pins left
    public Animation pathAnim; //board path animation
    public FrameFinish finishScreen;    //finish screen reference

    public TargetAndMessage[] messageOnPinHit; //SendMessage to target when pin is hitted
#endregion

#region Private_Variables
    private FxManager myFxManager;

    private int prevTime = 0;
    private int extraBalls = 0; //extra balls obtained in any way
    private int cueExtraBalls = 0; //extra balls obtained in this round only
    //Used for positioning GUI items
    private Rect rectBallsCount;
    private Rect rectLevelCount;
    private Rect rectBack;
    private Rect rectFront;
    private Rect rectPoints;

    private Vector2 screenScale;
    private Vector3 prevCamPos;
    private float prevZoomSize = 0;
    private GameObject previewContainer; //just for organization purposes
    private bool firstUpdate = true;
    private bool isActivatedPoolPoints = false;
    private float zoomLerp = 0;
    private float newPosLerp = 0;
    //Preview Referencess
    private GameObject bolaPreview;
    private GameObject[] previewPoints;
    //Sound effectd vars
    private float pinSoundPitch = 1;
    //extra stats to be updated at the end of the board
    private ClassBoardExtraStats getExtraStat = new ClassBoardExtraStats();
    //Game Vars
    private int numHittedPins;
    private int prevBallsInGame; //control when a ball goes away
    private int ballsInGame; //control the balls on the table
    private int ballsLaunched; //control the balls on the table
    private int numRounds; //rounds that left to startgame
    private int numRoundsExtra; //extra rounds won playing so far
    private bool levelFinished; //set when the player reach the maximum level
    private int score; //controls the points of the player
    private int remainBallsScore; //points obtained from balls left when level complete
    private int stars;
    private int roundMultiplier = 1; //used t replace the multiplier pin
    private bool showPreview; //control the preview of the shoot trajectory
    #region Pool_Test_Vars
    private int powerUpCounter; //powerups added to the player
    private int currentPot;
    private int scoreDiffPot; //used for gauge info
    private int roundStarterPins; //used for extrahitting pins checking
    private int extraPinCount;  //used for extra cueballs
    private int roundStarterPotStats; //used for extrahitting pins checking
    private int endPot; //points of the silverpool to add at the end
    //Control flags
    private bool flagWaitPosEndRound;
    private bool flagWaitPosExtraBall;
    #endregion
    
    ClassBoardExtraStats boardExtraStats = new ClassBoardExtraStats();

#endregion
#region Globals_Variables
    [System.NonSerialized]
    public static CannonScript objCannon; //used to calculate the force of rolling ball

#endregion
    public virtual void  Awake()
    {
        // All-pins-flagged is cleared here. CustomUpdate waits for it to be set again before the
        // board starts.
        Globals.SetSelectedBoardAllPinsFlagged(false); //Reset the flag, to be activated on the proper place
    }
    public virtual void  Start()
    {
        if(GameObject.Find("FxManager")) myFxManager = (FxManager)GameObject.Find("FxManager").GetComponent("FxManager");
        screenScale = new Vector2(Screen.width / 9.0f, Screen.height / 16.0f);
        if (Globals.IsAdVersion())
        {
           
            rectBallsCount = new Rect(-Screen.width * 0.030f, Screen.width*0.1f, Screen.width*0.15f, Screen.width*0.15f);   //Count Rounds
            rectLevelCount = new Rect(Screen.width*0.88f, Screen.width*0.1f, Screen.width*0.15f, Screen.width*0.15f);  //Count Level
        }
        else
        {
            rectBallsCount = new Rect(-Screen.width * 0.030f, -Screen.width * 0.030f, Screen.width * 0.15f, Screen.width * 0.15f);   //Count Rounds
            rectLevelCount = new Rect(Screen.width * 0.88f, -Screen.width * 0.030f, Screen.width * 0.15f, Screen.width * 0.15f);  //Count Level
        }
        rectBack = new Rect(Screen.width * 0.182f, Screen.height * 0.941f, Screen.width * 0.277f, Screen.height * 0.026f);
        rectFront = new Rect(Screen.width * 0.182f, Screen.height * 0.941f, Screen.width * 0 , Screen.height * 0.026f);
        rectPoints = new Rect(Screen.width * 0.500f, Screen.height * 0.933f, Screen.width * 0.450f, Screen.height * 0.0378f);

        StartGameVars();
        // Layer 8 holds real balls, 9 previews and 10 the hit counters, so preview balls never hit
        // walls, balls or each other.
        Physics.IgnoreLayerCollision(0, 10);//walls and preview
        Physics.IgnoreLayerCollision(8, 9);//balls and preview
        Physics.IgnoreLayerCollision(9, 9);//previews
        Physics.IgnoreLayerCollision(10, 10);//hitcounter and preview

        previewContainer = GameObject.Find("PreviewContainer");
        previewPoints = new GameObject[maxPreviewPoints];
        for (int i = 0; i < maxPreviewPoints; i++)
        {
            // Preview dots are pooled and placed far above the board at y 300 until the path is
            // drawn.
            previewPoints[i] = (GameObject)Instantiate(ballPreviewStaticTemplate, new Vector3(0, 300, 0), Quaternion.identity);
            previewPoints[i].transform.localScale = ballTemplate.transform.localScale;   //Sets the same preview scale to the balls      

            if (previewContainer != null)
                previewPoints[i].transform.parent = previewContainer.transform;
            KillBall kb = (KillBall)previewPoints[i].GetComponent("KillBall");
            if (kb != null)
                Destroy(kb);
            
            previewPoints[i].tag = "BallPreview";
            previewPoints[i].layer = 9; //(9)Ball Preview
            previewPoints[i].active = showPreview;

            //avoid the phisics engine
            if (previewPoints[i].rigidbody != null)
                Destroy(previewPoints[i].rigidbody);
            if (previewPoints[i].collider != null)
                Destroy(previewPoints[i].collider);
        }

        pinSoundPitch = 1;
        //Acess the CueManager
        UpdateMarcadores();
        StartCoroutine("CustomUpdate");
    }
    public virtual void StartGameVars()
    {
		//pool game vars
        powerUpCounter = 0;
        prevBallsInGame = 0;
        ballsInGame = 0;
        ballsLaunched = 0;	//control the balls on the table
		numRounds = maxRounds; //rounds that left to startgame
        numRoundsExtra = 0; //extra rounds won playing so far
        levelFinished = false; //set when the player reach the maximum level
        endPot = 0;   //points of the silverpool to add at the end
        score = 0; //controls the points of the player
        remainBallsScore=0; //points obtained from balls left when level complete
        stars = 0;
        roundMultiplier = 1; //controls the pin multiply
        showPreview = false; //control the preview of the shoot trajectory
        flagWaitPosEndRound = false;    //control the ball routine
        flagWaitPosExtraBall = false;   //control the ball extra routine
        currentPot = 0;
        scoreDiffPot = currentPot;  //used for gauge info
        roundStarterPotStats = currentPot; //used for extrahitting pins checking
        roundStarterPins = 0; //used for extrahitting pins checking
        extraPinCount = 0; //used for extra cueballs
        firstUpdate = true;
        // Setting the flag to true first makes the change check in ActivatePoolPoints pass, so the
        // prizes are really switched off at start.
        isActivatedPoolPoints = true;
        ActivatePoolPoints(false);

        UpdateGUI();
        //I need to clone the boardExtraStats because they contain LOWPOT info
        boardExtraStats = new ClassBoardExtraStats(Globals.GetCurrentBoardExtraStats());
    }
    public virtual void  ApplyExtraStats()
    {
        ClassBoardExtraStats currentStats = new ClassBoardExtraStats();
        if (Globals.IsSelectedLevelBonus())
        {
        }
        //just copies the extr  stats
        currentStats.highMultiplierRound = getExtraStat.highMultiplierRound;
        currentStats.highPotWithMutiplier = getExtraStat.highPotWithMutiplier;
        currentStats.highPotValueGatheredRound = getExtraStat.highPotValueGatheredRound;
        // A low pot from this session replaces the stored one only when above zero. Otherwise the
        // cloned board value is kept.
        if (getExtraStat.lowPotValue > 0)
                currentStats.lowPotValue = getExtraStat.lowPotValue;
        else currentStats.lowPotValue = boardExtraStats.lowPotValue;
        currentStats.highPotValue = getExtraStat.highPotValue;
        currentStats.highRoundExtraBallsGained = getExtraStat.highRoundExtraBallsGained;
        currentStats.highGameExtraBallsGained = getExtraStat.highGameExtraBallsGained;
        currentStats.highExtraRoundsGained = getExtraStat.highExtraRoundsGained;
        // Totals add this session to the stored board stats. The high values come from this
        // session only.
        currentStats.totalRoundsPlayed = boardExtraStats.totalRoundsPlayed + getExtraStat.totalRoundsPlayed;
        currentStats.totalExtraBallsGained = boardExtraStats.totalExtraBallsGained + getExtraStat.totalExtraBallsGained;
        currentStats.totalExtraRoundsGained = boardExtraStats.totalExtraRoundsGained + getExtraStat.totalExtraRoundsGained;
        //try to update hitted pins
        currentStats.hittedCommon = boardExtraStats.hittedCommon + getExtraStat.hittedCommon;
        currentStats.hittedTarget = boardExtraStats.hittedTarget + getExtraStat.hittedTarget;
        currentStats.hittedMultiplier = boardExtraStats.hittedMultiplier + getExtraStat.hittedMultiplier;
        currentStats.hittedSpecial = boardExtraStats.hittedSpecial + getExtraStat.hittedSpecial;
        currentStats.hittedBonus = boardExtraStats.hittedBonus + getExtraStat.hittedBonus;
        //try to update times played til end
        currentStats.timesPlayedTilEnd = boardExtraStats.timesPlayedTilEnd + getExtraStat.timesPlayedTilEnd;
        //try to update times win
        currentStats.timesWin = boardExtraStats.timesWin + getExtraStat.timesWin;
        // Tutorial boards never write their stats.
        if(!Globals.IsSelectedBoardTutorial())
            Globals.SetCurrentBoardExtraStatsBetter(currentStats);
    }
    public virtual GameObject NewBall(GameObject launcher, double forceThrow)
    {
        GameObject instance = null;
        if (CanThrowNewBall() && launcher != null)
        {
            Globals.SetAppScreenCanDarken(false);
            ballsInGame ++;
            ballsLaunched ++;
            UpdateRemainingBalls();
            if (ballTemplate != null)
            {
                Vector3 ballPosition = new Vector3();
                ballPosition = launcher.transform.position;
                ballPosition = ballPosition + launcher.transform.forward * offsetForward;
                instance = (GameObject)Instantiate(ballTemplate, ballPosition, Quaternion.identity);
                instance.tag = "Ball";
                instance.layer = 8; //Ball
                if (forceThrow > 0)
                {
                    Rigidbody instanceRigidbody = (Rigidbody) instance.GetComponent(typeof (Rigidbody));
                    instanceRigidbody.AddForce(launcher.transform.forward*(float) forceThrow, ForceMode.Impulse);
                }
            }
        }
        return instance;
    }
    public virtual IEnumerator NewPreviewBall(GameObject launcher, double forceThrow, bool accurated)
    {
        if (launcher != null)
        {
            if (!accurated)
            {
                if (objCannon == null)
                    objCannon = (CannonScript) launcher.GetComponent("CannonScript");
                // Converts the cannon angle from degrees to radians, turned by -90 degrees so the
                // Cos and Sin below give the sideways and upward parts of the shot.
                float angle = (objCannon.GetAngle() - 90)*Mathf.Deg2Rad;
                float deltaTime = 0;
                for (int i = 0; i < maxPreviewPoints; i++)
                {
                    // An impulse divided by mass gives the starting speed, the same change in
                    // speed the real ball gets from AddForce with ForceMode.Impulse in NewBall.
                    float vel = (float) forceThrow/ballTemplate.rigidbody.mass;
                    // The arc uses this fixed gravity value, not the physics settings, so the dots
                    // follow the real ball only while the two agree.
                    float gravity = 20f;
                    float x = vel*deltaTime*Mathf.Cos(angle);
                    float y = vel*deltaTime*Mathf.Sin(angle) - 0.5f*gravity*Mathf.Pow(deltaTime, 2);
                    // Depth follows height, scaled by the parent's tilt around x, so the dots stay
                    // on a tilted board.
                    float z = y*Mathf.Sin(launcher.transform.parent.localEulerAngles.x*Mathf.Deg2Rad);
                    if (previewPoints.Length > i)
                        previewPoints[i].transform.position = new Vector3(x, y, z) + launcher.transform.position +
                                                              launcher.transform.forward*offsetForward;
                    // Each dot is a fixed step further along the flight. With previewTime 1.0 and
                    // 10 points the step is 0.1 s, so the dots cover 0 to 0.9 s.
                    deltaTime += previewTime/maxPreviewPoints; //precisa balancear este tempo de bola previw intervalado com tempo da bola real, vinculo implicito
                }
                yield break;
            }
            GameObject instance = null;
            //Accurated Physics based calculations 
            if (System.Environment.TickCount - prevTime < 0) prevTime = System.Environment.TickCount; //reevaluate prev time
            //Instance balls in preview mode			
            if ((System.Environment.TickCount - prevTime) >= previewPulse*1000)  //previewPulse*1000
            {
                prevTime = System.Environment.TickCount;
                if (ballTemplate != null)
                {
                    Vector3 ballPosition = new Vector3();
                    ballPosition = launcher.transform.position;
                    ballPosition = ballPosition + launcher.transform.forward * offsetForward;
                    instance = (GameObject) Instantiate(ballPreviewPhysicsTemplate, ballPosition, Quaternion.identity);
                    // The preview copies collider and rigidbody settings from the real ball
                    // template so its bounces match a real shot.
                    SphereCollider srcCollider = (SphereCollider) ballTemplate.GetComponent(typeof (SphereCollider));
                    //Shares parameters
                    instance.transform.localScale = ballTemplate.transform.localScale;
                    instance.collider.sharedMaterial = srcCollider.sharedMaterial;
                    ((SphereCollider) instance.GetComponent(typeof (SphereCollider))).radius = srcCollider.radius;
                    ((SphereCollider) instance.GetComponent(typeof (SphereCollider))).center = srcCollider.center;
                    instance.rigidbody.mass = ballTemplate.rigidbody.mass;
                    instance.rigidbody.drag = ballTemplate.rigidbody.drag;
                    instance.rigidbody.angularDrag = ballTemplate.rigidbody.angularDrag;
                    instance.rigidbody.useGravity = ballTemplate.rigidbody.useGravity;
                    instance.rigidbody.isKinematic = ballTemplate.rigidbody.isKinematic;
                    instance.rigidbody.interpolation = ballTemplate.rigidbody.interpolation;
                    instance.rigidbody.collisionDetectionMode = ballTemplate.rigidbody.collisionDetectionMode;
                    instance.rigidbody.constraints = ballTemplate.rigidbody.constraints;
                    //Especific Parameters
                    if (previewContainer != null) instance.transform.parent = previewContainer.transform;
                    if ((Renderer) instance.GetComponent(typeof (Renderer)))
                    {
                        Renderer r = (Renderer) instance.GetComponent(typeof (Renderer));
                        r.enabled = true;
                    }
                    if ((ParticleEmitter) instance.GetComponent(typeof (ParticleEmitter)) != null)
                    {
                        ParticleEmitter pe = (ParticleEmitter) instance.GetComponent(typeof (ParticleEmitter));
                        pe.enabled = false;
                    }
                    // The KillBall script is removed so a preview ball never reaches ball
                    // bookkeeping. Its "BallPreview" tag would also make KillBall(GameObject) skip
                    // the counter.
                    var iscript = (KillBall) instance.GetComponent("KillBall");
                    if (iscript != null)
                        Destroy(iscript);
                    instance.tag = "BallPreview";
                    instance.layer = 9; //Ball Preview
                    //force
                    if (forceThrow > 0)
                    {
                        Rigidbody instanceRigidbody = (Rigidbody) instance.GetComponent(typeof (Rigidbody));
                        instanceRigidbody.AddForce(launcher.transform.forward*(float) forceThrow, ForceMode.Impulse);
                    }
                    // Each physics preview ball lives for previewTimeAccurated seconds and is then
                    // destroyed, so at most about previewTimeAccurated / previewPulse of them
                    // exist at once.
                    yield return new WaitForSeconds(previewTimeAccurated);
                    Destroy(instance);
                }
            }
        }
    }
    public virtual void  ShowPreview(bool show)
    {
        if (showPreview != show)
        {
            showPreview = show;
            for (int i=0; i < maxPreviewPoints;i++)
            {
                previewPoints[i].active = show;
            }

        }

    }
    public virtual int GetBallsToLaunch()
    {
        int ballsToLaunch;
        // Launches left this round. For example, 1 at start plus 2 extra with 1 launched gives 2.
        ballsToLaunch = maxBallsAtStart+extraBalls-ballsLaunched;
        return ballsToLaunch;
    }
    public virtual void  UpdateRemainingBalls()
    {
        int ballsLeft;
        ballsLeft = maxBallsAtStart+extraBalls-ballsLaunched;
        gaugeBalls.UpdateGauge(ballsLeft);
		//send a message to gauge, so it can update its status
    }
	//My private coroutine because we need a custom method to handle the start
    public virtual IEnumerator CustomUpdate()
    {
        while (true)
        {
            // Runs once per board, and only after the level has loaded, all pins are flagged and
            // Globals reports ready. That is when the path animation and counters start.
            if (firstUpdate && !Application.isLoadingLevel && Globals.GetSelectedBoardAllPinsFlagged() && Globals.IsReadyToPlay())
            {
                firstUpdate = false;
                pathAnim.Play();
                UpdateRemainingBalls(); //Sets the right number of balls
                UpdateGUI();

            }
            // Zoom only while balls are in play, no more can be thrown and the path animation has
            // finished. Holding Fire1 keeps the full view unless a GUI screen or the score screen
            // is showing.
            if (ballsInGame > 0 && !CanThrowNewBall() && !pathAnim.isPlaying && (!Input.GetButton("Fire1") || Globals.IsActiveScreenGUI() || IsShowingScores()) && Globals.IsZoomEnabled())
                {
                    float deltaMean = 0;
                    float deltaMax = 0;
                    GameObject[] objs =GameObject.FindGameObjectsWithTag("Ball");
                    // The bounds start at the camera's rest center (0, 17.8), so with several
                    // balls the framed area always includes that point.
                    Bounds bounds = new Bounds(new Vector3(0, 17.8f, 0), new Vector3(0,0,0)); 
                    if (objs.Length>0)//Just to make shure Bounds will have an valid value
                    {
                        if (objs.Length>1)//more than one ball
                        {
                            foreach(GameObject obj in objs)
                            {
                                bounds.Encapsulate(new Vector3(obj.transform.position.x, obj.transform.position.y, 0));
                            }

                            deltaMean = bounds.center.x;
                            deltaMax = bounds.center.y;
                        }
                        else//Use the ball alone
                        {
                            deltaMean = objs[0].transform.position.x;
                            deltaMax = objs[0].transform.position.y;
                        }
                    }
     
                    // The zoom size stays between 12 and the rest size 17.8. For example, balls
                    // spread 14 units wide give 14 + 2 = 16.
                    float newOrtho = 12;
                    if (bounds.size.x > 12)
                        newOrtho = Mathf.Clamp(bounds.size.x + 2, 12, 17.8f);

                    // A tall spread can only zoom further out. For example, a height of 16 gives
                    // 16 / 2 + 6 = 14, which is used only if it beats the width result.
                    if(bounds.size.y>12)
                   if(bounds.size.y/2+6 > newOrtho)
                    newOrtho=Mathf.Clamp(bounds.size.y/2+6, 12,17.8f);
                    // When a ball is added or removed, the blend restarts from the camera's
                    // current position and size, so the view never jumps.
                    if (prevBallsInGame != ballsInGame)
                    {
                        newPosLerp = 0;
                        prevBallsInGame = ballsInGame;
                        prevCamPos = Camera.main.transform.position;
                        prevZoomSize = Camera.main.orthographicSize;
                    } 
                    
                    // zoomLerp fades in from the rest size 17.8. newPosLerp moves from the size
                    // saved when the ball count last changed to the new target.
                    Camera.main.orthographicSize = Mathf.Lerp(17.8f, Mathf.Lerp(prevZoomSize, newOrtho, newPosLerp), zoomLerp);
               
                    
                    // zoomA is 1 at the closest zoom (12) and 0 at the rest size (17.8). For
                    // example, 14.9 gives 0.5.
                    float zoomA = (17.8f - newOrtho) / 5.8f;

                    // The camera center is clamped by zoomA so the framed area never leaves the
                    // rest view. At zoomA 1, x stays within plus or minus 2.9 and y within 12 to
                    // 23.6.
                    float camMeanX = Mathf.Lerp(0, Mathf.Clamp(deltaMean, -2.9f*zoomA, 2.9f*zoomA), zoomLerp);
                    float camMeanY = Mathf.Lerp(17.8f, Mathf.Clamp(deltaMax, 17.8f - 5.8f*zoomA, 17.8f + 5.8f*zoomA), zoomLerp);

                    //this line drives the smooth between current and target position
    
                    Camera.main.transform.position = Vector3.Lerp(prevCamPos, new Vector3(camMeanX, camMeanY, -50), newPosLerp);
                    
                }
                else //Keep orthographicSize constant
                {
                    // Resetting zoomLerp makes the next zoom fade in from the full view again.
                    zoomLerp = 0;
                    Camera.main.orthographicSize = 17.8f;
                    Camera.main.transform.position = new Vector3(0, 17.8f, -50);
                }
            yield return null;
        }
    }
    /// <summary>
    /// Both blend factors grow by 0.01 per fixed step, so a full blend takes 100 fixed steps. They
    /// may end slightly above 1, which Lerp clamps.
    /// </summary>
    public virtual void  FixedUpdate()
    {
        //controls the preview cannon smooth zoom
        if (newPosLerp < 1)
            newPosLerp += 0.01f;
        
        if (zoomLerp < 1)
            zoomLerp += 0.01f;
        
    }
    public virtual void  UpdateMarcadores()
    {
        if (CueManager.GetInstance() != null) CueManager.GetInstance().UpdateMultiplier(roundMultiplier);
    }
    public virtual void  SetMaxRounds(int value)
    {
        maxRounds = value;
        // This also resets the rounds left, so call it before play starts.
        numRounds = value;
    }
    public virtual bool  IsLevelFinished()
    {
        return levelFinished;
    }
    public virtual int  GetRemainBallsScore()
    {
        return remainBallsScore;
    }
    public virtual int  GetScore()
    {
        return score;
    }
    public virtual int  GetEndPot()
    {
        return endPot;
    }
    /// <summary>
    /// The pot value is multiplied by the round multiplier. For example, 50 at multiplier 3 adds
    /// 150, and 150 is kept if it is the highest so far.
    /// </summary>
    public virtual void  AddEndPot(int value)
    {
        endPot += value*roundMultiplier;
        if (getExtraStat.highPotWithMutiplier < value * roundMultiplier)
            getExtraStat.highPotWithMutiplier = value * roundMultiplier;
    }
    public virtual void  SetEndPot(int value)
    {
        endPot = value;
    }
    public virtual int  GetPowerUpCounter()
    {
        return powerUpCounter;
    }
    public virtual bool  HasPowerUp()
    {
        return powerUpCounter>0;
    }
    public virtual void  CollectPowerUp()
    {
        powerUpCounter ++;
        textPowerups.text = powerUpCounter+string.Empty;
    }
    /// <summary>
    /// Checking and decreasing happen in one call, so the counter never goes below zero.
    /// </summary>
    public virtual bool  ConsumePowerUp()
    {
		//ask if we have any powerup, and consume it, returning if we have did not consume any if negative
        //we use this aproach instead of a manual check before consuming for not messing up with the counter counter
        if (powerUpCounter > 0)
        {
            powerUpCounter--;
            textPowerups.text = powerUpCounter + string.Empty;
            return true;
        }
        else return false;
    }
    public virtual bool  IsChuaRoundDecrease()
    {
        return chuaRoundDecrease;
    }
    public virtual bool  IsActivatedPoolPoints()
    {
        return isActivatedPoolPoints;
    }
    public virtual void  ActivatePoolPoints(bool activate)
    {
        // With keepPollPointsLit, outside the tutorial, a request to switch off still leaves the
        // prizes on and the flag true.
        if (isActivatedPoolPoints != activate)
            if (!keepPollPointsLit || Globals.IsSelectedBoardTutorial())
            {
                //Get CueManager to turn On/Off points
                if (CueManager.GetInstance() != null) CueManager.GetInstance().PrizesOnOff(activate);
                isActivatedPoolPoints = activate;
            }
            else
            {
                //Get CueManager to turn On points
                if (CueManager.GetInstance() != null) CueManager.GetInstance().PrizesOnOff(true);
                isActivatedPoolPoints = true;
            }
    }
    public virtual void  KillBall(GameObject objBall)
    {
        // Only objects tagged "Ball" change ballsInGame. Anything else is just destroyed.
        if (objBall.CompareTag("Ball"))
        {
            Destroy(objBall);
            ballsInGame--;
            // The screen may darken only when no ball is left in play. NewBall switches this off.
            if (ballsInGame <= 0)
            	Globals.SetAppScreenCanDarken(true);
            if (ballsInGame <= 0 && !CanThrowNewBall())
            {
                // The round ends when the last ball is gone and no more can be thrown. While the
                // path animation is playing it waits, unless the level is finished.
                if (!pathAnim.isPlaying || levelFinished)
                    EndRound();
            }
        }
        else
        {
            Destroy(objBall);
        }
    }
    public virtual int  GetBallsInGame()
    {
        return ballsInGame;
    }
    public virtual void  KillPin(GameObject objPin)
    {
		//get the pin and destroy it
        //avoid hitting it again by removing its tag
        objPin.tag=string.Empty;
		//destroy pin at last
        Destroy(objPin);
    }
    public virtual void  BallReset()
    {
        if (pathAnim != null)
            if (!IsBoardFinished())
                pathAnim.Play();

        GameObject[] ballList = null;
        ballList = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject obj in ballList)
        {
            // Each ball cleared by a reset gives one launch back through extraBalls before it is
            // killed, as long as the board is not finished.
            if(!IsBoardFinished()) extraBalls++;
                    KillBall(obj);
        }
        UpdateRemainingBalls(); //Sets the right number of balls
        UpdateGUI();
    }
    public virtual void  ExtraBall(GameObject ball)
    {
        StartCoroutine(PosExtraBall(ball));
        //SoundManager SFX
        myFxManager.SendMessage("OnPreExtraBall", SendMessageOptions.DontRequireReceiver);
    }
    public virtual IEnumerator PosExtraBall(GameObject ball)
    {
        int pins = getExtraStat.hittedCommon + getExtraStat.hittedTarget + getExtraStat.hittedMultiplier + getExtraStat.hittedSpecial + getExtraStat.hittedBonus;
        // Blocks until ReleasePosExtraBall is called. The extra ball is granted only after that.
        flagWaitPosExtraBall = true;
        while (flagWaitPosExtraBall)
            yield return null;
        if(ball!=null)
            if (roundStarterPins != pins && extraPinCount != pins)
            cueExtraBalls ++;//considers only extra cueballs
        extraBalls ++;
        if (ball != null) KillBall(ball);
        UpdateRemainingBalls();
        UpdateGUI();
        if(isActivatedPoolPoints)
            if(CueManager.GetInstance()!=null ) CueManager.GetInstance().PrizesOnOff(true);
        //roundStarterPins = ammount of pins when a ball has been shot
        //points will be checked only if the remainin pins have increased from the last ball fired
        //if the pins have not increased, then this ball fired is not extraball and then should not be N multiplied
        extraPinCount = pins;
    }
    public virtual void  ReleasePosExtraBall()
    {
        flagWaitPosExtraBall =false;
    }
    public virtual void  ExtraRound()
    {
        if (!IsBoardFinished())
        {
            numRoundsExtra++;
            myFxManager.SendMessage("OnExtraRound", SendMessageOptions.DontRequireReceiver );
        }
        UpdateGUI();
    }
    public virtual void  AddToRoundMultiplierSum(int multiplier)
    {
        roundMultiplier += multiplier;
        UpdateMarcadores();
    }
    public virtual void  AddToRoundMultiplierMult(int multiplier)
    {
        roundMultiplier *= multiplier;
        UpdateMarcadores();
    }
    public virtual void  AddToPot(int points)
    {
        // Pot gains use the round multiplier. The gauge then shows the pot gained since the last
        // score change.
        currentPot += points*roundMultiplier;
        textPot.text = currentPot+string.Empty;
        UpdateGainedGauge();
            if(Globals.selectedBoardMaxPins!=null)
                textGoldLeft.text =string.Empty + ( Globals.selectedBoardMaxPins[(int)tPinType.Target] - Globals.selectedBoardHittedPins[(int)tPinType.Target]);
    }
    public virtual int  GetCurrentPot()
    {
        return currentPot;
    }
    public virtual void  AddToScore(int points)
    {
        // Every pointsToLevel crossed gives one extra round. For example, with 10000, going from
        // 9500 to 21000 crosses two levels and gives two extra rounds.
        int previousLevel = Mathf.FloorToInt(score / pointsToLevel);
        score += points * roundMultiplier;
        scoreDiffPot = currentPot;
        int level = Mathf.FloorToInt(score / pointsToLevel);
        for (int i = previousLevel; i < level; i++)
        {
            ExtraRound();
            UpdateGUI();
        }
        UpdateGUI();
    }
    public virtual void  AddToScoreWithoutMultiplier(int points)
    {
        int previousLevel = Mathf.FloorToInt(score / pointsToLevel);
        score += points;
        scoreDiffPot = currentPot;
        int level = Mathf.FloorToInt(score / pointsToLevel);
        for (int i = previousLevel; i < level; i++)
        {
            ExtraRound();
            UpdateGUI();
        }
        UpdateGUI();
    }
    /// <summary>
    /// The raw add skips both the multiplier and the extra-round check. It is used for the
    /// end-of-board bonus.
    /// </summary>
    public virtual void  AddToScoreRawValue(int points)
    {
        score += points;
        scoreDiffPot = currentPot;
        UpdateGUI();
    }
    public virtual bool  CanThrowNewBall()
    {
        // Unlike HaveBallsToLaunch, this also refuses while the path animation is playing.
        bool canThrow = (ballsLaunched < maxBallsAtStart + extraBalls) && (numRounds + numRoundsExtra > 0) && !pathAnim.isPlaying && !levelFinished;
        return canThrow;
    }
    public virtual bool HaveBallsToLaunch()
    {
        return (ballsLaunched < maxBallsAtStart + extraBalls) && (numRounds + numRoundsExtra > 0) && !levelFinished;
    }
    public virtual void  EndRound()
    {
        
        bool pinHitted = false;
        //Remove pins that are marked to be removed after the end of the round
        GameObject toRemove = GameObject.FindWithTag("RemoveAtTheRoundEnd");
        while(toRemove!=null)
        {           
            pinHitted=true;
            KillPin(toRemove);
            toRemove = GameObject.FindWithTag("RemoveAtTheRoundEnd");
        }
        // StartCoroutine runs PosEndRound at once up to its first yield, so flagWaitPosEndRound is
        // already true, and rounds are already decreased, before the Pre messages below are sent.
        StartCoroutine(PosEndRound(pinHitted));         //the order of this line is important
        //sfx
        //works sent message to board. note, we cant do it inside Posendround because flagWaitPosEndRound its already true
        if (levelFinished)
            myFxManager.SendMessage("OnPreEndGameWin", SendMessageOptions.DontRequireReceiver);
        else if (numRounds + numRoundsExtra > 0)
            myFxManager.SendMessage("OnPreEndRound", SendMessageOptions.DontRequireReceiver);
        else
            myFxManager.SendMessage("OnPreEndGameLose", SendMessageOptions.DontRequireReceiver);
    }
    public virtual IEnumerator PosEndRound(bool pinHitted)
    {
        flagWaitPosEndRound = true;
        // && binds tighter than ||, so this reads: a pin was hit, or (keepPollPointsLit or
        // chuaRoundDecrease) outside the tutorial. Only then does a round count as played.
        if (pinHitted || (keepPollPointsLit || chuaRoundDecrease) && !Globals.IsSelectedBoardTutorial())
        {
            if(!levelFinished)
            {
                numRounds --;
                UpdateGUI();
            }

            //update stats
            if (getExtraStat.highMultiplierRound < roundMultiplier)
                getExtraStat.highMultiplierRound = roundMultiplier;
            if (getExtraStat.highPotValueGatheredRound < currentPot - roundStarterPotStats)
                getExtraStat.highPotValueGatheredRound = currentPot - roundStarterPotStats;
            if (getExtraStat.highRoundExtraBallsGained < cueExtraBalls)
                getExtraStat.highRoundExtraBallsGained = cueExtraBalls;

            // This adds to the value instead of replacing it, because it runs once per round.
            getExtraStat.highGameExtraBallsGained = getExtraStat.highGameExtraBallsGained + cueExtraBalls;//note: plus, because this could run more than one time
            getExtraStat.totalExtraBallsGained = getExtraStat.totalExtraBallsGained + cueExtraBalls;
            getExtraStat.totalRoundsPlayed = getExtraStat.totalRoundsPlayed + 1;
            
            // Both values are overwritten with the number of levels crossed so far. With
            // pointsToLevel 10000 and a score of 25000 they become 2.
            getExtraStat.totalExtraRoundsGained =Mathf.FloorToInt(score/pointsToLevel);
            
            getExtraStat.highExtraRoundsGained = Mathf.FloorToInt(score/pointsToLevel);
            getExtraStat.highPotValue = currentPot;

            if (IsBoardFinished())
            {
              getExtraStat.lowPotValue = currentPot;
              getExtraStat.timesPlayedTilEnd = 1;
              if (levelFinished)
                getExtraStat.timesWin = 1;
            }
            if(!Globals.IsSelectedBoardTutorial())
            {
                ApplyExtraStats();
                Globals.SaveCurrentBoardExtraStats();
            }
        } 
		else UpdateGUI(); //if no pin is hitted, but the board grants it to the player, we must update the gui anyway
        //wait flags
        while (flagWaitPosEndRound)
            yield return null;

        //regardless an amount or not. reset vars so they dont affect anything at next shoot!
        if (pinHitted || (keepPollPointsLit || chuaRoundDecrease) && !Globals.IsSelectedBoardTutorial())
        {
            roundStarterPotStats = currentPot;
            //refresh roundstarterpins AFTER updating all stats or we lose track of the actual  ammount of pins
            roundStarterPins = getExtraStat.hittedCommon + getExtraStat.hittedTarget + getExtraStat.hittedMultiplier + getExtraStat.hittedSpecial + getExtraStat.hittedBonus;
            pinSoundPitch = 1; //reset sound pitch
            extraBalls = 0;
            cueExtraBalls = 0;
            ballsLaunched = 0;
            roundMultiplier = 1; //Resets the proper value
        } 
        else  //fail shoot, here we need to verify if the player lost everything and must try again (a new ball after the task is complete)
        {
             ballsLaunched = 0;
            pinSoundPitch = 1; //reset sound pitch
            extraBalls = 0;
            cueExtraBalls = 0;
            roundMultiplier = 1;
        }
        // Once the level is finished, the round labels and gauge are left as they are.
        if(!levelFinished)
            UpdateGUI();
        ActivatePoolPoints(false);
		//game verifications
        if (levelFinished)
        {
            myFxManager.SendMessage("OnEndGameWin", SendMessageOptions.DontRequireReceiver );
             LevelFinish();
        }
        else if (numRounds + numRoundsExtra > 0)
        {
            myFxManager.SendMessage("OnEndRound", SendMessageOptions.DontRequireReceiver);
            pathAnim.Play();
            UpdateRemainingBalls();
            UpdateMarcadores();
        }
        else
        {
            myFxManager.SendMessage("OnEndGameLose", SendMessageOptions.DontRequireReceiver);
            LevelFinish();
        }
        
        
    }
    public virtual void  ReleasePosEndRound()
    {
        flagWaitPosEndRound =false;
    }
    public virtual int  TotalRounds()
    {
        return numRounds+numRoundsExtra;
    }
    public virtual int  NumRoundIsPlaying()
    {
        // With maxRounds 10 and 10 rounds left this gives 1, the first round.
        return (maxRounds - numRounds) + 1;
    }
    public virtual int  GetRoundMultiplier()
    {
        return roundMultiplier;
    }
    public virtual bool  IsBoardFinished()
    {
        // The board is finished when no rounds are left, counting extra rounds, or when the level
        // is done.
        bool finished = numRounds+numRoundsExtra <= 0;
        if (!finished)
        {
            finished = levelFinished;
        }
        return finished;
    }
    public virtual bool  IsShowingScores()
    {
        return finishScreen.IsShowingScores();
    }
    public virtual void  ShowScores()
    {
        if (!finishScreen.IsShowingScores())
            finishScreen.DoReport(score, 0);
    }
    public virtual void  CloseScores()
    {
        if (finishScreen.IsShowingScores())
            finishScreen.Close();
    }
    public virtual void  LevelFinish()
    {
        if(Globals.selectedBoardHittedPins[(int)tPinType.Target] == Globals.selectedBoardMaxPins[(int)tPinType.Target])    //verify if player pinned all gold pin
        {//Mantra achievement
        
        // The mantra flag is true only when exactly one regular round has been used.
        bool mantra = (numRounds == (maxRounds-1));
            AchievementsManager.ProcessAchievementsEndBoard(mantra);
        // Each round left, extra ones included, is worth Globals.scoreRemainBall. For example, at 2000
        // 3 rounds left add 6000.
        remainBallsScore = (numRounds + numRoundsExtra)*Globals.scoreRemainBall;
        AddToScoreRawValue(remainBallsScore);
        finishScreen.DoFinalReport(score, (maxRounds - numRounds) + 1, stars);
      }
        else
            finishScreen.DoFinalReport(score, 255, 0);
    }
    /// <summary>
    /// Setting levelFinished makes the next EndRound and PosEndRound take the win path.
    /// </summary>
    public virtual void  LevelDone()
    {
		//just to turn off the uiprizeall
        levelFinished = true;
        if (CueManager.GetInstance() != null)
            CueManager.GetInstance().ShowFinalPrize(true);
    }
    public virtual void  UpdateGUI()
    {
        if (!levelFinished)
        {
            if (textRounds != null)
				textRounds.text=(maxRounds-numRounds+1).ToString()+" / "+(numRounds+numRoundsExtra).ToString();
            if (textLevel != null)
                textLevel.text=(Mathf.FloorToInt(score / pointsToLevel)).ToString();
            if (gaugeLevel!=null)
                //we test the flagWaitPosEndRound because we wanna avoid gauge updating while the hit pin boom is moving the gauge
                if (!flagWaitPosEndRound)
                     UpdateGainedGauge();
        }
        textPoints.text = score+string.Empty;
            if(Globals.selectedBoardMaxPins!=null)
                textGoldLeft.text =string.Empty+( Globals.selectedBoardMaxPins[(int)tPinType.Target] - Globals.selectedBoardHittedPins[(int)tPinType.Target]);
    }
    public virtual void  UpdateGainedGauge()
    {
        // Shows progress inside the current level. For example, a score of 12500 with no new pot
        // gives 2500 / 10000 = 0.25.
        gaugeLevel.sliderValue = ((score + (currentPot - scoreDiffPot)) % pointsToLevel)/pointsToLevel;
    }
    public virtual void  OFF_OnGUI()
    {

       GUI.skin = customSkin; //sets the skin to de gui text

        GUI.Box(rectBallsCount, "Rounds\n"+(numRounds+numRoundsExtra));
        GUI.Box(rectLevelCount, "Level\n" + Mathf.FloorToInt(score / pointsToLevel));
    }
    public virtual int  HittedPins()
    {
        return getExtraStat.hittedCommon + getExtraStat.hittedTarget + getExtraStat.hittedMultiplier + getExtraStat.hittedSpecial + getExtraStat.hittedBonus;
    }
    public virtual void  DoPinHit(ObjPin objPin)
    {
		//Hit a pin and Sends the proper report
        if (!objPin.getHit())
        { 
            numHittedPins++;
            ActivatePoolPoints(true);
            // The first pin hit of a board counts as one game started, except in the tutorial.
            if (!Globals.IsSelectedBoardTutorial() && numHittedPins == 1)
                Globals.IncCurrentBoardTimesGameStarted();
            
            #region Stats_up
                tPinType tipo = objPin.pinType;
                if (tipo == tPinType.Common)
                    getExtraStat.hittedCommon = getExtraStat.hittedCommon + 1;
                else if (tipo == tPinType.Target)
                    getExtraStat.hittedTarget = getExtraStat.hittedTarget + 1;
                else if (tipo == tPinType.Multiplier)
                    getExtraStat.hittedMultiplier = getExtraStat.hittedMultiplier + 1;
                else if (tipo == tPinType.Special)
                    getExtraStat.hittedSpecial = getExtraStat.hittedSpecial + 1;
                else if (tipo == tPinType.Bonus)
                    getExtraStat.hittedBonus = getExtraStat.hittedBonus + 1;
            #endregion
        }
        foreach(TargetAndMessage tam in messageOnPinHit)
            tam.target.SendMessage(tam.message,objPin,SendMessageOptions.DontRequireReceiver);
    }
}
