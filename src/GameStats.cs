/*
 * Holds the game's shared run state and saved player data: score, ammo, shield charge, per-weapon
 * kill challenges, high scores, options and raw accelerometer readings. The constructor creates
 * the settings store and runs Init, which loads high scores, kill counts and preferences and then
 * derives starting ammo from the saved ammo selections. After Init, the constructor starts the
 * accelerometer. The Load and Save methods use the same keys on that store, and each Save method
 * ends by saving the store. Gameplay code changes ammo, score and kill counts through the
 * increment methods, which also drive HUD prompts and award spendable points. SetCurrentState
 * pushes level-complete and game-over changes out to the robot, sounds, power-ups, HUD and boss.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Devices.Sensors;
using System.Windows;

namespace Damaged
{
    /// <summary>
    /// Reaches the sound, HUD, power-up, enemy and robot objects through the Game1 given to the
    /// constructor. Ammo arrays are indexed by the WEAPON_INDEX values, while the kill-challenge
    /// tables and kill counts are indexed by collision type.
    /// </summary>
    public class GameStats
    {
        //
        // Constants
        //
        public const uint MAX_WEAPONS = 20;

        /// <summary>
        /// m_Difficulty is loaded and saved as an int with default 0, which matches
        /// DIFFICULTY_EASY.
        /// </summary>
        public const uint DIFFICULTY_EASY = 0;
        public const uint DIFFICULTY_MEDIUM = 1;
        public const uint DIFFICULTY_HARD = 2;
        public const float DIFFICULTY_EASY_MODIFIER = 0.4f;
        public const float DIFFICULTY_MEDIUM_MODIFIER = 0.7f;
        /// <summary>
        /// Milliseconds per update at the fixed 30 frames a second.
        /// </summary>
        public const float UPDATE_TIME = 1000.0f / GlobalDefines.kRenderingFPS;

        /// <summary>
        /// Number of columns in both challenge tables; stage i counts as reached once a weapon's
        /// kill count reaches column i of its row.
        /// </summary>
        public const int CHALLENGE_WPNKILLS_NUMSTAGES = 4;
        /// <summary>
        /// Slots in m_Ammo and m_AmmoStored, and the weaponIdx taken by SetAmmo, IncrementAmmo,
        /// DecrementAmmo and HasAmmo; IncrementAmmo switches on these values to pick HUD prompts.
        /// </summary>
        public const int WEAPON_INDEX_MISSILE = 0;
        public const int WEAPON_INDEX_SIMPLELASER = 1;
        public const int WEAPON_INDEX_AIRSTRIKE = 2;
        public const int WEAPON_INDEX_HAMMEROFFUCK = 3;
        public const int WEAPON_INDEX_DOUBLELASER = 4;
        public const int WEAPON_INDEX_FLAMETHROWER = 5;
        public const int WEAPON_INDEX_BIGROUNDS = 6;

        /// <summary>
        /// Values for nWalkDirection; Init resets it to idle.
        /// </summary>
        public const uint WALKDIRECTION_IDLE = 0;
        public const uint WALKDIRECTION_LEFT = 1;
        public const uint WALKDIRECTION_RIGHT = 2;

        public const float ASPECT_RATIO = 1.5f;
        public const float MAX_ZOOM = 0.85f;
        public const float MIN_ZOOM = 0.5f;
        public const float ZOOMSHAKE_WHENHIT = 0.03f;
        public const float MAX_ACCEL_MULTIPLIER = 100.0f;
        public const float MIN_ACCEL_MULTIPLIER = 10.0f;
        public const float DEFAULT_ACCELERATION_MULTIPLIER = 50;

        /// <summary>
        /// Ammo granted per selected unit; StartNewGame and Init multiply each one by the player's
        /// saved selection count for that weapon.
        /// </summary>
        public const uint INCREMENT_AMMO_LASER = 20;
        public const uint INCREMENT_AMMO_BIGROUNDS = 15;
        public const uint INCREMENT_AMMO_MISSILE = 6;
        public const uint INCREMENT_AMMO_AIRSTRIKE = 2;
        public const uint INCREMENT_AMMO_HAMMER = 2;
        public const uint INCREMENT_AMMO_DOUBLELASER = 16;
        public const uint INCREMENT_AMMO_FLAMETHROWER = 600;

        /// <summary>
        /// Each maximum is exactly three increments, for example 20 × 3 = 60 for the laser and 600
        /// × 3 = 1800 for the flamethrower; IncrementAmmo clamps to whatever maximum its caller
        /// passes.
        /// </summary>
        public const uint MAX_AMMO_LASER = 60;
        public const uint MAX_AMMO_BIGROUNDS = 45;
        public const uint MAX_AMMO_MISSILE = 18;
        public const uint MAX_AMMO_AIRSTRIKE = 6;
        public const uint MAX_AMMO_HAMMER = 6;
        public const uint MAX_AMMO_DOUBLELASER = 48;
        public const uint MAX_AMMO_FLAMETHROWER = 1800;

        /// <summary>
        /// Length of m_nAmmoSelection. Slots 1 to 7 feed the starting ammo and slot 8 feeds the
        /// shield. Slots 0 and 9 are loaded and saved but never read by the ammo setup.
        /// </summary>
        public const uint NUM_AMMOSELECTION = 10;

        // collision type without a weapon kills challenge
        const int COLLISIONTYPE_NONE = 0xFFFFFF;
        
        // Local preferences string
        const string szSettingWpnKills1 = "wpnKills1";
        /// <summary>
        /// Keys wpnKills1 to wpnKills9 hold kills[0] to kills[8] in that order, and LoadWpnKills
        /// and SaveWpnKills must keep the same mapping.
        /// </summary>
        const string szSettingWpnKills2 = "wpnKills2";
        const string szSettingWpnKills3 = "wpnKills3";
        const string szSettingWpnKills4 = "wpnKills4";
        const string szSettingWpnKills5 = "wpnKills5";
        const string szSettingWpnKills6 = "wpnKills6";
        const string szSettingWpnKills7 = "wpnKills7";
        const string szSettingWpnKills8 = "wpnKills8";
        const string szSettingWpnKills9 = "wpnKills9";

        /// <summary>
        /// level1Stars to level6Stars hold m_StarProgress[0] to m_StarProgress[5].
        /// </summary>
        const string szSettingLevel1Stars = "level1Stars";
        const string szSettingLevel2Stars = "level2Stars";
        const string szSettingLevel3Stars = "level3Stars";
        const string szSettingLevel4Stars = "level4Stars";
        const string szSettingLevel5Stars = "level5Stars";
        const string szSettingLevel6Stars = "level6Stars";

        /// <summary>
        /// AmmoSelection0 to AmmoSelection9 map straight to m_nAmmoSelection indexes 0 to 9.
        /// </summary>
        const string szSettingAmmoSelection0 = "AmmoSelection0";
        const string szSettingAmmoSelection1 = "AmmoSelection1";
        const string szSettingAmmoSelection2 = "AmmoSelection2";
        const string szSettingAmmoSelection3 = "AmmoSelection3";
        const string szSettingAmmoSelection4 = "AmmoSelection4";
        const string szSettingAmmoSelection5 = "AmmoSelection5";
        const string szSettingAmmoSelection6 = "AmmoSelection6";
        const string szSettingAmmoSelection7 = "AmmoSelection7";
        const string szSettingAmmoSelection8 = "AmmoSelection8";
        const string szSettingAmmoSelection9 = "AmmoSelection9";

        /// <summary>
        /// Each key is the name a value is stored under; every load passes a default, so a renamed
        /// key reads back that default instead of the saved value.
        /// </summary>
        const string szSettingUsername = "userName";
        const string szSettingPointsToSpend = "pointsToSpend";
        const string szSettingVolumeSFX = "volumeSFX";
        const string szSettingVolumeMusic = "volumeMusic";
        const string szSettingShowInstrOnCollect = "showInstrOnCollect";
        const string szSettingMultiKillTotal = "multiKillTotal";
        const string szSettingGamesPlayed = "numGamesPlayed";
        const string szSettingDifficulty = "difficulty";
        const string szSettingNumLevelsUnlocked = "levelsUnlocked";
        const string szSettingUseAccelForMovement = "useAccelForMove";
        const string szSettingUseAccelForMovementMult = "useAccelForMoveMult";
        const string szSettingUseTiltToWalk = "useTiltToWalk";
        const string szSettingUseManualCursor = "useManualCursor";
        const string szSettingSoundMuted = "soundMuted";
        /// <summary>
        /// Highscore1 to Highscore10 map to indexes 0 to 9 of m_HighScores and m_HighScoresNames,
        /// with index 0 as the top entry of the highest-first table.
        /// </summary>
        const string szSettingHighscore1Name = "Highscore1Name";
        const string szSettingHighscore2Name = "Highscore2Name";
        const string szSettingHighscore3Name = "Highscore3Name";
        const string szSettingHighscore4Name = "Highscore4Name";
        const string szSettingHighscore5Name = "Highscore5Name";
        const string szSettingHighscore6Name = "Highscore6Name";
        const string szSettingHighscore7Name = "Highscore7Name";
        const string szSettingHighscore8Name = "Highscore8Name";
        const string szSettingHighscore9Name = "Highscore9Name";
        const string szSettingHighscore10Name = "Highscore10Name";
        const string szSettingHighscore1Score = "Highscore1Score";
        const string szSettingHighscore2Score = "Highscore2Score";
        const string szSettingHighscore3Score = "Highscore3Score";
        const string szSettingHighscore4Score = "Highscore4Score";
        const string szSettingHighscore5Score = "Highscore5Score";
        const string szSettingHighscore6Score = "Highscore6Score";
        const string szSettingHighscore7Score = "Highscore7Score";
        const string szSettingHighscore8Score = "Highscore8Score";
        const string szSettingHighscore9Score = "Highscore9Score";
        const string szSettingHighscore10Score = "Highscore10Score";

        /// <summary>
        /// Length of both high-score arrays; WouldBeNewHighScore and SetNewHighscoreName get their
        /// loop bound by counting the array.
        /// </summary>
        public const int NUM_HIGHSCORES = 10;

        /// <summary>
        /// Created in the constructor before Init, which reads from it; every Load and Save method
        /// goes through it.
        /// </summary>
        UserSettings m_UserSettings = null;

        // 
        // Properties
        //

        // game loop variables
        public GameState _CurrentState { get; set; }
        public Int32 Level { get; set; }
        public Int32 CurrentBackground { get; set; }
        /// <summary>
        /// m_Score runs for the whole game and m_ScoreLevel only for the current level; AddScore
        /// raises both, while ResetScoreAndPointsForLevel clears only the level one.
        /// </summary>
        public int m_Score { get; private set; }
        public int m_ScoreLevel { get; private set; }
        public Int32 EnemySequence { get; set; }
        public bool bCanScroll { get; set; }
        /// <summary>
        /// Cleared by Init and by both the level-complete and game-over branches of
        /// SetCurrentState.
        /// </summary>
        public bool bFiring { get; set; }       
        public uint nWalkDirection { get; set; }
        /// <summary>
        /// Reset to 0 by Init and advanced by one on each Update.
        /// </summary>
        public uint m_FrameCounter { get; set; }
        /// <summary>
        /// Loaded and saved with the preferences under the numGamesPlayed key.
        /// </summary>
        public uint m_uGamesPlayed;
               
        /// <summary>
        /// Init starts it at DIFFICULTY_MEDIUM_MODIFIER.
        /// </summary>
        public float m_fCursorZoom;
        /// <summary>
        /// AddScore sets it to 1.01 on each award, and Init sets it to 1.
        /// </summary>
        public float m_fScoreScale { get; set; }
        public bool m_bPaused { get; set; }
        /// <summary>
        /// Only Init writes it, always to false.
        /// </summary>
        public bool m_bVibrationEnabled { get; private set; }
        public bool m_bMute { get; set; }
        public int m_Difficulty { get; set; }
        public bool m_bLightningActive { get; set; }
        public int m_LevelUnlocked { get; set; }
        public float m_ACCELERATION_MULTIPLIER { get; set; }
        public bool m_bAccelerationInverted { get; set; }
        public bool m_bUsingManualCursor { get; set; }
        public bool m_bUsingTiltToWalk { get; set; }
        /// <summary>
        /// Loaded and saved under the useAccelForMove key, with default true.
        /// </summary>
        public bool m_bWalkOnLeft { get; set; }
        public bool m_bShowInstrOnCollect { get; set; }
        /// <summary>
        /// Not loaded or saved. When false, IncrementAmmo sets the weapon's button going on after a
        /// pickup instead of checking whether to turn it off.
        /// </summary>
        public bool m_bDisableWeaponOnCollect { get; set; }
        public float m_VolumeSFX { get; set; }
        public float m_VolumeMusic { get; set; }
        /// <summary>
        /// Shield charge. StartNewGame and Init set it to 1 when ammo selection slot 8 is above 0,
        /// and to 0 otherwise. ToggleShield turns the shield on only while it is above 0.
        /// </summary>
        public float m_fShield { get; set; }
        /// <summary>
        /// Saved with the preferences and defaults to 50; IncrementPointsToSpend never lets it drop
        /// below 0.
        /// </summary>
        public int m_PointsToSpend { get; set; }
        /// <summary>
        /// Sum of positive points flagged as earned in the level; cleared by
        /// ResetScoreAndPointsForLevel.
        /// </summary>
        public int m_PointsEarnedInLevel { get; private set; }
        public int m_MultiKillTempCount { get; set; }
        public int m_MultiKillTotal { get; set; }
        public float m_StoredLevelTime { get; set; }
        public float m_LevelTime { get; set; }
        /// <summary>
        /// Init sets it to true, and GetFullVersionIfTrial opens the marketplace only while it is
        /// set.
        /// </summary>
        public bool IsTrialMode { get; set; }
        public float m_fMultiKillTime;
        /// <summary>
        /// Kept highest first. Entries missing from settings load as score 0 with the
        /// NO_SCORE_AVAIL name.
        /// </summary>
        public int[] m_HighScores = new int[NUM_HIGHSCORES];
        public string[] m_HighScoresNames = new string[NUM_HIGHSCORES];

        /// <summary>
        /// Kill thresholds for each stage, one row per collision type, indexed by the type's
        /// numeric value rather than by WEAPON_INDEX. Each row rises left to right, which the stage
        /// counting in the string methods relies on.
        /// </summary>
        public readonly uint[,] g_WeaponKillsChallenge = {
            //  ChallengeStage1    ChallengeStage2     ChallengeStage3     ChallengeStage4
            {1,   25,   75,    150}, //kWeaponTag_Machinegun, 
            {10,   25,   50,    100}, // kWeaponTag_Missile,
            {10,   30,   75,    150}, //kWeaponTag_Laser,
            {10,   50,    100,    200}, // kWeaponTag_Xlaser,
            {5,   25,   50,    100}, //kWeaponTag_WreckingBall, 
            {10,   30,   75,    200}, // kWeaponTag_Jet,
            {5,   20,   50,    100}, // kWeaponTag_Flame,
            {10,  50,    150,   300}, // kWeaponTag_BigBullet
            {10,  50,    150,   300}, // kWeaponTag_Shield
        };
        /// <summary>
        /// Points for each stage, laid out like the threshold table. IncrementWpnKills adds the
        /// entry for the stage just reached to m_PointsToSpend, and the challenge string shows the
        /// entry for the next unpassed stage.
        /// </summary>
        public readonly uint[,] g_WeaponKillsChallengeReward = {
                                         //  ChallengeStage1    ChallengeStage2     ChallengeStage3     ChallengeStage4
            {5,   20,   30,    40}, //kWeaponTag_Machinegun, 
            {10,   20,   50,    75}, // kWeaponTag_Missile,
            {5,   20,   30,    40}, //kWeaponTag_Laser,
            {5,   20,    30,    40}, // kWeaponTag_Xlaser,
            {15,   30,   75,    125}, //kWeaponTag_WreckingBall, 
            {10,   30,   60,    90}, // kWeaponTag_Jet,
            {10,   20,   30,    60}, // kWeaponTag_Flame,
            {5,   20,    50,   75}, // kWeaponTag_BigBullet
            {5,   20,    50,   75}, // kWeaponTag_Shield
        };

        /// <summary>
        /// Live ammo counts; m_AmmoStored below holds the snapshot taken by StoreAmmo and restored
        /// by ResetAmmo.
        /// </summary>
        uint[] m_Ammo = new uint[MAX_WEAPONS];
        uint[] m_AmmoStored = new uint[MAX_WEAPONS];
        /// <summary>
        /// Saved number of units chosen for each slot, multiplied by the INCREMENT_AMMO values to
        /// get starting ammo.
        /// </summary>
        int[] m_nAmmoSelection = new int[NUM_AMMOSELECTION];
        
        /// <summary>
        /// LoadPreferences replaces it with the saved name, defaulting to the PLAYER resource;
        /// SetNewHighscoreName records it next to a new score.
        /// </summary>
        public string m_szUsername = "Player";

        public float m_fXScaleFromIphone = 1f;
        public float m_fYScaleFromIphone = 1f;
        public int SCREEN_WIDTH = -1;
        public int SCREEN_HEIGHT = -1;
        public int SCREEN_WIDTH_HALF = -1;
        public int SCREEN_HEIGHT_HALF = -1;

        /// <summary>
        /// One entry per level, saved under the level stars keys; Init zeroes it and
        /// LoadPreferences then overwrites all six entries.
        /// </summary>
        private int[] m_StarProgress = new int[6];
        /// <summary>
        /// _accel holds the latest X, Y and Z reading written by the sensor handler, and
        /// _accelCalibration holds the offsets that GetAcceleroMeterValueCalibrated subtracts. Both
        /// take indexes 0 to 2.
        /// </summary>
        private double[] _accel = new double[3];
        private double[] _accelCalibration = new double[3];

        Accelerometer m_Accelerometer;
        Game1 m_Game;

        /// <summary>
        /// Lifetime kill count per collision type; loaded by Init and saved by IncrementWpnKills
        /// whenever a stage threshold is hit.
        /// </summary>
        StoredWpnKills m_StoredWpnKills = new StoredWpnKills();

        //
        // Constructor
        //
        public GameStats(Game1 game)
        {
            m_Game = game;
            // Must exist before Init, which loads every stored value through it.
            m_UserSettings = new UserSettings();
            // Init does not touch Level, so this starting value survives it.
            Level = 1;
            Init();

            //////////////////////////////////////////////////////////////////////////
            //                      --- ACCELEROMETER ---                           //
            //////////////////////////////////////////////////////////////////////////
            // Create the accelerometer object
            m_Accelerometer = new Accelerometer();

            // Start the accelerometer
            m_Accelerometer.Start();

            // Add EventHandler for Reading
            m_Accelerometer.CurrentValueChanged += AccelerometerReadingChanged;
        }

        //
        // Methods
        //
        public void SetCurrentState(GameState state)
        {
            // Records the new state first; only level complete and game over have side effects,
            // and any other state is just stored.
            _CurrentState = state;

            // On level complete, firing stops and all sounds stop before the menu sound plays. HUD
            // button prompts and active power-ups end, and the robot gets its level-complete
            // state. A raised shield is dropped, and a new LevelComplete screen replaces the HUD's
            // previous one.
            if (GameState.kState_LevelComplete == _CurrentState)
            {
                m_Game.m_GameStats.bFiring = false;
                m_Game.m_SoundManager.StopAllSounds();
                m_Game.m_SoundManager.PlayMenuSelect();
                m_Game.m_HudManager.TurnOffAllInstructionsOnButtons();
                m_Game.m_PowerUpManager.TimeoutAllActivePowerups();

                // Bot goes off screen if level complete
                m_Game.m_Robot.AddState(MainPlayerEntity.State_LevelComplete);

                // turn off shields
                if (m_Game.m_Robot.m_bShieldOn)
                {
                    // The shield is on here, so ToggleShield takes its turn-off branch, which also
                    // plays the shield sound.
                    ToggleShield();
                }
                m_Game.m_HudManager.m_LevelComplete = new LevelComplete(m_Game);
            }
            else if (GameState.kState_GameOver == _CurrentState)
            {
                // Game over reuses the level-complete robot state and the LevelComplete screen.
                // Unlike level complete, it leaves sounds playing and sets the robot's hit colour
                // to 1.
                m_Game.m_PowerUpManager.TimeoutAllActivePowerups();
                m_Game.m_GameStats.bFiring = false;
                // Bot goes off screen if game over
                m_Game.m_Robot.AddState(MainPlayerEntity.State_LevelComplete);
                m_Game.m_Robot.m_fDoHitColor = 1f;
                m_Game.m_HudManager.m_LevelComplete = new LevelComplete(m_Game);

                //  Boss should go away too
                if (m_Game.m_EnemyManager.m_pBoss != null)
                {
                    // set color to yellow 
                    m_Game.m_EnemyManager.m_pBoss.SetState(BossEntity_Base.BOSS_STATE_DYING | BossEntity_Base.BOSS_STATE_GAMEOVER);
                }
            }
        }
        /// <summary>
        /// Sensor event handler attached in the constructor. Each reading overwrites all three
        /// axes, and no history is kept.
        /// </summary>
        private void AccelerometerReadingChanged(object sender, SensorReadingEventArgs<AccelerometerReading> e)
        {
            // Save values
            _accel[0] = e.SensorReading.Acceleration.X;
            _accel[1] = e.SensorReading.Acceleration.Y;
            _accel[2] = e.SensorReading.Acceleration.Z;
        }
        /// <summary>
        /// Starts a run: clears both scores and the level's points, rebuilds ammo from the saved
        /// selections, and sets the shield. It then snapshots the ammo so that ResetAmmo can return
        /// to it. For example, a selection of 2 in slot 5 gives 6 × 2 = 12 missiles.
        /// </summary>
        public void StartNewGame()
        {
            m_Score = 0;
            ResetScoreAndPointsForLevel();
            // Each selection slot feeds a fixed weapon: 1 laser, 2 double laser, 3 flamethrower, 4
            // big rounds, 5 missile, 6 airstrike and 7 hammer.
            int nAmmoVal = GetAmmoSelection(1);
            SetAmmo((UInt32)(INCREMENT_AMMO_LASER * nAmmoVal), WEAPON_INDEX_SIMPLELASER);

            nAmmoVal = GetAmmoSelection(2);
            SetAmmo((UInt32)(INCREMENT_AMMO_DOUBLELASER * nAmmoVal), WEAPON_INDEX_DOUBLELASER);

            nAmmoVal = GetAmmoSelection(3);
            SetAmmo((UInt32)(INCREMENT_AMMO_FLAMETHROWER * nAmmoVal), WEAPON_INDEX_FLAMETHROWER);

            nAmmoVal = GetAmmoSelection(4);
            SetAmmo((UInt32)(INCREMENT_AMMO_BIGROUNDS * nAmmoVal), WEAPON_INDEX_BIGROUNDS);

            nAmmoVal = GetAmmoSelection(5);
            SetAmmo((UInt32)(INCREMENT_AMMO_MISSILE * nAmmoVal), WEAPON_INDEX_MISSILE);

            nAmmoVal = GetAmmoSelection(6);
            SetAmmo((UInt32)(INCREMENT_AMMO_AIRSTRIKE * nAmmoVal), WEAPON_INDEX_AIRSTRIKE);

            nAmmoVal = GetAmmoSelection(7);
            SetAmmo((UInt32)(INCREMENT_AMMO_HAMMER * nAmmoVal), WEAPON_INDEX_HAMMEROFFUCK);

            // Slot 8 is the shield: any selection above 0 gives a full charge of 1, and anything
            // else gives none.
            nAmmoVal = GetAmmoSelection(8);
            if (nAmmoVal > 0)
            {
                m_fShield = 1f;
            }
            else
            {
                m_fShield = 0f;
            }

            // Taken last, so the snapshot holds the new starting ammo.
            StoreAmmo();
        }
        /// <summary>
        /// Clears only the per-level score and earned points; m_Score and m_PointsToSpend stay as
        /// they are.
        /// </summary>
        public void ResetScoreAndPointsForLevel()
        {
            m_ScoreLevel = 0;
            m_PointsEarnedInLevel = 0;
        }
        /// <summary>
        /// Resets run state and reloads saved data. LoadPreferences must fill m_nAmmoSelection
        /// before the starting ammo is derived from it, so the order of steps matters.
        /// </summary>
        public void Init()
        {
            LoadLocalBests();
            LoadWpnKills();

            m_StoredLevelTime = 0;

            // Zeroed first; LoadPreferences below then overwrites all ten slots.
            for (int i = 0; i < NUM_AMMOSELECTION; i++)
            {
                m_nAmmoSelection[i] = 0;
            }
            LoadAchievementsFromPref();
            
            m_Score = 0;
            m_ScoreLevel = 0;
            EnemySequence = 0;
            for (int i = 0; i < 6; i++)
            {
                m_StarProgress[i] = 0;
            }
            
            m_bVibrationEnabled = false;
            bCanScroll = true;
            bFiring = false;
            nWalkDirection = WALKDIRECTION_IDLE;
            m_FrameCounter = 0;
            m_fScoreScale = 1f;
            m_bLightningActive = false;
            // Starts at 0.7, which lies within the MIN_ZOOM to MAX_ZOOM range of 0.5 to 0.85.
            m_fCursorZoom = DIFFICULTY_MEDIUM_MODIFIER;

            // Loads the options, star progress and ammo selections, overwriting the zeroes set
            // above.
            LoadPreferences();

            // Same ammo derivation as StartNewGame, using the selections just loaded.
            int nAmmoVal = GetAmmoSelection(1);

            SetAmmo((UInt32)(INCREMENT_AMMO_LASER * nAmmoVal), WEAPON_INDEX_SIMPLELASER);

            nAmmoVal = GetAmmoSelection(2);
            SetAmmo((UInt32)(INCREMENT_AMMO_DOUBLELASER * nAmmoVal), WEAPON_INDEX_DOUBLELASER);

            nAmmoVal = GetAmmoSelection(3);
            SetAmmo((UInt32)(INCREMENT_AMMO_FLAMETHROWER * nAmmoVal), WEAPON_INDEX_FLAMETHROWER);

            nAmmoVal = GetAmmoSelection(4);
            SetAmmo((UInt32)(INCREMENT_AMMO_BIGROUNDS * nAmmoVal), WEAPON_INDEX_BIGROUNDS);

            nAmmoVal = GetAmmoSelection(5);
            SetAmmo((UInt32)(INCREMENT_AMMO_MISSILE * nAmmoVal), WEAPON_INDEX_MISSILE);

            nAmmoVal = GetAmmoSelection(6);
            SetAmmo((UInt32)(INCREMENT_AMMO_AIRSTRIKE * nAmmoVal), WEAPON_INDEX_AIRSTRIKE);

            nAmmoVal = GetAmmoSelection(7);
            SetAmmo((UInt32)(INCREMENT_AMMO_HAMMER * nAmmoVal), WEAPON_INDEX_HAMMEROFFUCK);

            nAmmoVal = GetAmmoSelection(8);
            if (nAmmoVal > 0)
            {
                m_fShield = 1f;
            }
            else
            {
                m_fShield = 0f;
            }

            // Snapshot for ResetAmmo, as in StartNewGame.
            StoreAmmo();

            // set to 0 for multi-kill,  -1 means no kills
            m_MultiKillTempCount = 0;
            m_fMultiKillTime = 0.0f;
            IsTrialMode = true;
        }
        /// <summary>
        /// Reads the ten scores and names. A missing score reads as 0 and a missing name as the
        /// NO_SCORE_AVAIL resource, so a fresh install has ten zero entries that any score equals
        /// or beats.
        /// </summary>
        public void LoadLocalBests()
        {
            m_HighScores[0] = m_UserSettings.GetValueOrDefault(szSettingHighscore1Score, 0);
            m_HighScores[1] = m_UserSettings.GetValueOrDefault(szSettingHighscore2Score, 0);
            m_HighScores[2] = m_UserSettings.GetValueOrDefault(szSettingHighscore3Score, 0);
            m_HighScores[3] = m_UserSettings.GetValueOrDefault(szSettingHighscore4Score, 0);
            m_HighScores[4] = m_UserSettings.GetValueOrDefault(szSettingHighscore5Score, 0);
            m_HighScores[5] = m_UserSettings.GetValueOrDefault(szSettingHighscore6Score, 0);
            m_HighScores[6] = m_UserSettings.GetValueOrDefault(szSettingHighscore7Score, 0);
            m_HighScores[7] = m_UserSettings.GetValueOrDefault(szSettingHighscore8Score, 0);
            m_HighScores[8] = m_UserSettings.GetValueOrDefault(szSettingHighscore9Score, 0);
            m_HighScores[9] = m_UserSettings.GetValueOrDefault(szSettingHighscore10Score, 0);
            string szDefaultName = AppResources.NO_SCORE_AVAIL;
            m_HighScoresNames[0] = m_UserSettings.GetValueOrDefault(szSettingHighscore1Name, szDefaultName);
            m_HighScoresNames[1] = m_UserSettings.GetValueOrDefault(szSettingHighscore2Name, szDefaultName);
            m_HighScoresNames[2] = m_UserSettings.GetValueOrDefault(szSettingHighscore3Name, szDefaultName);
            m_HighScoresNames[3] = m_UserSettings.GetValueOrDefault(szSettingHighscore4Name, szDefaultName);
            m_HighScoresNames[4] = m_UserSettings.GetValueOrDefault(szSettingHighscore5Name, szDefaultName);
            m_HighScoresNames[5] = m_UserSettings.GetValueOrDefault(szSettingHighscore6Name, szDefaultName);
            m_HighScoresNames[6] = m_UserSettings.GetValueOrDefault(szSettingHighscore7Name, szDefaultName);
            m_HighScoresNames[7] = m_UserSettings.GetValueOrDefault(szSettingHighscore8Name, szDefaultName);
            m_HighScoresNames[8] = m_UserSettings.GetValueOrDefault(szSettingHighscore9Name, szDefaultName);
            m_HighScoresNames[9] = m_UserSettings.GetValueOrDefault(szSettingHighscore10Name, szDefaultName);

        }
        /// <summary>
        /// Writes all twenty values and then saves the store once, so the whole table is stored
        /// together.
        /// </summary>
        public void SaveLocalBests()
        {
            m_UserSettings.AddOrUpdateValue(szSettingHighscore1Score, m_HighScores[0]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore2Score, m_HighScores[1]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore3Score, m_HighScores[2]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore4Score, m_HighScores[3]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore5Score, m_HighScores[4]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore6Score, m_HighScores[5]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore7Score, m_HighScores[6]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore8Score, m_HighScores[7]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore9Score, m_HighScores[8]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore10Score, m_HighScores[9]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore1Name, m_HighScoresNames[0]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore2Name, m_HighScoresNames[1]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore3Name, m_HighScoresNames[2]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore4Name, m_HighScoresNames[3]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore5Name, m_HighScoresNames[4]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore6Name, m_HighScoresNames[5]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore7Name, m_HighScoresNames[6]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore8Name, m_HighScoresNames[7]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore9Name, m_HighScoresNames[8]);
            m_UserSettings.AddOrUpdateValue(szSettingHighscore10Name, m_HighScoresNames[9]);
            m_UserSettings.Save();
        }
        public void LoadWpnKills()
        {
            // On a fresh install every weapon starts with no kills.
            m_StoredWpnKills.kills[0] = m_UserSettings.GetValueOrDefault(szSettingWpnKills1, 0u);
            m_StoredWpnKills.kills[1] = m_UserSettings.GetValueOrDefault(szSettingWpnKills2, 0u);
            m_StoredWpnKills.kills[2] = m_UserSettings.GetValueOrDefault(szSettingWpnKills3, 0u);
            m_StoredWpnKills.kills[3] = m_UserSettings.GetValueOrDefault(szSettingWpnKills4, 0u);
            m_StoredWpnKills.kills[4] = m_UserSettings.GetValueOrDefault(szSettingWpnKills5, 0u);
            m_StoredWpnKills.kills[5] = m_UserSettings.GetValueOrDefault(szSettingWpnKills6, 0u);
            m_StoredWpnKills.kills[6] = m_UserSettings.GetValueOrDefault(szSettingWpnKills7, 0u);
            m_StoredWpnKills.kills[7] = m_UserSettings.GetValueOrDefault(szSettingWpnKills8, 0u);
            m_StoredWpnKills.kills[8] = m_UserSettings.GetValueOrDefault(szSettingWpnKills9, 0u);
        }
        /// <summary>
        /// Writes all nine counts and then saves the store; IncrementWpnKills calls it each time a
        /// stage threshold is hit.
        /// </summary>
        public void SaveWpnKills()
        {
            m_UserSettings.AddOrUpdateValue(szSettingWpnKills1, m_StoredWpnKills.kills[0]);
            m_UserSettings.AddOrUpdateValue(szSettingWpnKills2, m_StoredWpnKills.kills[1]);
            m_UserSettings.AddOrUpdateValue(szSettingWpnKills3, m_StoredWpnKills.kills[2]);
            m_UserSettings.AddOrUpdateValue(szSettingWpnKills4, m_StoredWpnKills.kills[3]);
            m_UserSettings.AddOrUpdateValue(szSettingWpnKills5, m_StoredWpnKills.kills[4]);
            m_UserSettings.AddOrUpdateValue(szSettingWpnKills6, m_StoredWpnKills.kills[5]);
            m_UserSettings.AddOrUpdateValue(szSettingWpnKills7, m_StoredWpnKills.kills[6]);
            m_UserSettings.AddOrUpdateValue(szSettingWpnKills8, m_StoredWpnKills.kills[7]);
            m_UserSettings.AddOrUpdateValue(szSettingWpnKills9, m_StoredWpnKills.kills[8]);
            m_UserSettings.Save();
        }
        public void LoadAchievementsFromPref()
        {
        }
        /// <summary>
        /// Returns true at the first entry the current score equals or beats, so ties count. For
        /// example, with scores 500, 300, 0 and so on, a score of 300 returns true at index 1.
        /// </summary>
        public bool WouldBeNewHighScore()
        {
            
            // Counting the array gives NUM_HIGHSCORES, which is 10.
            int numAvailable = m_HighScores.Count<int>();
            for (int i=0; i < numAvailable; i++)
            {
                if (m_Score >= m_HighScores[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Inserts the current score and username ahead of the first entry the score equals or
        /// beats, then copies the first ten entries back, so the old tenth entry falls off. For
        /// example, 500, 300, 100 with a score of 300 becomes 500, 300 (new), 300 (old), 100. If no
        /// entry qualifies, the table stays the same but is still saved.
        /// </summary>
        public void SetNewHighscoreName()
        {
            // Lists allow insertion, and copying scores and names in the same loop keeps each name
            // aligned with its score.
            List<int> scoreList = new List<int>();
            List<string> nameList = new List<string>();
            int numAvailable = m_HighScores.Count<int>();
            for (int i = 0; i < numAvailable; i++)
            {
                scoreList.Add(m_HighScores[i]);
                nameList.Add(m_HighScoresNames[i]);
            }

            for (int i = 0; i < numAvailable; i++)
            {
                if (m_Score >= m_HighScores[i])
                {
                    // The break stops after one insertion, so each list grows by exactly one, and
                    // the copy-back below drops that extra last entry.
                    scoreList.Insert(i, m_Game.m_GameStats.m_Score);
                    nameList.Insert(i, m_Game.m_GameStats.m_szUsername);
                    break;
                }
            }

            for (int i = 0; i < numAvailable; i ++)
            {
                m_HighScores[i] = scoreList.ElementAt<int>(i);
                m_HighScoresNames[i] = nameList.ElementAt<string>(i);
            }

            SaveLocalBests();
        }
        /// <summary>
        /// Each value reads back its stored setting or the default given here; on a fresh install,
        /// points to spend start at 50 and both volumes at 1.
        /// </summary>
        public void LoadPreferences()
        {
            m_PointsToSpend = m_UserSettings.GetValueOrDefault(szSettingPointsToSpend, 50);
            m_bWalkOnLeft = m_UserSettings.GetValueOrDefault(szSettingUseAccelForMovement, true);
            m_bUsingTiltToWalk = m_UserSettings.GetValueOrDefault(szSettingUseTiltToWalk, false);
            m_bUsingManualCursor = m_UserSettings.GetValueOrDefault(szSettingUseManualCursor, true);
            m_bMute = m_UserSettings.GetValueOrDefault<bool>(szSettingSoundMuted, false);
            // The multiplier is the tilt slider's position from 0 to 1 (HudManager's options
            // slider draws and sets it so); 0.5 is the middle.
            m_ACCELERATION_MULTIPLIER = (float)m_UserSettings.GetValueOrDefault<float>(szSettingUseAccelForMovementMult, 0.5f);
            m_bShowInstrOnCollect = m_UserSettings.GetValueOrDefault<bool>(szSettingShowInstrOnCollect, true);
            m_szUsername = m_UserSettings.GetValueOrDefault<string>(szSettingUsername, AppResources.PLAYER);
            // Both m_LevelUnlocked and m_Difficulty default to 0, which for difficulty is the
            // DIFFICULTY_EASY value.
            m_LevelUnlocked = m_UserSettings.GetValueOrDefault<int>(szSettingNumLevelsUnlocked, 0);
            m_Difficulty = m_UserSettings.GetValueOrDefault<int>(szSettingDifficulty, 0);
            m_MultiKillTotal = m_UserSettings.GetValueOrDefault<int>(szSettingMultiKillTotal, 0);
            m_uGamesPlayed = m_UserSettings.GetValueOrDefault<uint>(szSettingGamesPlayed, 0);
            m_VolumeSFX = m_UserSettings.GetValueOrDefault<float>(szSettingVolumeSFX, 1.0f);
            m_VolumeMusic = m_UserSettings.GetValueOrDefault<float>(szSettingVolumeMusic, 1.0f);

            // get stars stats
            m_StarProgress[0] = m_UserSettings.GetValueOrDefault<int>(szSettingLevel1Stars, 0);
            m_StarProgress[1] = m_UserSettings.GetValueOrDefault<int>(szSettingLevel2Stars, 0);
            m_StarProgress[2] = m_UserSettings.GetValueOrDefault<int>(szSettingLevel3Stars, 0);
            m_StarProgress[3] = m_UserSettings.GetValueOrDefault<int>(szSettingLevel4Stars, 0);
            m_StarProgress[4] = m_UserSettings.GetValueOrDefault<int>(szSettingLevel5Stars, 0);
            m_StarProgress[5] = m_UserSettings.GetValueOrDefault<int>(szSettingLevel6Stars, 0);

            // get ammo selection
            m_nAmmoSelection[0] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection0, 0);
            m_nAmmoSelection[1] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection1, 0);
            m_nAmmoSelection[2] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection2, 0);
            m_nAmmoSelection[3] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection3, 0);
            m_nAmmoSelection[4] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection4, 0);
            m_nAmmoSelection[5] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection5, 0);
            m_nAmmoSelection[6] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection6, 0);
            m_nAmmoSelection[7] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection7, 0);
            m_nAmmoSelection[8] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection8, 0);
            m_nAmmoSelection[9] = m_UserSettings.GetValueOrDefault<int>(szSettingAmmoSelection9, 0);
        }
        /// <summary>
        /// Writes every value LoadPreferences reads, under the same keys, then saves the store
        /// once.
        /// </summary>
        public void SavePreferences()
        {
            m_UserSettings.AddOrUpdateValue(szSettingPointsToSpend, m_PointsToSpend);
            m_UserSettings.AddOrUpdateValue(szSettingUseAccelForMovement, m_bWalkOnLeft);
            m_UserSettings.AddOrUpdateValue(szSettingUseTiltToWalk, m_bUsingTiltToWalk);
            m_UserSettings.AddOrUpdateValue(szSettingUseManualCursor, m_bUsingManualCursor);
            m_UserSettings.AddOrUpdateValue(szSettingSoundMuted, m_bMute);
            m_UserSettings.AddOrUpdateValue(szSettingUseAccelForMovementMult, m_ACCELERATION_MULTIPLIER);
            m_UserSettings.AddOrUpdateValue(szSettingNumLevelsUnlocked, m_LevelUnlocked);
            m_UserSettings.AddOrUpdateValue(szSettingDifficulty, m_Difficulty);
            m_UserSettings.AddOrUpdateValue(szSettingMultiKillTotal, m_MultiKillTotal);
            m_UserSettings.AddOrUpdateValue(szSettingGamesPlayed, m_uGamesPlayed);
            m_UserSettings.AddOrUpdateValue(szSettingShowInstrOnCollect, m_bShowInstrOnCollect);
            m_UserSettings.AddOrUpdateValue(szSettingVolumeMusic, m_VolumeMusic);
            m_UserSettings.AddOrUpdateValue(szSettingVolumeSFX, m_VolumeSFX);
            m_UserSettings.AddOrUpdateValue(szSettingUsername, m_szUsername);

            // Stars
            m_UserSettings.AddOrUpdateValue(szSettingLevel1Stars, m_StarProgress[0]);
            m_UserSettings.AddOrUpdateValue(szSettingLevel2Stars, m_StarProgress[1]);
            m_UserSettings.AddOrUpdateValue(szSettingLevel3Stars, m_StarProgress[2]);
            m_UserSettings.AddOrUpdateValue(szSettingLevel4Stars, m_StarProgress[3]);
            m_UserSettings.AddOrUpdateValue(szSettingLevel5Stars, m_StarProgress[4]);
            m_UserSettings.AddOrUpdateValue(szSettingLevel6Stars, m_StarProgress[5]);


            // Ammo selection
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection0, m_nAmmoSelection[0]);
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection1, m_nAmmoSelection[1]);
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection2, m_nAmmoSelection[2]);
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection3, m_nAmmoSelection[3]);
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection4, m_nAmmoSelection[4]);
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection5, m_nAmmoSelection[5]);
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection6, m_nAmmoSelection[6]);
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection7, m_nAmmoSelection[7]);
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection8, m_nAmmoSelection[8]);
            m_UserSettings.AddOrUpdateValue(szSettingAmmoSelection9, m_nAmmoSelection[9]);

            m_UserSettings.Save();
        }
        /// <summary>
        /// An index at or above NUM_AMMOSELECTION reads as 0 instead of reaching the array.
        /// </summary>
        public int GetAmmoSelection(int idx)
        {
            if (idx < NUM_AMMOSELECTION)
            {
                return m_nAmmoSelection[idx];
            }
            return 0;
        }
        /// <summary>
        /// An index at or above NUM_AMMOSELECTION is ignored. The new value lives only in memory
        /// until SavePreferences runs.
        /// </summary>
        public void SetAmmoSelection(int idx, int nVal)
        {
            if (idx < NUM_AMMOSELECTION)
            {
                m_nAmmoSelection[idx] = nVal;
            }
        }
        /// <summary>
        /// Neither accessor checks bounds or caps, so SetAmmo stores the count as given, even above
        /// the weapon's MAX_AMMO value.
        /// </summary>
        public uint GetAmmo(int weaponIdx) { return m_Ammo[weaponIdx]; }
        public void SetAmmo(uint ammount, uint weaponIdx) { m_Ammo[weaponIdx] = ammount; }
        /// <summary>
        /// Copies all MAX_WEAPONS live counts into the snapshot; ResetAmmo copies them back.
        /// </summary>
        public void StoreAmmo()
        {
            for (int i = 0; i < MAX_WEAPONS; i++)
            {
                m_AmmoStored[i] = m_Ammo[i];
            }
        }
        /// <summary>
        /// Restores the counts from the last StoreAmmo, discarding any ammo used or gained since.
        /// </summary>
        public void ResetAmmo()
        {
            for (int i = 0; i < MAX_WEAPONS; i++)
            {
                m_Ammo[i] = m_AmmoStored[i];
            }
        }
        /// <summary>
        /// Adds a pickup, clamps it to maxAmmo, then updates the HUD buttons. For example, 15
        /// missiles plus 6 with a maximum of 18 gives 21, which is clamped to 18.
        /// </summary>
        public void IncrementAmmo(uint ammount, uint weaponIdx, uint maxAmmo)
        {
            m_Ammo[weaponIdx] += ammount;            
            if (m_Ammo[weaponIdx] > maxAmmo)
            {
                m_Ammo[weaponIdx] = maxAmmo;
            }
            // With collect instructions on, all button prompts are cleared first. Missile,
            // airstrike and hammer pickups then show their instruction prompt (0, 1 or 2) and
            // return, skipping the weapon-button handling below, while other weapons fall through.
            if (m_bShowInstrOnCollect)
            {
                m_Game.m_HudManager.TurnOffAllInstructionsOnButtons();
                switch (weaponIdx)
                {
                    case WEAPON_INDEX_MISSILE:
                        m_Game.m_HudManager.SetInstructionBtnState(HudManager.BTN_STATE_SHOWINSTRUCTION_GOINGON, 0);
                        return;
                    case WEAPON_INDEX_AIRSTRIKE:
                        m_Game.m_HudManager.SetInstructionBtnState(HudManager.BTN_STATE_SHOWINSTRUCTION_GOINGON, 1);
                        return;
                    case WEAPON_INDEX_HAMMEROFFUCK:
                        m_Game.m_HudManager.SetInstructionBtnState(HudManager.BTN_STATE_SHOWINSTRUCTION_GOINGON, 2);
                        return;
                    default:
                        break;
                }
            }
            // When pickups should disable the weapon, flamethrower, both lasers and big rounds map
            // to a HUD button tag whose state is checked. Airstrike, hammer and any other index
            // return without touching any button.
            if (m_bDisableWeaponOnCollect)
            {
                int nButtonTag = -1;
                switch (weaponIdx)
                {
                    case WEAPON_INDEX_FLAMETHROWER:
                        nButtonTag = HudManager.BTN_INDEX_FLAMETHROWER;                        
                        break;
                    case WEAPON_INDEX_SIMPLELASER:
                    case WEAPON_INDEX_DOUBLELASER:  // Xbeam also has laser function(x2 laser)
                        nButtonTag = HudManager.BTN_INDEX_LASER;                        
                        break;
                    case WEAPON_INDEX_BIGROUNDS:
                        nButtonTag = HudManager.BTN_INDEX_BIGROUNDS;
                        
                        break;
                    case WEAPON_INDEX_AIRSTRIKE:
                    case WEAPON_INDEX_HAMMEROFFUCK:
                        return;
                    default:
                        return;
                }
                // Only a button that is currently on is set going off; buttons in any other state
                // are left alone.
                if (m_Game.m_HudManager.GetWeaponBtnState(nButtonTag) == HudManager.BTN_STATE_ON)
                {
                    m_Game.m_HudManager.SetWeaponBtnState(HudManager.BTN_STATE_GOINGOFF, (int)weaponIdx);
                }
            }
            else
            {
                // Otherwise every weapon that reaches this point has its button set going on.
                m_Game.m_HudManager.SetWeaponBtnState(HudManager.BTN_STATE_GOINGON, (int)weaponIdx);
            }
        }
        /// <summary>
        /// Uses one round. At zero it returns false and leaves the count at 0, so the unsigned
        /// count never wraps.
        /// </summary>
        public bool DecrementAmmo(uint weaponIdx)
        {
            if (m_Ammo[weaponIdx] > 0)
            {
                m_Ammo[weaponIdx]--;
                return true;
            }
            return false;
        }
        /// <summary>
        /// True for any nonzero count.
        /// </summary>
        public bool HasAmmo(uint weaponIdx)
        {
            if (m_Ammo[weaponIdx] == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Fill fraction from 0 to 1 for display. For example, 30 of 60 laser rounds gives 0.5, and
        /// a count above maxAmmo clamps to 1.
        /// </summary>
        public float GetAmmoNormal(uint weaponIdx, uint maxAmmo) 
        { 
            return MathHelper.Clamp(m_Ammo[weaponIdx] / (float)maxAmmo, 0, 1); 
        }
        /// <summary>
        /// Describes the next unpassed stage and its reward for one collision type, or returns the
        /// completed text once all four stages are passed. Returns null for COLLISIONTYPE_NONE
        /// before it indexes any table.
        /// </summary>
        public string GetStoredWpnKillsChallengeString(int collisionType)
        {
            if (collisionType == COLLISIONTYPE_NONE)
            {
                return null;
            }

            // get # of kills
            uint kills = m_StoredWpnKills.kills[collisionType];
            int nTotalCompleted = 0;
            for (int i = 0; i < CHALLENGE_WPNKILLS_NUMSTAGES; i++)
            {
                // A stage counts as passed once kills reach its threshold, the count at which
                // IncrementWpnKills awards it. With 25 missile kills, only the first stage (10) is
                // passed, and stage II's 20-point reward is shown.
                if (kills >= g_WeaponKillsChallenge[collisionType, i])
                {
                    ++nTotalCompleted;
                }
            }
            // For example, a row of 10, 25, 50, 100 with 25 kills passes two stages, so
            // nTotalCompleted is 2 and the stage III label is built with that row's column 2
            // reward.
            string challengeString = null;
            if (nTotalCompleted == CHALLENGE_WPNKILLS_NUMSTAGES)
            {
                challengeString = AppResources.CHALLENGES_COMPLETED;
            }
            else
            {
                // The count of passed stages also gives the next stage's index, so nTotalCompleted
                // picks both the label and the reward column.
                if (nTotalCompleted == (CHALLENGE_WPNKILLS_NUMSTAGES - 1))
                {
                    challengeString = AppResources.CHALLENGE_IV + "     " + g_WeaponKillsChallengeReward[collisionType, nTotalCompleted] + " " + AppResources.POINTS_REWARD;
                }
                else if (nTotalCompleted == (CHALLENGE_WPNKILLS_NUMSTAGES - 2))
                {
                    challengeString = AppResources.CHALLENGE_III + "     " + g_WeaponKillsChallengeReward[collisionType, nTotalCompleted] + " " + AppResources.POINTS_REWARD;
                }
                else if (nTotalCompleted == (CHALLENGE_WPNKILLS_NUMSTAGES - 3))
                {
                    challengeString = AppResources.CHALLENGE_II + "     " + g_WeaponKillsChallengeReward[collisionType, nTotalCompleted] + " " + AppResources.POINTS_REWARD;
                }
                else if (nTotalCompleted == (CHALLENGE_WPNKILLS_NUMSTAGES - 4)) // first level challenge
                {
                    challengeString = AppResources.CHALLENGE_I + "     " + g_WeaponKillsChallengeReward[collisionType, nTotalCompleted] + " " + AppResources.POINTS_REWARD;
                }
            }           
            return challengeString;
        }
        /// <summary>
        /// Builds a progress line for one collision type. Once the last threshold is reached it
        /// shows the total; otherwise it shows kills over the next threshold. The shield row uses
        /// wording about dodged impacts instead of kills.
        /// </summary>
        public string GetStoredWpnKillsStatusString(int collisionType)
        {
            string sz =  "";
            if (collisionType == COLLISIONTYPE_NONE)
            {
                return null;
            }
            int kills = (int)m_StoredWpnKills.kills[collisionType];

            // At exactly the last threshold this method already shows totals, as the challenge
            // string shows all stages done.
            if (kills >= g_WeaponKillsChallenge[collisionType, CHALLENGE_WPNKILLS_NUMSTAGES - 1])
            {
                if ((int)CollisionTag.kCollisionTag_Shield == collisionType)
                {
                    sz = AppResources.TOTAL_IMPACTS_DODGED + kills;
                }
                else
                {
                    sz = AppResources.TOTAL_KILLS + kills;
                }                
            }
            else
            {
                // For example, a row of 10, 30, 75, 150 with 30 kills skips 10, and also skips 30
                // because 30 is not below 30. It stops at 75, giving (30/75).
                for (int x = 0; x < CHALLENGE_WPNKILLS_NUMSTAGES; x++)
                {
                    uint uVal = g_WeaponKillsChallenge[collisionType, x];
                    if (kills < uVal)
                    {
                        if ((int)CollisionTag.kCollisionTag_Shield == collisionType)
                        {
                            sz = AppResources.DODGEIMPACTSWITHTHESHIELD;
                        }
                        else
                        {
                            sz = AppResources.GETKILLSWITHTHISWEAPON;
                        }                        
                        sz += " (" + kills + "/" + uVal + ")";
                        break;
                    }
                }
            }


            return sz;
        }
        /// <summary>
        /// Adds to both the game score and the level score; a negative value lowers both.
        /// </summary>
        public void AddScore(int score)
        {
            m_fScoreScale = 1.01f;
            m_Score += score;
            m_ScoreLevel += score;
        }
        /// <summary>
        /// Counts one kill and checks it against each threshold for equality, so each stage fires
        /// exactly once as the count rises past it. For example, in row 1 (thresholds 10, 25, 50,
        /// 100; rewards 10, 20, 50, 75), the 25th kill matches column 1. It queues the stage II
        /// label with +20 and adds 20 points earned in the level.
        /// </summary>
        public void IncrementWpnKills(uint collisionType)
        {
            m_StoredWpnKills.kills[collisionType]++;
            // get # of kills
            uint kills = m_StoredWpnKills.kills[collisionType];

            for (int i = 0; i < CHALLENGE_WPNKILLS_NUMSTAGES; i++)
            {
                if (kills == g_WeaponKillsChallenge[(int)collisionType, i])
                {
                    string szChallengeCompleted = null;
                    string szWpnStr = null;
                    // Weapon name for the HUD banner; a type with no matching case leaves it null.
                    switch ((CollisionTag)collisionType)
                    {
                        case CollisionTag.kCollisionTag_Machinegun:
                            szWpnStr = AppResources.CHALLENGE_NAME_MACHINEGUN;
                            break;
                        case CollisionTag.kCollisionTag_Missile:
                            szWpnStr = AppResources.CHALLENGE_NAME_MISSILE;
                            break;
                        case CollisionTag.kCollisionTag_Laser:
                            szWpnStr = AppResources.CHALLENGE_NAME_LASER;
                            break;
                        case CollisionTag.kCollisionTag_Xlaser:
                            szWpnStr = AppResources.CHALLENGE_NAME_2XLASER;
                            break;
                        case CollisionTag.kCollisionTag_WreckingBall:
                            szWpnStr = AppResources.CHALLENGE_NAME_FUCKHAMMER;
                            break;
                        case CollisionTag.kCollisionTag_Jet:
                            szWpnStr = AppResources.CHALLENGE_NAME_AIRSTRIKE;
                            break;
                        case CollisionTag.kCollisionTag_Flame:
                            szWpnStr = AppResources.CHALLENGE_NAME_FLAMETHROWER;
                            break;
                        case CollisionTag.kCollisionTag_BigBullet:
                            szWpnStr = AppResources.CHALLENGE_NAME_BIGROUND;
                            break;
                        case CollisionTag.kCollisionTag_Shield:
                            szWpnStr = AppResources.CHALLENGE_NAME_SHIELD;
                            break;
                    }
                    // The stage index picks the roman-numeral label, and the reward for that same
                    // stage is appended after a plus sign.
                    if (i == CHALLENGE_WPNKILLS_NUMSTAGES - 1)
                    {
                        szChallengeCompleted = AppResources.CHALLENGE_IV + "  +" + g_WeaponKillsChallengeReward[(int)collisionType, i];
                        // get total # of completed challenges
                        int nTotalCompleted = 0;
                        for (int j = 0; j < (uint)CollisionTag.kNumCollisionWeaponTypes; j++)
                        {
                            uint wpnKills = m_StoredWpnKills.kills[j];
                            if (wpnKills >= g_WeaponKillsChallenge[j, CHALLENGE_WPNKILLS_NUMSTAGES - 1])
                            {
                                ++nTotalCompleted;
                                if (nTotalCompleted >= (int)CollisionTag.kNumCollisionWeaponTypes)
                                {
                                    reportAchievement((int)(Achievement.completeAllChallenges), 100);
                                }
                            }
                        }
                        if (nTotalCompleted == 1)
                        {
                            reportAchievement((int)(Achievement.completeAllChallenges), 100);
                        }
                    }
                    else if (i == CHALLENGE_WPNKILLS_NUMSTAGES - 2)
                    {
                        szChallengeCompleted = AppResources.CHALLENGE_III + "  +" + g_WeaponKillsChallengeReward[(int)collisionType, i];  
                    }
                    else if (i == CHALLENGE_WPNKILLS_NUMSTAGES - 3)
                    {
                        szChallengeCompleted = AppResources.CHALLENGE_II + "  +" + g_WeaponKillsChallengeReward[(int)collisionType, i];
                    }                   
                    else if (i == CHALLENGE_WPNKILLS_NUMSTAGES - 4) // first level challenge
                    {
                        szChallengeCompleted = AppResources.CHALLENGE_I + "  +" + g_WeaponKillsChallengeReward[(int)collisionType, i];
                        reportAchievement((int)(Achievement.completeAChallenge), 100);
                    }

                    if (szChallengeCompleted != null)
                    {
                        m_Game.m_HudManager.QueueShowChallengeComplete(szChallengeCompleted, szWpnStr);
                    }
                    
                    // Kill counts are saved only here, on a threshold hit; counts between
                    // thresholds stay in memory until the next hit.
                    SaveWpnKills();
                    // The reward goes to spendable points and, being positive, is also added to
                    // the level's earned total.
                    IncrementPointsToSpend((int)g_WeaponKillsChallengeReward[(int)collisionType, i], true);
                    // Thresholds within a row are all different, so at most one can match, and the
                    // break ends the scan.
                    break;
                }
            }
        }
        public void reportAchievement(int identifier, float percent)
        {
            
        }
        /// <summary>
        /// Raw axis value as the handler stores it: 0 is X, 1 is Y and 2 is Z.
        /// </summary>
        public double GetAcceleroMeterValue(UInt16 idx)
        {
            return _accel[idx];
        }
        /// <summary>
        /// Raw value minus the stored offset. Offsets start at 0, so before any calibration this
        /// equals the raw value; for example, raw 0.3 with offset 0.1 gives 0.2.
        /// </summary>
        public double GetAcceleroMeterValueCalibrated(UInt16 idx)
        {
            return _accel[idx] - _accelCalibration[idx];
        }
        /// <summary>
        /// Stores one offset per axis; passing an axis's current raw value makes that axis read 0
        /// at that moment.
        /// </summary>
        public void SetAcceleroMeterValuesCalibration(float fAccel, UInt16 idx)
        {
            _accelCalibration[idx] = fAccel;
        }
        /// <summary>
        /// Negative pts spend points and never count as earned, and the total is floored at 0. For
        /// example, 30 points with -50 gives -20, which is reset to 0.
        /// </summary>
        public void IncrementPointsToSpend(int pts, bool bEarnedInLevel)
        {
            if (pts > 0)
            {
                if (bEarnedInLevel)
                {
                    m_PointsEarnedInLevel += pts;
                }
            }
            
            m_PointsToSpend += pts;
            
            if (m_PointsToSpend < 0)
            {
                m_PointsToSpend = 0;
            }
        }
        /// <summary>
        /// Turning the shield off always works. Turning it on needs a shield charge above 0 and
        /// also adds the robot's shield state. The sound plays only when the shield actually
        /// changes.
        /// </summary>
        public void ToggleShield()
        {
            if (m_Game.m_Robot.m_bShieldOn)
            {
                m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Shield);
                m_Game.m_Robot.m_bShieldOn = false;
            }
            else
            {
                if (m_fShield > 0)
                {
                    m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Shield);
                    m_Game.m_Robot.m_bShieldOn = true;
                    m_Game.m_Robot.AddState(MainPlayerEntity.State_Shield);
                }
            }
        }
        /// <summary>
        /// Counts calls, one per update.
        /// </summary>
        public void Update()
        {
            ++m_FrameCounter;
        }
        /// <summary>
        /// Opens the marketplace page for player one only in trial mode, and does nothing
        /// otherwise.
        /// </summary>
        public void GetFullVersionIfTrial()
        {
            if (IsTrialMode)
            {
                Guide.ShowMarketplace(PlayerIndex.One);
            }
        }
    }

}
