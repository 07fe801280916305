/*
 * Runs one level of a grid puzzle: LoadLevel turns the level's integer grid from linkLevelsData
 * into tile objects in createdLand and spawns the hero, Update turns input into a new pose and
 * anchor cell, and UpdateAnimation plays the matching frame array. When a sequence ends,
 * NormalizeCube snaps the hero to its cell, CheckGameOver fires tile effects (stars, bridges,
 * teleports, glass) and tests for a fall, and CheckWin tests the finish. Tile behaviour is keyed
 * on each object's name, so CheckIf, ActivateStarBoom and RestartLevel depend on the names that
 * LoadLevel and the bridge methods assign. Input, timer and animation advance only while
 * linkMenu.menuState is InActive.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;

/// <summary>
/// Series of checkers if platformas exist
/// </summary>
public class Logic : MonoBehaviour
{
    #region  Link
        /// <summary>
    /// steps to level stars
    /// </summary>
    public int steps;
    /// <summary>
    /// Link to level data
    /// </summary>
    public LevelsData linkLevelsData;
    /// <summary>
    /// Link to tools
    /// </summary>
    public Tools linkTools;
    /// <summary>
    /// Link to background
    /// </summary>
    public GameObject bgPlane;
    /// <summary>
    /// Link to win menu prefab
    /// </summary>
    public GameObject prefabLevelWinMenu;
    /// <summary>
    /// Link to star prefab
    /// </summary>
    public GameObject prefabStarsBoom;

    /// <summary>
    /// Instantiated by LoadLevel for cells coded 1 and for cells coded -20 to -29, which
    /// ActivateTeleportator uses as teleport destinations; both get a "land" name that no CheckIf
    /// test matches.
    /// </summary>
    public GameObject prefabLandBlock;
    /// <summary>
    /// Used for cells coded 6; the object is named "Star", which CheckGameOver matches, and
    /// ActivateStarBoom renames it "StarOff" once it is eaten.
    /// </summary>
    public GameObject prefabLandBlockStar;
    /// <summary>
    /// Used for cells coded 2 or -2; only the first 2 in LoadLevel's row-by-row scan becomes
    /// startX/startY.
    /// </summary>
    public GameObject prefabLandBlockStart;
    /// <summary>
    /// Used for cells coded 3 or -3; only the first 3 found becomes finishX/finishY, the cell
    /// CheckWin compares with.
    /// </summary>
    public GameObject prefabLandBlockFinish;

    /// <summary>
    /// Used for codes 10 to 19 and named "YB"; the hero must cover only YB cells for CheckGameOver
    /// to call ActivateGreenBridge.
    /// </summary>
    public GameObject prefabLandBlockYellowButton;
    /// <summary>
    /// Spawned by ActivateGreenBridge at cells whose code is the negative of the pressed YB code,
    /// and named "landG" plus the cell so RestartLevel can find and remove it.
    /// </summary>
    public GameObject prefabLandBlockYellowBridge;
    /// <summary>
    /// Used for codes 20 to 29 and named "YT"; a covered YT cell sends the hero to the first cell
    /// coded with the negated value.
    /// </summary>
    public GameObject prefabLandBlockYellowTeleport;
 
    /// <summary>
    /// Used for codes 30 to 39 and named "GB"; each covered GB cell toggles bridges through
    /// ActivateBlueBridge.
    /// </summary>
    public GameObject prefabLandBlockGreenButton;
    /// <summary>
    /// Created or destroyed by ActivateBlueBridge and named "landB" plus the cell; RestartLevel
    /// destroys every one of them.
    /// </summary>
    public GameObject prefabLandBlockGreenBridge;

    /// <summary>
    /// Used for codes 4 and 5, both named "GS"; a Flat hero covering four GS cells triggers
    /// FallOffGlass.
    /// </summary>
    public GameObject prefabLandGlass;
    /// <summary>
    /// Hero prefab
    /// </summary>
    public GameObject prefabHero;

    #endregion

    #region Anims

    /// <summary>
    /// Still textures that NormalizeCube applies for the current pose once no sequence is running.
    /// </summary>
    public Texture heroStand;
    public Texture heroFlat;
    public Texture heroXRotated;

    /// <summary>
    /// Frame sequences for moves, chosen by currentAnimation; UpdateAnimation shows one frame per
    /// tick and ends the sequence on the last index, so each array needs at least one frame.
    /// </summary>
    public Texture[] animStand2Flat;
    public Texture[] animFlat2Stand;
    public Texture[] animStand2StandRight;
    public Texture[] animStand2StandLeft;
    public Texture[] animFlat2XRotated;
    public Texture[] animxRotated2Flat;
    public Texture[] animxRotated2xRotatedUp;
    public Texture[] animxRotated2xRotatedDown;
    public Texture[] animxFlat2StandDown;
    public Texture[] animxStand2FlatUp;
    public Texture[] animxRotated2FlatLeft;
    public Texture[] animxRotated2FlatRight;

    /// <summary>
    /// Teleport pairs: when an in-sequence ends, UpdateAnimation switches to the matching Out
    /// sequence, and the hero appears at its new cell between the two.
    /// </summary>
    public Texture[] animTeleportFlat;
    public Texture[] animTeleportStand;
    public Texture[] animTeleportXRotated;
    public Texture[] animTeleportFlatOut;
    public Texture[] animTeleportStandOut;
    public Texture[] animTeleportXRotatedOut;
    /// <summary>
    /// Played after a fall or a glass break; when one ends with Restart set, RestartLevel puts the
    /// hero back on the start cell.
    /// </summary>
    public Texture[] animGameOverFlat;
    public Texture[] animGameOverStand;
    public Texture[] animGameOverXRotated;
    /// <summary>
    /// Intro sequences started by LoadLevel; Update reads no input until they finish.
    /// </summary>
    public Texture[] animInGameStand;
    public Texture[] animInGameXRotated;
    /// <summary>
    /// Started by CheckWin; on their last frame, with GameWin set, the menu state becomes GameWin
    /// and the hero mesh is hidden.
    /// </summary>
    public Texture[] animLevelWinStand;
    public Texture[] animLevelWinXRotated;

    /// <summary>
    /// Star tile textures: ActivateStarBoom sets the off texture on every child renderer,
    /// RestartLevel puts the on texture back.
    /// </summary>
    public Texture florStarOn;
    public Texture florStarOff;

    #endregion

    /// <summary>
    /// Name level on focus 
    /// </summary>
    public LevelNameObj levelName;
    /// <summary>
    /// Link to menu
    /// </summary>
    public InGameMenu linkMenu;
    /// <summary>
    /// Number of current game level
    /// </summary>
    public int currentLevel = -1;
    /// <summary>
    /// Playground length
    /// </summary>
    public int longX = 10;
    /// <summary>
    /// Playground Width
    /// </summary>
    public int longY = 10;
    /// <summary>
    /// Playfield to create objects
    /// </summary>
    public GameObject[,] createdLand;
    /// <summary>
    /// Link to created character
    /// </summary>
    public GameObject createdHero;
    /// <summary>
    /// Current hero stand
    /// </summary>
    public HeroStand currentHeroStand = HeroStand.Stand;
    /// <summary>
    /// Current index of hero on land
    /// </summary>
    public int currentHeroX, currentHeroY;
    /// <summary>
    /// Start position
    /// </summary>
    public int startX = -1, startY = -1;

    /// <summary>
    /// Last position
    /// </summary>
    public int finishX = -1, finishY = -1;
    /// <summary>
    /// This level is including
    /// </summary>
    public bool GameWin = false;
    /// <summary>
    /// Is gameOver
    /// </summary>
    public bool Restart = false;
    /// <summary>
    /// Time restart scene after game over
    /// </summary>
    public float restartTimer = 2.5f;
    /// <summary>
    /// Link to animation
    /// </summary>
    public HeroAnimation currentAnimation = HeroAnimation.None;
    /// <summary>
    /// FPS animation
    /// </summary>
    public int fpsAnimation = 12;
    /// <summary>
    /// Time passed since the last animation frame
    /// </summary>
    float currentFPSTime;
    /// <summary>
    /// Current index on play
    /// </summary>
    int indexAnimation;
    /// <summary>
    /// Special stars collected on this level
    /// </summary>
    public GameObject[] SpesialStars;

    /// <summary>
    /// Set only by FallOffGlass so that the end of GameOverFlat also calls EndFallGlass to put the
    /// lifted glass tiles back; cleared as soon as that call is made.
    /// </summary>
    private bool upcandyGameOver;

    /// <summary>
    /// Receives "YUMMI" when a star is eaten and the level's name when a level loads.
    /// </summary>
    public HippoComment hippoComment;
    /// <summary>
    /// Init data and components on start
    /// </summary>
    void Awake()
    {
        // Starting the timer at one full frame interval lets the first frame of the first sequence
        // show on the first tick; at 12 fps that interval is 1/12, about 0.083 s.
        currentFPSTime = 1f / fpsAnimation;
        // Two slots for special stars; ActivateStarBoom fills them, GetCollectedSpecialStars
        // counts them, and LoadLevel and RestartLevel clear them.
        SpesialStars = new GameObject[2];
    }

    #region Sounds

    /// <summary>
    /// Game sounds
    /// </summary>
    public AudioClip[] 
        pickStar,
        walkGum,
        boomGum,
        pressBlueButton,
        pressYellowButton,
        pressGreenButton,
        pressCandyUp,
        blowGum;

    /// <summary>
    /// Plays a random clip from the array for the given type. Random.Range with int bounds excludes
    /// the upper bound, so three clips give index 0, 1 or 2; an empty array gives Range(0, 0) = 0
    /// and the index throws, so each array used needs a clip.
    /// </summary>
    public void SoundPlay(SoundType soundType)
    {
        switch (soundType)
        {
            case SoundType.Star:
                // Only the star sound passes a random float between 0.9 and 2 as the second
                // argument; every other type passes 1.
                linkTools.PlayAudioAtPoint(pickStar[UnityEngine.Random.Range(0,pickStar.Length)], UnityEngine.Random.Range(0.9f,2f));
                break;
            case SoundType.Walk:
                linkTools.PlayAudioAtPoint(walkGum[UnityEngine.Random.Range(0, walkGum.Length)],1f);
                break;
            case SoundType.Boom:
                linkTools.PlayAudioAtPoint(boomGum[UnityEngine.Random.Range(0, boomGum.Length)], 1f);  
                break;
            case SoundType.BlueButton:
                linkTools.PlayAudioAtPoint(pressBlueButton[UnityEngine.Random.Range(0, pressBlueButton.Length)], 1f);
                break;
            case SoundType.GreenButton:
                linkTools.PlayAudioAtPoint(pressYellowButton[UnityEngine.Random.Range(0, pressYellowButton.Length)], 1f);
                break;
            case SoundType.YellowButton:
                linkTools.PlayAudioAtPoint(pressGreenButton[UnityEngine.Random.Range(0, pressGreenButton.Length)], 1f);
                break;
            case SoundType.CandyUp:
                linkTools.PlayAudioAtPoint(pressCandyUp[UnityEngine.Random.Range(0, pressCandyUp.Length)], 1f);
                break;                
            case SoundType.BlowGum:
                linkTools.PlayAudioAtPoint(blowGum[UnityEngine.Random.Range(0, blowGum.Length)], 1f);
                break;
        }
    } 

    #endregion

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // The Tools object found by name replaces any inspector value, and it must be in place
        // before LoadLevel, which reads linkTools.saveload and linkTools.backgroundmusic.
        linkTools = GameObject.Find("Tools").GetComponent<Tools>();
        LoadLevel();
    }

    /// <summary>
    /// Seconds played since the last LoadLevel or RestartLevel; it grows only while the menu is
    /// inactive.
    /// </summary>
    public float levelTime;

    /// <summary>
    /// 300 minus the whole seconds in levelTime, held at 0 once it would go negative; CheckWin
    /// saves it and passes it to the win menu.
    /// </summary>
    public int levelScore;

    /// <summary>
    /// Update is called once per frame
    /// and ma new mouse click command
    /// </summary>
    void Update()
    {
        // Any other state, including Tutorial and GameWin set by LoadLevel and UpdateAnimation,
        // freezes the timer, the input and the hero's sequence, since UpdateAnimation is only
        // reached below.
        if (linkMenu.menuState != MenuState.InActive)
        {
            return;
        }
        levelTime += Time.deltaTime;
        // The cast drops the fraction: after 120.7 s the score is 300 - 120 = 180.
        levelScore = 300 - (int)levelTime;
        // Once 300 seconds have passed the score holds at 0 and the else branch, which reads
        // input, is skipped, so the hero can no longer move; a sequence already playing still
        // finishes below.
        if (levelScore <= 0)
        {
            levelScore= 0;
        }
        else
        {
            // Input is read only between sequences, so a move cannot start while a move, intro,
            // teleport, game over or win sequence is playing.
            if (currentAnimation == HeroAnimation.None)
            {
                // The four directions are tested in separate ifs, so two pressed in the same frame
                // both apply, each adding a step and changing pose and cell.
                if (linkTools.input.down)
                {
                    // Each accepted move counts toward steps, which GetCollectedStars compares
                    // with the level's movesToStar thresholds after a win.
                    steps++;
                    SoundPlay(SoundType.Walk);
                    // Down increases X. The anchor (x,y) is the cell all checks measure from:
                    // Stand covers (x,y) and (x,y+1), Flat the square x-1..x by y..y+1, XRotated
                    // (x-1,y) and (x,y). Example: Stand at (3,4) goes down to Flat at (5,4),
                    // covering (4,4), (5,4), (4,5) and (5,5).
                    switch (currentHeroStand)
                    {
                        case HeroStand.Flat:
                            currentHeroStand = HeroStand.Stand;
                            currentAnimation = HeroAnimation.Flat2StandDown;
                            currentHeroX += 1;
                            break;

                        // A Flat square at (5,4) going down becomes Stand at (6,4), covering (6,4)
                        // and (6,5), the row just below the square.
                        case HeroStand.Stand:
                            currentHeroStand = HeroStand.Flat;
                            currentAnimation = HeroAnimation.Stand2Flat;
                            currentHeroX += 2;
                            break;
                        case HeroStand.XRotated:
                            currentHeroStand = HeroStand.XRotated;
                            currentAnimation = HeroAnimation.XRotated2XRotatedDown;
                            currentHeroX += 2;
                            // Cases that call NormalizeCube here move the hero to its new cell at
                            // once; the others stay where they are until the sequence ends and
                            // UpdateAnimation's gotoNone step calls NormalizeCube.
                            NormalizeCube();
                            break;
                    }
                }
                // Up mirrors down with decreasing X: Flat at (5,4) becomes Stand at (3,4),
                // covering (3,4) and (3,5), the row just above the square.
                if (linkTools.input.up)
                {
                    steps++;
                    SoundPlay(SoundType.Walk);
                    switch (currentHeroStand)
                    {
                        case HeroStand.Flat:
                            currentHeroStand = HeroStand.Stand;
                            currentHeroX -= 2;
                            NormalizeCube();
                            currentAnimation = HeroAnimation.Flat2Stand;
                            break;
                        case HeroStand.Stand:
                            currentHeroStand = HeroStand.Flat;
                            currentAnimation = HeroAnimation.Stand2FlatUp;
                            currentHeroX -= 1;
                            NormalizeCube();
                            break;
                        case HeroStand.XRotated:
                            currentHeroStand = HeroStand.XRotated;
                            currentAnimation = HeroAnimation.XRotated2XRotatedUp;
                            currentHeroX -= 2;
                            break;
                    }
                }
                // Right increases Y: Flat at (5,4), covering columns 4 and 5, becomes XRotated at
                // (5,6), covering (4,6) and (5,6).
                if (linkTools.input.right)
                {
                    steps++;
                    SoundPlay(SoundType.Walk);
                    switch (currentHeroStand)
                    {
                        case HeroStand.Flat:
                            currentHeroStand = HeroStand.XRotated;
                            currentAnimation = HeroAnimation.Flat2XRotated;
                            currentHeroY += 2;
                            NormalizeCube();
                            break;

                        // Stand spans two cells along Y, so it keeps its pose and shifts two
                        // columns: (3,4)-(3,5) becomes (3,6)-(3,7).
                        case HeroStand.Stand:
                            currentHeroStand = HeroStand.Stand;
                            currentAnimation = HeroAnimation.Stand2StandRight;
                            currentHeroY += 2;
                            break;

                        // XRotated at (5,6) going right becomes Flat at (5,7), the square over
                        // rows 4-5 and columns 7-8.
                        case HeroStand.XRotated:
                            currentHeroStand = HeroStand.Flat;
                            currentAnimation = HeroAnimation.XRotated2FlatRight;
                            currentHeroY += 1;
                            NormalizeCube();
                            break;
                    }
                }
                // Left mirrors right with decreasing Y.
                if (linkTools.input.left)
                {
                    steps++;
                    SoundPlay(SoundType.Walk);
                    switch (currentHeroStand)
                    {
                        case HeroStand.Flat:
                            currentHeroStand = HeroStand.XRotated;
                            currentAnimation = HeroAnimation.XRotated2FlatLeft;
                            currentHeroY -= 1;
                            break;

                        case HeroStand.Stand:
                            currentHeroStand = HeroStand.Stand;
                            currentAnimation = HeroAnimation.Stand2StandLeft;
                            currentHeroY -= 2;
                            NormalizeCube();
                            break;

                        case HeroStand.XRotated:
                            currentHeroStand = HeroStand.Flat;
                            currentAnimation = HeroAnimation.XRotated2Flat;
                            currentHeroY -= 2;
                            break;
                    }
                }
            }
        }
        // This runs even after the score reaches 0, so a sequence in progress still ends and its
        // cell is still checked.
        if (currentAnimation != HeroAnimation.None)
        {
            UpdateAnimation();
        }
    }
    /// <summary>
    /// Update hero animation
    /// </summary>
    void UpdateAnimation()
    {
        // Set when the current sequence shows its last frame; the shared block at the end then
        // returns the hero to idle and runs the checks.
        bool gotoNone = false;
        currentFPSTime += Time.deltaTime; // update delta time '
        // At most one frame advances per call: at 12 fps the timer must reach 1/12 s, and it then
        // restarts from 0, dropping any excess.
        if (currentFPSTime >= 1f / fpsAnimation)
        {
            currentFPSTime = 0f; // reset delta time

            switch (currentAnimation)
            {
                case HeroAnimation.Stand2Flat:
                    // After each reset indexAnimation is -1, so the first tick shows frame 0; a
                    // 6-frame array shows frames 0 to 5 and ends on 5, about 0.5 s at 12 fps.
                    indexAnimation = (indexAnimation + 1) % animStand2Flat.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animStand2Flat[indexAnimation];
                    if (indexAnimation == animStand2Flat.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.Flat2Stand:
                    indexAnimation = (indexAnimation + 1) % animFlat2Stand.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animFlat2Stand[indexAnimation];
                    if (indexAnimation == animFlat2Stand.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.Stand2StandRight:
                    indexAnimation = (indexAnimation + 1) % animStand2StandRight.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animStand2StandRight[indexAnimation];
                    if (indexAnimation == animStand2StandRight.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.Stand2StandLeft:
                    indexAnimation = (indexAnimation + 1) % animStand2StandLeft.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animStand2StandLeft[indexAnimation];
                    if (indexAnimation == animStand2StandLeft.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.Flat2XRotated:
                    indexAnimation = (indexAnimation + 1) % animFlat2XRotated.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animFlat2XRotated[indexAnimation];
                    if (indexAnimation == animFlat2XRotated.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.XRotated2Flat:
                    indexAnimation = (indexAnimation + 1) % animxRotated2Flat.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animxRotated2Flat[indexAnimation];
                    if (indexAnimation == animxRotated2Flat.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.XRotated2XRotatedUp:
                    indexAnimation = (indexAnimation + 1) % animxRotated2xRotatedUp.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animxRotated2xRotatedUp[indexAnimation];
                    if (indexAnimation == animxRotated2xRotatedUp.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.XRotated2XRotatedDown:
                    indexAnimation = (indexAnimation + 1) % animxRotated2xRotatedDown.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animxRotated2xRotatedDown[indexAnimation];
                    if (indexAnimation == animxRotated2xRotatedDown.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.Flat2StandDown:
                    indexAnimation = (indexAnimation + 1) % animxFlat2StandDown.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animxFlat2StandDown[indexAnimation];
                    if (indexAnimation == animxFlat2StandDown.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.Stand2FlatUp:
                    indexAnimation = (indexAnimation + 1) % animxStand2FlatUp.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animxStand2FlatUp[indexAnimation];
                    if (indexAnimation == animxStand2FlatUp.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.XRotated2FlatRight:
                    indexAnimation = (indexAnimation + 1) % animxRotated2FlatRight.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animxRotated2FlatRight[indexAnimation];
                    if (indexAnimation == animxRotated2FlatRight.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.XRotated2FlatLeft:
                    indexAnimation = (indexAnimation + 1) % animxRotated2FlatLeft.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animxRotated2FlatLeft[indexAnimation];
                    if (indexAnimation == animxRotated2FlatLeft.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;

                // On the teleport-in's last frame the hero goes straight to the Out sequence
                // instead of idling; NormalizeCube then draws it at the cell ActivateTeleportator
                // stored, and CheckGameOver and CheckWin run there, so a landing can eat a star,
                // press a button, teleport again, fall or win.
                case HeroAnimation.TeleportFlat:
                    indexAnimation = (indexAnimation + 1) % animTeleportFlat.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animTeleportFlat[indexAnimation];
                    if (indexAnimation == animTeleportFlat.Length - 1)
                    {
                        // Same reset as the gotoNone block: index -1 so the Out sequence starts at
                        // frame 0, and currentFPSTime ends at 1 so its first frame shows on the
                        // next tick.
                        currentFPSTime = 1f / fpsAnimation;
                        indexAnimation = -1;
                        currentFPSTime = 1f;
                        currentAnimation = HeroAnimation.TeleportFlatOut;
                        NormalizeCube();
                        CheckGameOver();
                        CheckWin();
                    }
                    break;
                case HeroAnimation.TeleportStand:
                    indexAnimation = (indexAnimation + 1) % animTeleportStand.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animTeleportStand[indexAnimation];
                    if (indexAnimation == animTeleportStand.Length - 1)
                    {
                        currentFPSTime = 1f / fpsAnimation;
                        indexAnimation = -1;
                        currentFPSTime = 1f;
                        currentAnimation = HeroAnimation.TeleportStandOut;
                        NormalizeCube();
                        CheckGameOver();
                        CheckWin();
                    }
                    break;
                case HeroAnimation.TeleportXRotated:
                    indexAnimation = (indexAnimation + 1) % animTeleportXRotated.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animTeleportXRotated[indexAnimation];
                    if (indexAnimation == animTeleportXRotated.Length - 1)
                    {
                        currentFPSTime = 1f / fpsAnimation;
                        indexAnimation = -1;
                        currentFPSTime = 1f;
                        currentAnimation = HeroAnimation.TeleportXRotatedOut;
                        NormalizeCube();
                        CheckGameOver();
                        CheckWin();
                    }
                    break;

                case HeroAnimation.TeleportFlatOut:
                    indexAnimation = (indexAnimation + 1) % animTeleportFlatOut.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animTeleportFlatOut[indexAnimation];
                    if (indexAnimation == animTeleportFlatOut.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.TeleportStandOut:
                    indexAnimation = (indexAnimation + 1) % animTeleportStandOut.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animTeleportStandOut[indexAnimation];
                    if (indexAnimation == animTeleportStandOut.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.TeleportXRotatedOut:
                    indexAnimation = (indexAnimation + 1) % animTeleportXRotatedOut.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animTeleportXRotatedOut[indexAnimation];
                    if (indexAnimation == animTeleportXRotatedOut.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;

                // Used both for a fall and for a glass break; EndFallGlass must run before
                // RestartLevel because it finds the glass tiles from currentHeroX/Y, which
                // RestartLevel resets to the start cell.
                case HeroAnimation.GameOverFlat:
                                        indexAnimation = (indexAnimation + 1) % animGameOverFlat.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animGameOverFlat[indexAnimation];
                    if (indexAnimation == animGameOverFlat.Length - 1)
                    {
                        if (upcandyGameOver)
                        {
                            upcandyGameOver = false;
                            EndFallGlass();
                        }
                        gotoNone = true;
                        // Restart is set by CheckGameOver and FallOffGlass; RestartLevel runs here
                        // before the gotoNone block, so that block's checks run on the start cell.
                        if (Restart)
                        {
                            RestartLevel();
                        }
                    }
                    break;
                case HeroAnimation.GameOverStand:
                    indexAnimation = (indexAnimation + 1) % animGameOverStand.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animGameOverStand[indexAnimation];
                    if (indexAnimation == animGameOverStand.Length - 1)
                    {
                        gotoNone = true;
                        if (Restart)
                        {
                            RestartLevel();
                        }
                    }
                    break;
                case HeroAnimation.GameOverXRotated:
                    indexAnimation = (indexAnimation + 1) % animGameOverXRotated.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animGameOverXRotated[indexAnimation];
                    if (indexAnimation == animGameOverXRotated.Length - 1)
                    {
                        gotoNone = true;
                        if (Restart)
                        {
                            RestartLevel();
                        }
                    }
                    break;

                case HeroAnimation.InGameStand:
                    indexAnimation = (indexAnimation + 1) % animInGameStand.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animInGameStand[indexAnimation];
                    if (indexAnimation == animInGameStand.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.InGameXRotated:
                    indexAnimation = (indexAnimation + 1) % animInGameXRotated.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animInGameXRotated[indexAnimation];
                    if (indexAnimation == animInGameXRotated.Length - 1)
                    {
                        gotoNone = true;
                    }
                    break;

                // The win sequence plays once; with GameWin set, its last frame hands control to
                // the win menu and returns without the gotoNone reset, so currentAnimation keeps
                // the win value and Update stops reaching this method while the menu is not
                // InActive.
                case HeroAnimation.LevelWinStand:
                    indexAnimation = (indexAnimation + 1) % animLevelWinStand.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animLevelWinStand[indexAnimation];
                    if (indexAnimation == animLevelWinStand.Length - 1)
                    {
                        if (GameWin)
                        {

                            linkMenu.menuState = MenuState.GameWin;
                            linkTools.OnOffRender(createdHero, false); // hide hero mesh
                            return;
                        }
                        // Reached only when GameWin is false, which then ends the win sequence
                        // like any other.
                        gotoNone = true;
                    }
                    break;
                case HeroAnimation.LevelWinXRotated:
                    indexAnimation = (indexAnimation + 1) % animLevelWinXRotated.Length;
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = animLevelWinXRotated[indexAnimation];
                    if (indexAnimation == animLevelWinXRotated.Length - 1)
                    {
                        if (GameWin)
                        {
                            linkMenu.menuState = MenuState.GameWin;
                            linkTools.OnOffRender(createdHero, false); // hide hero mesh
                            return;
                        }
                        gotoNone = true;
                    }
                    break;
            }

            // Common end of a sequence: reset index and timer, go idle, snap the hero to its cell
            // with its still texture, then apply tile effects and the fall test before the finish
            // test. Any of these may start a new sequence (teleport, game over, win), which then
            // plays from frame 0.
            if (gotoNone)
            {
                // currentFPSTime ends at 1, which exceeds the frame interval for any fpsAnimation
                // of 1 or more, so the next sequence's first frame shows on the next tick.
                currentFPSTime = 1f / fpsAnimation;
                indexAnimation = -1;
                currentFPSTime = 1f;
                currentAnimation = HeroAnimation.None;
                NormalizeCube();
                CheckGameOver();
                CheckWin();
            }
        }
    }
    /// <summary>
    /// Function to normalize hero position
    /// </summary>
    void NormalizeCube()
    {
        // The position is rebuilt from the Logic object's position plus the anchor cell's offset
        // rather than added to the current one, so repeated calls give the same place and any
        // tween offset on the hero is overwritten.
        createdHero.transform.position = transform.position;
        createdHero.transform.position += GetOffset(currentHeroX, currentHeroY);
        // The still texture is set only when idle, so calling this during a move relocates the
        // hero without cutting into its frame sequence.
        switch (currentHeroStand)
        {
            case HeroStand.Stand:
                if (currentAnimation == HeroAnimation.None)
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = heroStand;
                break;
            case HeroStand.Flat:
                if (currentAnimation == HeroAnimation.None)
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = heroFlat;
                break;
            case HeroStand.XRotated:
                if (currentAnimation == HeroAnimation.None)
                    createdHero.GetComponentInChildren<Renderer>().material.mainTexture = heroXRotated;
                break;
        }
    }
    /// <summary>
    /// Check all gameplay equal
    /// </summary>
    void CheckGameOver()
    {
        // First pass: tile effects for every cell the pose covers. CheckIf returns false off the
        // grid, so these tests are safe to run before the bounds test below.
        switch (currentHeroStand)
        {
                #region BUTTONS AND BLUE BRIDGE

            case HeroStand.Stand:
                // Yellow buttons need every covered cell to be YB; the bridge code is the negated
                // code of the anchor cell, so a button coded 12 raises bridges at every cell coded
                // -12.
                if (CheckIf(currentHeroX, currentHeroY, "YB")
                   && CheckIf(currentHeroX, currentHeroY + 1, "YB"))
                {
                    ActivateGreenBridge(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY] * -1);
                }

                // Stars, teleports and green buttons act per covered cell; a star is renamed
                // "StarOff" when eaten, so a later check no longer matches it.
                if (CheckIf(currentHeroX, currentHeroY, "Star"))
                    ActivateStarBoom(createdLand[currentHeroX, currentHeroY]);
                if (CheckIf(currentHeroX, currentHeroY + 1, "Star"))
                    ActivateStarBoom(createdLand[currentHeroX, currentHeroY + 1]);

                // Anchor cell on a teleport: offset 0,0 puts the anchor itself on the destination.
                if (CheckIf(currentHeroX, currentHeroY, "YT"))
                    ActivateTeleportator(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY] * -1, 0, 0);
                // The second cell sits at y+1, so offset 0,-1 places the anchor one column before
                // the destination and that cell lands on it: destination (2,6) gives anchor (2,5).
                if (CheckIf(currentHeroX, currentHeroY + 1, "YT"))
                    ActivateTeleportator(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY + 1] * -1, 0, -1);

                // Each covered GB cell calls ActivateBlueBridge on its own, so two covered cells
                // with the same code toggle the same bridges twice.
                if (CheckIf(currentHeroX, currentHeroY, "GB"))
                    ActivateBlueBridge(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY] * -1);
                if (CheckIf(currentHeroX, currentHeroY + 1, "GB"))
                    ActivateBlueBridge(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY + 1] * -1);
                break;

            case HeroStand.Flat:
                if (CheckIf(currentHeroX, currentHeroY, "YB")
                     && CheckIf(currentHeroX - 1, currentHeroY, "YB")
                     && CheckIf(currentHeroX - 1, currentHeroY + 1, "YB")
                      && CheckIf(currentHeroX, currentHeroY + 1, "YB"))
                {
                    ActivateGreenBridge(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY] * -1);
                }

                if (CheckIf(currentHeroX, currentHeroY, "Star"))
                    ActivateStarBoom(createdLand[currentHeroX, currentHeroY]);
                if (CheckIf(currentHeroX - 1, currentHeroY, "Star"))
                    ActivateStarBoom(createdLand[currentHeroX - 1, currentHeroY]);
                if (CheckIf(currentHeroX - 1, currentHeroY + 1, "Star"))
                    ActivateStarBoom(createdLand[currentHeroX - 1, currentHeroY + 1]);
                if (CheckIf(currentHeroX, currentHeroY + 1, "Star"))
                    ActivateStarBoom(createdLand[currentHeroX, currentHeroY + 1]);

                if (CheckIf(currentHeroX, currentHeroY, "YT"))
                    ActivateTeleportator(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY] * -1, 0, 0);
                // Cells at x-1 use offset 1 so the anchor lands one row below the destination: a
                // teleport coded 21 at (4,3) with -21 at (7,2) puts a Flat anchor at (8,2), whose
                // (x-1,y) cell is (7,2).
                if (CheckIf(currentHeroX - 1, currentHeroY, "YT"))
                    ActivateTeleportator(linkLevelsData.landData[currentLevel][currentHeroX - 1, currentHeroY] * -1, 1, 0);
                if (CheckIf(currentHeroX - 1, currentHeroY + 1, "YT"))
                    ActivateTeleportator(linkLevelsData.landData[currentLevel][currentHeroX - 1, currentHeroY + 1] * -1, 1, -1);
                if (CheckIf(currentHeroX, currentHeroY + 1, "YT"))
                    ActivateTeleportator(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY + 1] * -1, 0, -1);

                if (CheckIf(currentHeroX, currentHeroY, "GB"))
                    ActivateBlueBridge(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY] * -1);
                if (CheckIf(currentHeroX - 1, currentHeroY, "GB"))
                    ActivateBlueBridge(linkLevelsData.landData[currentLevel][currentHeroX - 1, currentHeroY] * -1);
                if (CheckIf(currentHeroX - 1, currentHeroY + 1, "GB"))
                    ActivateBlueBridge(linkLevelsData.landData[currentLevel][currentHeroX - 1, currentHeroY + 1] * -1);
                if (CheckIf(currentHeroX, currentHeroY + 1, "GB"))
                    ActivateBlueBridge(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY + 1] * -1);

                // Glass reacts only to a Flat block resting wholly on GS cells; FallOffGlass sets
                // Restart and the GameOverFlat sequence.
                if (CheckIf(currentHeroX, currentHeroY, "GS") && CheckIf(currentHeroX - 1, currentHeroY, "GS")
                    && CheckIf(currentHeroX - 1, currentHeroY + 1, "GS") && CheckIf(currentHeroX, currentHeroY + 1, "GS"))
                {
                    FallOffGlass(currentHeroX, currentHeroY);
                }
                break;
            case HeroStand.XRotated:
                if (CheckIf(currentHeroX, currentHeroY, "YB")
                    && CheckIf(currentHeroX - 1, currentHeroY, "YB"))
                {
                    ActivateGreenBridge(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY] * -1);
                }

                if (CheckIf(currentHeroX, currentHeroY, "Star"))
                    ActivateStarBoom(createdLand[currentHeroX, currentHeroY]);
                if (CheckIf(currentHeroX - 1, currentHeroY, "Star"))
                    ActivateStarBoom(createdLand[currentHeroX - 1, currentHeroY]);

                if (CheckIf(currentHeroX, currentHeroY, "YT"))
                    ActivateTeleportator(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY] * -1, 0, 0);
                if (CheckIf(currentHeroX - 1, currentHeroY, "YT"))
                    ActivateTeleportator(linkLevelsData.landData[currentLevel][currentHeroX - 1, currentHeroY] * -1, 1, 0);

                if (CheckIf(currentHeroX, currentHeroY, "GB"))
                    ActivateBlueBridge(linkLevelsData.landData[currentLevel][currentHeroX, currentHeroY] * -1);
                if (CheckIf(currentHeroX - 1, currentHeroY, "GB"))
                    ActivateBlueBridge(linkLevelsData.landData[currentLevel][currentHeroX - 1, currentHeroY] * -1);
                break;
                #endregion
        }
        // Second pass: the fall test uses the coordinates after the first pass, so a teleport's
        // destination is what gets tested. The || chains short-circuit, so the bounds tests run
        // before any array index and keep the null checks inside the grid.
        switch (currentHeroStand)
        {
            case HeroStand.Flat:
                // Flat needs x-1 and y+1 inside the grid: with longX = longY = 10, x may be 1 to 9
                // and y 0 to 8. An empty cell under any of the four corners is a fall, replacing
                // whatever sequence the first pass started.
                if (
               currentHeroX <= 0 ||
               currentHeroX > longX - 1 ||
               currentHeroY < 0 ||
               currentHeroY >= longY - 1 ||
               createdLand[currentHeroX, currentHeroY] == null ||
               createdLand[currentHeroX - 1, currentHeroY] == null ||
               createdLand[currentHeroX - 1, currentHeroY + 1] == null ||
               createdLand[currentHeroX, currentHeroY + 1] == null)
                {
                    currentAnimation = HeroAnimation.GameOverFlat;
                    Restart = true;
                    SoundPlay(SoundType.Boom);
                }
                break;

            case HeroStand.Stand:
                // Stand needs y+1 inside the grid, so y runs 0 to longY-2 while x may be 0 to
                // longX-1.
                if (
                         currentHeroX < 0 ||
                         currentHeroX >= longX ||
                         currentHeroY < 0 ||
                         currentHeroY >= longY - 1 ||
                         createdLand[currentHeroX, currentHeroY] == null ||
                         createdLand[currentHeroX, currentHeroY + 1] == null)
                {
                    currentAnimation = HeroAnimation.GameOverStand;
                    Restart = true;
                    SoundPlay(SoundType.Boom);
                }
                break;

            case HeroStand.XRotated:
                // XRotated needs x-1 inside the grid, so x runs 1 to longX-1 while y may be 0 to
                // longY-1.
                if (
                          currentHeroX <= 0 ||
                          currentHeroX >= longX ||
                          currentHeroY < 0 ||
                          currentHeroY >= longY ||
                          createdLand[currentHeroX, currentHeroY] == null ||
                          createdLand[currentHeroX - 1, currentHeroY] == null)
                {
                    currentAnimation = HeroAnimation.GameOverXRotated;
                    Restart = true;
                    SoundPlay(SoundType.Boom);
                }
                break;
        }
    }
    /// <summary>
    /// Check if near land is def
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="sname">Sname.</param>
    bool CheckIf(int x, int y, string sname)
    {
        // Coordinates outside the grid count as no match, so callers may probe x-1 or y+1 at the
        // edge without an index error.
        if (x >= 0 && x < longX && y >= 0 && y < longY)
        {
            // Matching is by exact GameObject name, so an eaten star ("StarOff") or a bridge
            // ("landG…", "landB…") never matches a tile type test.
            if (createdLand[x, y] != null && createdLand[x, y].name == sname)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Function to make candy up
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    void FallOffGlass(int x, int y)
    {
        // Starts the glass game over: Restart makes the end of GameOverFlat reload the start, and
        // upcandyGameOver makes it call EndFallGlass first.
        SoundPlay(SoundType.CandyUp);
        Restart = true;
        // iTween.MoveBy with "y" 0.1 and "time" 0.4 lifts the hero by 0.1 units over 0.4 s.
        Hashtable hashTable = new Hashtable();
        hashTable.Add("y", 0.1f);
        hashTable.Add("time", 0.4f);
        iTween.MoveBy(createdHero, hashTable);
        Hashtable parametersPath1 = new Hashtable();
        upcandyGameOver = true;
        currentAnimation = HeroAnimation.GameOverFlat;
        SoundPlay(SoundType.Boom);
        // The same lift is applied to the four tiles of the Flat square at x-1..x and y..y+1,
        // which CheckGameOver has just found to be glass.
        parametersPath1.Add("y", 0.1f);
        parametersPath1.Add("time", 0.4f);
        iTween.MoveBy(createdLand[x, y], parametersPath1);
        iTween.MoveBy(createdLand[x - 1, y], parametersPath1);
        iTween.MoveBy(createdLand[x - 1, y + 1], parametersPath1);
        iTween.MoveBy(createdLand[x, y + 1], parametersPath1);
    }
    /// <summary>
    /// Make candy position original
    /// </summary>
    void EndFallGlass()
    {
        // Removing the iTween component stops any lift still running, then the tile is placed from
        // the Logic position plus GetOffset, where LoadLevel put it; the four cells are the Flat
        // square around currentHeroX/Y, which must still hold the glass position.
        Destroy(createdLand[currentHeroX, currentHeroY].GetComponent<iTween>());
        createdLand[currentHeroX, currentHeroY].transform.position = transform.position;
        createdLand[currentHeroX, currentHeroY].transform.position += GetOffset(currentHeroX, currentHeroY);

        Destroy(createdLand[currentHeroX - 1, currentHeroY].GetComponent<iTween>());
        createdLand[currentHeroX - 1, currentHeroY].transform.position = transform.position;
        createdLand[currentHeroX - 1, currentHeroY].transform.position += GetOffset(currentHeroX - 1, currentHeroY);

        Destroy(createdLand[currentHeroX - 1, currentHeroY + 1].GetComponent<iTween>());
        createdLand[currentHeroX - 1, currentHeroY + 1].transform.position = transform.position;
        createdLand[currentHeroX - 1, currentHeroY + 1].transform.position += GetOffset(currentHeroX - 1, currentHeroY + 1);

        Destroy(createdLand[currentHeroX, currentHeroY + 1].GetComponent<iTween>());
        createdLand[currentHeroX, currentHeroY + 1].transform.position = transform.position;
        createdLand[currentHeroX, currentHeroY + 1].transform.position += GetOffset(currentHeroX, currentHeroY + 1);
    }
    /// <summary>
    /// Make Blue bridge
    /// </summary>
    /// <param name="index">Index.</param>
    void ActivateBlueBridge(int index)
    {
        // Scans the whole grid, so every cell whose level code equals index toggles, not only one
        // bridge.
        for (int i = 0; i < longX; i++)
        {
            for (int j = 0; j < longY; j++)
            {
                if (linkLevelsData.landData[currentLevel][i, j] == index)
                {

                    // Pressing again restores the previous state: an empty cell gets a bridge, a
                    // filled one loses it.
                    if (createdLand[i, j] == null) // if not exist - create, if exist - destroy
                    {
                        SoundPlay(SoundType.BlueButton);
                        var obj = (GameObject)Instantiate(prefabLandBlockGreenBridge, transform.position, Quaternion.identity);
                        obj.gameObject.transform.position += GetOffset(i, j);
                        // The "#00" format pads each index to at least two digits, so cell (3,7)
                        // becomes "landB0307"; RestartLevel looks for the "landB" part.
                        obj.name = "landB" + i.ToString("#00") + j.ToString("#00");
                        obj.transform.parent = this.transform;
                        createdLand[i, j] = obj;
                    }
                    else
                    {
                        SoundPlay(SoundType.BlueButton);
                        // DestroyImmediate makes the slot compare equal to null at once, so the
                        // fall test later in the same CheckGameOver call sees the missing bridge;
                        // Destroy would leave it until the end of the frame.
                        DestroyImmediate(createdLand[i, j]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Make green bridge
    /// </summary>
    /// <param name="index">Index.</param>
    void ActivateGreenBridge(int index)
    {
        // Unlike the blue version this only creates: a cell that already holds an object is left
        // alone, so pressing again changes nothing until RestartLevel destroys the "landG"
        // bridges.
        for (int i = 0; i < longX; i++)
        {
            for (int j = 0; j < longY; j++)
            {
                if (linkLevelsData.landData[currentLevel][i, j] == index)
                {
                    if (createdLand[i, j] == null) // if not exist - create, if exist - destroy
                    {
                        SoundPlay(SoundType.GreenButton);
                        var obj = (GameObject)Instantiate(prefabLandBlockYellowBridge, transform.position, Quaternion.identity);
                        obj.gameObject.transform.position += GetOffset(i, j);
                        obj.name = "landG" + i.ToString("#00") + j.ToString("#00");
                        obj.transform.parent = this.transform;
                        createdLand[i, j] = obj;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Make tranfer to other point
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="offsetx">Offsetx.</param>
    /// <param name="offsety">Offsety.</param>
    void ActivateTeleportator(int index, int offsetx, int offsety)
    {
        // Takes the first matching cell in scan order (every j of row 0, then row 1, and so on)
        // and returns; if none matches, the hero stays put and no sequence starts.
        for (int i = 0; i < longX; i++)
        {
            for (int j = 0; j < longY; j++)
            {
                if (linkLevelsData.landData[currentLevel][i, j] == index)
                {
                    SoundPlay(SoundType.YellowButton);
                    // The pose is kept; only the sequence and the anchor change. The new anchor is
                    // stored now but drawn only when the teleport-in sequence ends, unless the
                    // fall test in CheckGameOver replaces the sequence first.
                    switch (currentHeroStand)
                    {
                        case HeroStand.Stand:
                            currentAnimation = HeroAnimation.TeleportStand;
                            break;
                        case HeroStand.Flat:
                            currentAnimation = HeroAnimation.TeleportFlat;
                            break;
                        case HeroStand.XRotated:
                            currentAnimation = HeroAnimation.TeleportXRotated;
                            break;
                    }
                    currentHeroX = i + offsetx;
                    currentHeroY = j + offsety;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Collect star
    /// </summary>
    /// <param name="atPoint">At point.</param>
    void ActivateStarBoom(GameObject atPoint)
    {
        hippoComment.SayHello("YUMMI");
        SoundPlay(SoundType.Star);

        // The rename stops CheckIf from matching "Star", so each star is eaten once; RestartLevel
        // turns "StarOff" back into "Star" and relights it.
        atPoint.name = "StarOff";
        foreach (var renderer in atPoint.GetComponentsInChildren<Renderer>())
        {
            renderer.material.mainTexture = florStarOff;
        }

        // The burst effect is placed one unit lower in z than the tile it marks.
        var obj = Instantiate(prefabStarsBoom, atPoint.transform.position + new Vector3(0,0,-1), Quaternion.identity) as GameObject;
        obj.name = "StarBoom";
        obj.transform.parent = this.transform;
        // Records each distinct eaten star, up to two: the first fills slot 0, later ones go to
        // slot 1, so a third distinct star replaces the second.
        if (SpesialStars[0] != atPoint && SpesialStars[1] != atPoint)
        {
            if (SpesialStars[0] == null)
            {
                SpesialStars[0] = atPoint;
            }
            else
            {
                SpesialStars[1] = atPoint;
            }
        }
        
    }
    /// <summary>
    /// Function to get collected star
    /// </summary>
    /// <returns>The collected stars.</returns>
    public int GetCollectedStars()
    {
        // Move rating after a win: with movesToStar3 = 12 and movesToStar2 = 18, 12 steps give 3,
        // 15 give 2 and 19 give 1; before a win it is 0.
        if (GameWin)
        {
            if (steps <= linkLevelsData.movesToStar3[currentLevel])
            {
                return 3;
            }
            if (steps <= linkLevelsData.movesToStar2[currentLevel])
            {
                return 2;
            }
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Counts filled slots; slot 1 alone gives 0, a case ActivateStarBoom does not produce because
    /// it fills slot 0 first.
    /// </summary>
    public int GetCollectedSpecialStars()
    {
        int result = 0;
        if (SpesialStars[0] != null && SpesialStars[1] != null)
        {
            result = 2;
        }
        else if (SpesialStars[0] != null && SpesialStars[1] == null)
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Game win
    /// </summary>
    void CheckWin()
    {
        // The finish needs the anchor on finishX/finishY and the pose equal to the level's
        // standFinish, so reaching the cell in another pose does not win.
        if (currentHeroX == finishX && currentHeroY == finishY && currentHeroStand == linkLevelsData.standFinish[currentLevel])
        {
            GameWin = true;
            // The result is saved before the achievements below, which read saved data back
            // through Load, GetCountAllStarsInEpisode and LoadQuickCountAllStars.
            linkTools.saveload.Save(currentLevel, GetCollectedStars(), GetCollectedSpecialStars(), levelScore);
            #region ACHIVEMENT
            if (currentLevel == 0)
            {
                linkTools.saveload.SaveAchievement(0);
            }
            // Sums the values Load returns for this level; 5 equals 3 move stars plus 2 special
            // stars, the most GetCollectedStars and GetCollectedSpecialStars can return.
            if (linkTools.saveload.Load(currentLevel).Sum() == 5)
            {
                linkTools.saveload.SaveAchievement(1);
            }
            if (currentLevel == 9)
            {
                linkTools.saveload.SaveAchievement(2);
            }
            if (currentLevel == 24)
            {
                linkTools.saveload.SaveAchievement(3);
            }
            if (currentLevel == 49)
            {
                linkTools.saveload.SaveAchievement(4);
            }
            if (currentLevel == 74)
            {
                linkTools.saveload.SaveAchievement(5);
            }
            if (currentLevel == 99)
            {
                linkTools.saveload.SaveAchievement(6);
            }
            if (linkTools.saveload.GetCountAllStarsInEpisode(0) == 125
                || linkTools.saveload.GetCountAllStarsInEpisode(1) == 125
                || linkTools.saveload.GetCountAllStarsInEpisode(2) == 125
                || linkTools.saveload.GetCountAllStarsInEpisode(3) == 125)
            {
                linkTools.saveload.SaveAchievement(7);
            }
            // LoadQuickCountAllStars is read again for each threshold and the tests are
            // independent, so one win with a total of 120 unlocks achievements 8, 9 and 10
            // together.
            if (linkTools.saveload.LoadQuickCountAllStars() >= 10)
            {
                linkTools.saveload.SaveAchievement(8);
            }
            if (linkTools.saveload.LoadQuickCountAllStars() >= 50)
            {
                linkTools.saveload.SaveAchievement(9);
            }
            if (linkTools.saveload.LoadQuickCountAllStars() >= 100)
            {
                linkTools.saveload.SaveAchievement(10);
            }
            if (linkTools.saveload.LoadQuickCountAllStars() >= 500)
            {
                linkTools.saveload.SaveAchievement(11);
            }
#endregion
            // Only Stand has its own win sequence; Flat and XRotated both play the XRotated one.
            if (currentHeroStand == HeroStand.Stand)
            {
                currentAnimation = HeroAnimation.LevelWinStand;
            }
            else
            {
                currentAnimation = HeroAnimation.LevelWinXRotated;
            }
            // The win menu is spawned at a fixed world position, its buttons are handed to
            // linkMenu, and it is given this Logic through linkLogic.
            var menu = (Instantiate(prefabLevelWinMenu, new Vector3(-2f, 12, -1), Quaternion.identity) as GameObject).GetComponent<GameWin>();
            // The number shown is the sum of both counts, from 0 + 0 up to 3 + 2 = 5.
            menu.SetMaxStars(GetCollectedStars()+GetCollectedSpecialStars(), currentLevel, levelScore);
            linkMenu.buttonPlay = menu.gameObject;
            linkMenu.buttonSelect = menu.RestartButton;
            linkMenu.buttonInstructions = menu.MenuButton;
            linkMenu.buttonAchievements = menu.MenuButtonGameCenterTable;
            menu.linkLogic = this;
        }
    }
    /// <summary>
    /// Restart this level
    /// </summary>
    public void RestartLevel()
    {
        // Resets per-attempt state but reuses the tiles already built; GameWin is left as it is,
        // and levelScore is recomputed by Update from the cleared timer.
        levelTime = 0;
        steps = 0;
        // Create hero
        createdHero.transform.position = createdLand[startX, startY].transform.position;
        currentHeroStand = linkLevelsData.standStart[currentLevel];
        currentHeroX = startX;
        currentHeroY = startY;
        // NormalizeCube recomputes the position from the start cell, replacing the position copied
        // from the start tile.
        NormalizeCube();
        Restart = false;
        SpesialStars[0] = null;
        SpesialStars[1] = null;
        // Undoes board effects: eaten stars are relit and renamed "Star", and every bridge, found
        // by "landG" or "landB" in its name, is destroyed. Plain tiles are named "land" followed
        // by digits, so they never match. Destroy is deferred, so a bridge slot reads as null only
        // after this frame.
        for (int i = 0; i < longX; i++)
        {
            for (int j = 0; j < longY; j++)
            {
                if (createdLand[i, j] != null)
                {
                    if (createdLand[i, j].name == "StarOff")
                    {
                        createdLand[i, j].name = "Star";
                        foreach (var renderer in createdLand[i, j].GetComponentsInChildren<Renderer>())
                        {
                            renderer.material.mainTexture = florStarOn;
                        }
                    }
                    if (createdLand[i, j].name.Contains("landG") || createdLand[i, j].name.Contains("landB"))
                    {
                        Destroy(createdLand[i, j]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Load current level
    /// </summary>
    public void LoadLevel()
    {
        levelTime = 0;
        SpesialStars[0] = null;
        SpesialStars[1] = null;
        steps = 0;
        // -1 means no level chosen yet, so the level comes from saveload; a later call with
        // currentLevel already set keeps it.
        if (currentLevel == -1)
        {
            currentLevel = linkTools.saveload.GetLevelToLoad();
        }
        // Integer division gives the episode, plus 1 to index Backgroungs: levels 0 to
        // levelsInEpisode-1 give 1, the next block gives 2.
        int addIndex = currentLevel / SaveLoad.levelsInEpisode + 1;
        // Random.Range(1, 4) with ints picks texture 1, 2 or 3, while the tint color follows the
        // episode.
        bgPlane.renderer.material.mainTexture = linkLevelsData.Backgroungs[UnityEngine.Random.Range(1, 4)].texture;
        bgPlane.renderer.material.color = linkLevelsData.Backgroungs[addIndex].color;

        // createdLand is null only before the first load; on a reload the old tiles and hero are
        // destroyed and start and finish go back to -1 so the scan below can find the new ones.
        if (createdLand != null)
        {
            // Clear last land
            for (var i = 0; i < longX; i++)
            {
                for (var j = 0; j < longY; j++)
                {
                    Destroy(createdLand[i, j]);
                }
            }
            // Because the hero is destroyed here, LoadLevel always instantiates a new one below;
            // RestartLevel instead reuses the existing hero.
            Destroy(createdHero);
            longY = longX = 0;
            finishY = finishX = startY = startX = -1;
            GameWin = false;
            Restart = false;
        }

        // The grid size follows the level's array: the first dimension is X, changed by up and
        // down; the second is Y, changed by left and right.
        longX = linkLevelsData.landData[currentLevel].GetLength(0);
        longY = linkLevelsData.landData[currentLevel].GetLength(1);
        createdLand = new GameObject[longX, longY];
        // Create land
        for (var i = 0; i < longX; i++)
        {
            for (var j = 0; j < longY; j++)
            {
                // This if stands apart from the chain below, which starts at code 6; code 1
                // matches none of the later tests, so a cell still gets at most one object. Codes
                // not listed, such as -10 to -19 or -30 to -39, leave the cell null, which the
                // fall test treats as a hole until a bridge fills it.
                if (linkLevelsData.landData[currentLevel][i, j] == 1)
                {
                    var obj = (GameObject)Instantiate(prefabLandBlock, transform.position, Quaternion.identity);
                    obj.gameObject.transform.position += GetOffset(i, j);
                    obj.name = "land" + i.ToString("#00") + j.ToString("#00");
                    obj.transform.parent = this.transform;
                    createdLand[i, j] = obj;
                }
                if (linkLevelsData.landData[currentLevel][i, j] == 6)
                {
                    var obj = (GameObject)Instantiate(prefabLandBlockStar, transform.position, Quaternion.identity);
                    obj.gameObject.transform.position += GetOffset(i, j);
                    obj.name = "Star";
                    obj.transform.parent = this.transform;
                    createdLand[i, j] = obj;
                }
                else if (linkLevelsData.landData[currentLevel][i, j] == 2 || linkLevelsData.landData[currentLevel][i, j] == -2)
                {
                    // Only a cell coded 2 sets the start, and only the first in scan order,
                    // because startX stays -1 until then; a cell coded -2 gets a start tile
                    // without becoming the start.
                    if (startX < 0 && linkLevelsData.landData[currentLevel][i, j] == 2)
                    {
                        startX = i;
                        startY = j;
                    }
                    var obj = (GameObject)Instantiate(prefabLandBlockStart, transform.position, Quaternion.identity);
                    obj.gameObject.transform.position += GetOffset(i, j);
                    obj.name = "land" + i.ToString("#00") + j.ToString("#00");
                    obj.transform.parent = this.transform;
                    createdLand[i, j] = obj;
                }
                else if (linkLevelsData.landData[currentLevel][i, j] == 3 || linkLevelsData.landData[currentLevel][i, j] == -3)
                {
                    // As with the start, only the first cell coded 3 becomes the finish; a cell
                    // coded -3 only shows a finish tile.
                    if (finishX < 0 && linkLevelsData.landData[currentLevel][i, j] == 3)
                    {
                        finishX = i;
                        finishY = j;
                    }
                    var obj = (GameObject)Instantiate(prefabLandBlockFinish, transform.position, Quaternion.identity);
                    obj.gameObject.transform.position += GetOffset(i, j);
                    obj.name = "land" + i.ToString("#00") + j.ToString("#00");
                    obj.transform.parent = this.transform;
                    createdLand[i, j] = obj;
                }                
                else if (linkLevelsData.landData[currentLevel][i, j] > 9 && linkLevelsData.landData[currentLevel][i, j] < 20)
                {
                    var obj = (GameObject)Instantiate(prefabLandBlockYellowButton, transform.position, Quaternion.identity);
                    obj.gameObject.transform.position += GetOffset(i, j);
                    obj.name = "YB";
                    obj.transform.parent = this.transform;
                    createdLand[i, j] = obj;
                }
                else if (linkLevelsData.landData[currentLevel][i, j] > 19 && linkLevelsData.landData[currentLevel][i, j] < 30)
                {
                    var obj = (GameObject)Instantiate(prefabLandBlockYellowTeleport, transform.position, Quaternion.identity);
                    obj.gameObject.transform.position += GetOffset(i, j);
                    obj.name = "YT";
                    obj.transform.parent = this.transform;
                    createdLand[i, j] = obj;
                }
                else if (linkLevelsData.landData[currentLevel][i, j] < -19 && linkLevelsData.landData[currentLevel][i, j] > -30)
                {
                    var obj = (GameObject)Instantiate(prefabLandBlock, transform.position, Quaternion.identity);
                    obj.gameObject.transform.position += GetOffset(i, j);
                    obj.name = "land" + i.ToString("#00") + j.ToString("#00");
                    obj.transform.parent = this.transform;
                    createdLand[i, j] = obj;
                }
                else if (linkLevelsData.landData[currentLevel][i, j] > 29 && linkLevelsData.landData[currentLevel][i, j] < 40)
                {
                    var obj = (GameObject)Instantiate(prefabLandBlockGreenButton, transform.position, Quaternion.identity);
                    obj.gameObject.transform.position += GetOffset(i, j);
                    obj.name = "GB";
                    obj.transform.parent = this.transform;
                    createdLand[i, j] = obj;
                }
                else if (linkLevelsData.landData[currentLevel][i, j] == 4
                      || linkLevelsData.landData[currentLevel][i, j] == 5)
                {
                    var obj = (GameObject)Instantiate(prefabLandGlass, transform.position, Quaternion.identity);
                    obj.gameObject.transform.position += GetOffset(i, j);
                    // Both branches give "GS", so codes 4 and 5 behave alike in this file.
                    if (linkLevelsData.landData[currentLevel][i, j] == 4)
                    {
                        obj.name = "GS";
                    }
                    else
                    {
                        obj.name = "GS";
                    }
                    obj.transform.parent = this.transform;
                    createdLand[i, j] = obj;
                }
            }
        }
        // Create hero
        currentHeroX = startX;
        currentHeroY = startY;
        // The hero is created at the Logic position and moved onto the start cell by
        // NormalizeCube.
        createdHero = (GameObject)Instantiate(prefabHero, transform.position, Quaternion.identity);
        currentHeroStand = linkLevelsData.standStart[currentLevel];
        NormalizeCube();
        // The intro animation then runs from its first frame. Update ignores input until it
        // returns to None.
        indexAnimation = -1;
        // Stand plays the stand intro; Flat and XRotated both play the XRotated one.
        switch (currentHeroStand)
        {
            case HeroStand.Stand:
                currentAnimation = HeroAnimation.InGameStand;
                break;
            default:
                currentAnimation = HeroAnimation.InGameXRotated;
                break;
        }

        hippoComment.SayHello(linkLevelsData.levelName[currentLevel]);
        levelName.ActivateInOut();
        // Even level indices set the playlist position to -1, odd ones to 0, before
        // ChangePlayList(1) is called.
        if (currentLevel % 2 ==0)
        linkTools.backgroundmusic.currentSongInPlaylist = -1;
        else
            linkTools.backgroundmusic.currentSongInPlaylist = 0;
        linkTools.backgroundmusic.ChangePlayList(1);
        #region TUTORIAL
        // Levels 0, 6, 18, 41 and 46 open tutorials 0 to 4; every other level sets InActive, which
        // is what lets Update read input and run the intro. On tutorial levels the intro waits
        // until the menu leaves the Tutorial state.
        switch (currentLevel)
        {
            case 0:
                linkMenu.menuState = MenuState.Tutorial;
                linkMenu.one = true;
                linkMenu.currentTutorial = 0;
                linkMenu.lastTutorial = 0;
                break;
            case 6:
                linkMenu.menuState = MenuState.Tutorial;
                linkMenu.one = true;
                linkMenu.currentTutorial = 1;
                linkMenu.lastTutorial = 1;
                break;
            case 18:
                linkMenu.menuState = MenuState.Tutorial;
                linkMenu.one = true;
                linkMenu.currentTutorial = 2;
                linkMenu.lastTutorial = 2;
                break;
            case 41:
                linkMenu.menuState = MenuState.Tutorial;
                linkMenu.one = true;
                linkMenu.currentTutorial = 3;
                linkMenu.lastTutorial = 3;
                break;
            case 46:
                linkMenu.menuState = MenuState.Tutorial;
                linkMenu.one = true;
                linkMenu.currentTutorial = 4;
                linkMenu.lastTutorial = 4;
                break;
            default:
                linkMenu.menuState = MenuState.InActive;
                break;
        }
        #endregion
    }
    /// <summary>
    /// Gets the offset.
    /// </summary>
    /// <returns>The offset.</returns>
    /// <param name="i">The index.</param>
    /// <param name="j">The j position.</param>
    Vector3 GetOffset(int i, int j)
    {
        // Maps a cell to a world offset from the Logic object, centred on the grid middle. Each
        // step in i moves +0.175 x, -0.33 y and -0.01 z; each step in j moves +0.52 x and +0.095
        // y. For a 10x10 grid, cell (7,3): i-5 = 2 gives (0.35, -0.66, -0.02), j-5 = -2 gives
        // (-1.04, -0.19, 0), total (-0.69, -0.85, -0.02).
        Vector3 offset = Vector3.zero;
        // longX / 2 is integer division, so for odd sizes the centre rounds down: longX = 9 gives
        // 4.
        offset -= new Vector3(-0.175f, 0.33f, 0.01f) * (i - longX / 2);
        offset += new Vector3(0.52f, 0.095f, 0) * (j - longY / 2);
        return offset;
    }
}
