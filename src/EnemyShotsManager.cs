/*
 * Runs a fixed pool of enemy projectiles. Callers claim a free slot with ActivateEnemyShot or
 * ActivateEnemySimpleShot, which copy the WeaponSetup fields into the slot and pick a sprite frame
 * and start size from the packed ShotType. On each update, UpdateEnemyShots moves every active
 * slot with the scrolling background, applies the motion rule of its type, tests it against the
 * floor and the robot, and draws it from one texture using a table of source rectangles. Hits and
 * floor impacts clear bActive and start an explosion, and hits also take health from the robot.
 * Green laser slots are moved, drawn and timed by UpdateGreenLaser instead of the shared draw
 * step.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Damaged
{
    /// <summary>
    /// Owns the shot pool and the sprite rectangle table, and reaches the robot, sound, explosion,
    /// enemy, scroll and sprite-batch objects through the Game1 reference.
    /// </summary>
    public class EnemyShotsManager
    {
        /// <summary>
        /// Size of the shot pool; when every slot is busy a new shot request returns -1 and the
        /// shot is dropped.
        /// </summary>
        public const uint MAX_ENEMY_SHOTS_ACTIVE = 10;

        /// <summary>
        /// The robot's shots as collision codes (GlobalDefines.COLLISIONTYPE_*).
        /// </summary>
        public enum EEnemyShotType : uint
        {
            /// <summary>
            /// Each member takes its value from the matching GlobalDefines collision code, so a
            /// member cast to uint compares directly with those codes.
            /// </summary>
            kEnemyShotType_MachineGun = GlobalDefines.COLLISIONTYPE_MACHINEGUN,
            kEnemyShotType_NormalBom = GlobalDefines.COLLISIONTYPE_MISSILE,
            kEnemyShotType_LaserOrange = GlobalDefines.COLLISIONTYPE_SIMPLELASER,
            kEnemyShotType_LaserBlue = GlobalDefines.COLLISIONTYPE_DOUBLELASER,
            kEnemyShotType_FuckHammer = GlobalDefines.COLLISIONTYPE_FUCKHAMMER,
            kEnemyShotType_BigBomb = GlobalDefines.COLLISIONTYPE_AIRSTRIKE,
            kEnemyShotType_Flame = GlobalDefines.COLLISIONTYPE_FLAMETHROWER,
            kEnemyShotType_BigRoudn = GlobalDefines.COLLISIONTYPE_BIGROUND
        }
        /// <summary>
        /// A packed ShotType keeps the movement type in the low byte and the sprite variation in
        /// bits 16 to 23. For example, 0x00030005 masks to type 5 and variation 0x00030000, which
        /// is ENEMYSHOT_VARIATION_4.
        /// </summary>
        public const uint ENEMYSHOT_TYPE_MASK = 0x000000FF;
        public const uint ENEMYSHOT_VARIATION_MASK = 0x00FF0000;
        /// <summary>
        /// Variation 1 is zero, so a ShotType with no variation bits reaches the default case in
        /// ActivateEnemyShot and gets the RPG_A sprite, as do variations 8 to 10, which have no
        /// case of their own.
        /// </summary>
        public const uint ENEMYSHOT_VARIATION_1 = 0x00000000;
        public const uint ENEMYSHOT_VARIATION_2 = 0x00010000;
        public const uint ENEMYSHOT_VARIATION_3 = 0x00020000;
        public const uint ENEMYSHOT_VARIATION_4 = 0x00030000;
        public const uint ENEMYSHOT_VARIATION_5 = 0x00040000;
        public const uint ENEMYSHOT_VARIATION_6 = 0x00050000;
        public const uint ENEMYSHOT_VARIATION_7 = 0x00060000;
        public const uint ENEMYSHOT_VARIATION_8 = 0x00070000;
        public const uint ENEMYSHOT_VARIATION_9 = 0x00080000;
        public const uint ENEMYSHOT_VARIATION_10 = 0x00090000;

        /// <summary>
        /// Each block gives a source rectangle in the walker texture and its FRAME index into
        /// m_EnemyShotsSrcRects; the width and height also serve as the shot's unscaled on-screen
        /// size.
        /// </summary>
        public const int RPG_A_X = 942;
        public const int RPG_A_Y = 26;
        public const int RPG_A_WIDTH = 22;
        public const int RPG_A_HEIGHT = 11;
        public const int RPG_A_FRAME = 0;

        /// <summary>
        /// Same texture region as RPG_A, stored under its own frame index.
        /// </summary>
        public const int RPG_B_X = 942;
        public const int RPG_B_Y = 26;
        public const int RPG_B_WIDTH = 22;
        public const int RPG_B_HEIGHT = 11;
        public const int RPG_B_FRAME = 1;

        public const int BULLET_A_X = 924;
        public const int BULLET_A_Y = 161;
        public const int BULLET_A_WIDTH = 28;
        public const int BULLET_A_HEIGHT = 8;
        public const int BULLET_A_FRAME = 2;

        public const int BULLET_B_X = 924;
        public const int BULLET_B_Y = 171;
        public const int BULLET_B_WIDTH = 28;
        public const int BULLET_B_HEIGHT = 9;
        public const int BULLET_B_FRAME = 3;

        public const int BULLET_C_X = 924;
        public const int BULLET_C_Y = 182;
        public const int BULLET_C_WIDTH = 19;
        public const int BULLET_C_HEIGHT = 9;
        public const int BULLET_C_FRAME = 4;

        public const int BULLET_D_X = 924;
        public const int BULLET_D_Y = 155;
        public const int BULLET_D_WIDTH = 14;
        public const int BULLET_D_HEIGHT = 5;
        public const int BULLET_D_FRAME = 5;

        public const int TRIDENT_X = 924;
        public const int TRIDENT_Y = 202;
        public const int TRIDENT_WIDTH = 47;
        public const int TRIDENT_HEIGHT = 11;
        public const int TRIDENT_FRAME = 6;

        /// <summary>
        /// The green laser is drawn from three stacked pieces that share X and size and differ only
        /// in Y: a top cap, a stretched middle and a bottom.
        /// </summary>
        public const int GREENLASER_X = 972;
        public const int GREENLASER_TOP_Y = 195;
        public const int GREENLASER_MIDDLE_Y = 204;
        public const int GREENLASER_BOTTOM_Y = 219;
        public const int GREENLASER_WIDTH = 9;
        public const int GREENLASER_HEIGHT = 7;
        public const int GREENLASER_TOP_FRAME = 7;
        public const int GREENLASER_MIDDLE_FRAME = 8;
        public const int GREENLASER_BOTTOM_FRAME = 9;

        public const int GREENLASER_ENTITY_X = 972;
        public const int GREENLASER_ENTITY_Y = 196;
        public const int GREENLASER_ENTITY_WIDTH = 9;
        public const int GREENLASER_ENTITY_HEIGHT = 30;
        public const int GREENLASER_ENTITY_FRAME = 10;

        public const int BLUELASER_ENTITY_X = 972;
        public const int BLUELASER_ENTITY_Y = 159;
        public const int BLUELASER_ENTITY_WIDTH = 10;
        public const int BLUELASER_ENTITY_HEIGHT = 30;
        public const int BLUELASER_ENTITY_FRAME = 11;

        /// <summary>
        /// Same texture region as RPG_A, stored under frame 12.
        /// </summary>
        public const int UPDOWN_MISSILE_A_X = 942;
        public const int UPDOWN_MISSILE_A_Y = 26;
        public const int UPDOWN_MISSILE_A_WIDTH = 22;
        public const int UPDOWN_MISSILE_A_HEIGHT = 11;
        public const int UPDOWN_MISSILE_A_FRAME = 12;

        public const int ENEMY_ROCKET_X = 711;
        public const int ENEMY_ROCKET_Y = 923;
        public const int ENEMY_ROCKET_WIDTH = 53;
        public const int ENEMY_ROCKET_HEIGHT = 44;
        public const int ENEMY_ROCKET_FRAME = 13;

        /// <summary>
        /// Length of the rectangle table; every FRAME constant above must stay below it, and the
        /// constructor fills each index from 0 to 13.
        /// </summary>
        public const int ENEMY_SHOTS_NUMFRAMES = 14;

        Game1 m_Game;
        /// <summary>
        /// Slots are created once in the constructor and then reused, so code that reads a slot
        /// does not check it for null.
        /// </summary>
        EnemyShot[] m_EnemyShot = new EnemyShot[MAX_ENEMY_SHOTS_ACTIVE];
        /// <summary>
        /// Indexed by a shot's frame value when drawing.
        /// </summary>
        Rectangle[] m_EnemyShotsSrcRects = new Rectangle[ENEMY_SHOTS_NUMFRAMES];

        //-----------------------------------------------------------------------
        // Name: EnemyShotsManager
        // Object: Constructor
        //-----------------------------------------------------------------------
        public EnemyShotsManager(Game1 game)
        {
            m_Game = game;
            // Create our m_EnemyShot
            for (uint i = 0; i < MAX_ENEMY_SHOTS_ACTIVE; i++)
            {
                m_EnemyShot[i] = new EnemyShot();
            }

            // Create our source rectangles
            m_EnemyShotsSrcRects[0] = new Rectangle(RPG_A_X, RPG_A_Y, RPG_A_WIDTH, RPG_A_HEIGHT);
            m_EnemyShotsSrcRects[1] = new Rectangle(RPG_B_X, RPG_B_Y, RPG_B_WIDTH, RPG_B_HEIGHT);
            m_EnemyShotsSrcRects[2] = new Rectangle(BULLET_A_X, BULLET_A_Y, BULLET_A_WIDTH, BULLET_A_HEIGHT);
            m_EnemyShotsSrcRects[3] = new Rectangle(BULLET_B_X, BULLET_B_Y, BULLET_B_WIDTH, BULLET_B_HEIGHT);
            m_EnemyShotsSrcRects[4] = new Rectangle(BULLET_C_X, BULLET_C_Y, BULLET_C_WIDTH, BULLET_C_HEIGHT);
            m_EnemyShotsSrcRects[5] = new Rectangle(BULLET_D_X, BULLET_D_Y, BULLET_D_WIDTH, BULLET_D_HEIGHT);
            // From here the index is the FRAME constant itself; the literal indexes 0 to 5 above
            // equal the RPG_A to BULLET_D frame constants.
            m_EnemyShotsSrcRects[TRIDENT_FRAME] = new Rectangle(TRIDENT_X, TRIDENT_Y, TRIDENT_WIDTH, TRIDENT_HEIGHT);
            m_EnemyShotsSrcRects[UPDOWN_MISSILE_A_FRAME] = new Rectangle(UPDOWN_MISSILE_A_X, UPDOWN_MISSILE_A_Y, UPDOWN_MISSILE_A_WIDTH, UPDOWN_MISSILE_A_HEIGHT);
            m_EnemyShotsSrcRects[ENEMY_ROCKET_FRAME] = new Rectangle(ENEMY_ROCKET_X, ENEMY_ROCKET_Y, ENEMY_ROCKET_WIDTH, ENEMY_ROCKET_HEIGHT);
            m_EnemyShotsSrcRects[GREENLASER_TOP_FRAME] = new Rectangle(GREENLASER_X, GREENLASER_TOP_Y, GREENLASER_WIDTH, GREENLASER_HEIGHT);
            m_EnemyShotsSrcRects[GREENLASER_MIDDLE_FRAME] = new Rectangle(GREENLASER_X, GREENLASER_MIDDLE_Y, GREENLASER_WIDTH, GREENLASER_HEIGHT);
            m_EnemyShotsSrcRects[GREENLASER_BOTTOM_FRAME] = new Rectangle(GREENLASER_X, GREENLASER_BOTTOM_Y, GREENLASER_WIDTH, GREENLASER_HEIGHT);
            m_EnemyShotsSrcRects[GREENLASER_ENTITY_FRAME] = new Rectangle(GREENLASER_ENTITY_X, GREENLASER_ENTITY_Y, GREENLASER_ENTITY_WIDTH, GREENLASER_ENTITY_HEIGHT);
            m_EnemyShotsSrcRects[BLUELASER_ENTITY_FRAME] = new Rectangle(BLUELASER_ENTITY_X, BLUELASER_ENTITY_Y, BLUELASER_ENTITY_WIDTH, BLUELASER_ENTITY_HEIGHT);  
            // Assign our trails
            for (uint i = 0; i < MAX_ENEMY_SHOTS_ACTIVE; i++)
            {
                // Each slot gets its own trail with these default settings; only the rocket
                // vehicle type changes them, at activation.
                m_EnemyShot[i].m_Trail = new SimpleTrail(m_Game, 0, 2.0f, 0.1f);
            }
        }

        //-----------------------------------------------------------------------
        // Name: ActivateEnemyShot
        // Object: called the enemy activates a shot 
        //-----------------------------------------------------------------------
        public int ActivateEnemyShot(Rectangle rct, WeaponSetup pWpnSetup, float floorY, float fScale)
        {
            // Passes -1 as the weapon index, so the shot is tied to no enemy weapon;
            // UpdateGreenLaser reads that index to find its mine.
            return ActivateEnemyShot(rct, pWpnSetup, floorY, fScale, -1);
        }

        /// <summary>
        /// Claims the lowest-numbered inactive slot, fills it from the weapon setup and returns its
        /// index. It returns -1 during game over or when all slots are busy. rct is the firing
        /// rectangle, floorY is the Y where falling shots explode, and fScale scales the offset,
        /// the size and some speeds.
        /// </summary>
        public int ActivateEnemyShot(Rectangle rct, WeaponSetup pWpnSetup, float floorY, float fScale, short idx)
        {
            int toReturn = -1;
            // The game-over check runs before the scan, so no slot is touched after the game ends.
            if(m_Game.m_GameStats._CurrentState == GameState.kState_GameOver) return toReturn;
            for (int i = 0; i < MAX_ENEMY_SHOTS_ACTIVE; i++)
            {
                if (!m_EnemyShot[i].bActive)
                {
                    // Clears trail points left by the slot's earlier shot before the slot is
                    // reused.
                    m_EnemyShot[i].m_Trail.Reset();
                    // The setup offset is scaled like the rest of the shot: an offset of (20, -8)
                    // at fScale 0.5 moves rct by (10, -4). rct is a struct copy, so the caller's
                    // rectangle does not change.
                    rct.X += (int)(pWpnSetup.offset.X * fScale);
                    rct.Y += (int)(pWpnSetup.offset.Y * fScale);
                    m_EnemyShot[i].weaponIdx = idx;
                    // The per-type phase logic in the update reads state and time, so both restart
                    // at zero for every new shot.
                    m_EnemyShot[i].state = 0;
                    m_EnemyShot[i].bActive = true;
                    m_EnemyShot[i].time = 0;
                    // The full packed value is stored; the update masks it to get the movement
                    // type.
                    m_EnemyShot[i].type = pWpnSetup.ShotType;
                    m_EnemyShot[i].fDamageItDoes = pWpnSetup.fDamageItDoes;
                    m_EnemyShot[i].fRotation = pWpnSetup.fShootingAngle;
                    m_EnemyShot[i].explosionType = pWpnSetup.ExplosionType;
                    m_EnemyShot[i].fExplosionSize = pWpnSetup.fExplosionSize;
                    m_EnemyShot[i].SpeedChange = pWpnSetup.SpeedChange;
                    m_EnemyShot[i].fFloorY = floorY;
                    m_EnemyShot[i].fScale = fScale;

                    // First picks the sprite frame and unscaled size from the variation bits; the
                    // type switch below may override them.
                    switch (pWpnSetup.ShotType & ENEMYSHOT_VARIATION_MASK)
                    {
                        case ENEMYSHOT_VARIATION_2:
                            m_EnemyShot[i].posSize.Z = RPG_B_WIDTH;
                            m_EnemyShot[i].posSize.W = RPG_B_HEIGHT;
                            m_EnemyShot[i].frame = RPG_B_FRAME;
                            break;
                        case ENEMYSHOT_VARIATION_3:
                            m_EnemyShot[i].posSize.Z = BULLET_A_WIDTH;
                            m_EnemyShot[i].posSize.W = BULLET_A_HEIGHT;
                            m_EnemyShot[i].frame = BULLET_A_FRAME;
                            break;
                        case ENEMYSHOT_VARIATION_4:
                            m_EnemyShot[i].posSize.Z = BULLET_B_WIDTH;
                            m_EnemyShot[i].posSize.W = BULLET_B_HEIGHT;
                            m_EnemyShot[i].frame = BULLET_B_FRAME;
                            break;
                        case ENEMYSHOT_VARIATION_5:
                            // Only this variation shrinks its sprite: 19x9 becomes 14.25x4.5
                            // before fScale is applied.
                            m_EnemyShot[i].posSize.Z = BULLET_C_WIDTH * 0.75f;
                            m_EnemyShot[i].posSize.W = BULLET_C_HEIGHT * 0.5f;
                            m_EnemyShot[i].frame = BULLET_C_FRAME;
                            break;
                        case ENEMYSHOT_VARIATION_6:
                            m_EnemyShot[i].posSize.Z = BULLET_D_WIDTH;
                            m_EnemyShot[i].posSize.W = BULLET_D_HEIGHT;
                            m_EnemyShot[i].frame = BULLET_D_FRAME;
                            break;
                        case ENEMYSHOT_VARIATION_7:
                            m_EnemyShot[i].posSize.Z = TRIDENT_WIDTH;
                            m_EnemyShot[i].posSize.W = TRIDENT_HEIGHT;
                            m_EnemyShot[i].frame = TRIDENT_FRAME;
                            break;
                        default:
                            m_EnemyShot[i].posSize.Z = RPG_A_WIDTH;
                            m_EnemyShot[i].posSize.W = RPG_A_HEIGHT;
                            m_EnemyShot[i].frame = RPG_A_FRAME;
                            break;
                    }

                    // Then sets the start position and velocity by movement type; a type without a
                    // case keeps the variation size but is set to frame 0.
                    switch (pWpnSetup.ShotType & ENEMYSHOT_TYPE_MASK)
                    {
                        // The lobbed and straight types start at the offset rct corner with the
                        // setup speed as given; they differ only in how the update moves them.
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_SIMPLETRAJECTORY:
                            {
                                m_EnemyShot[i].posSize.X = rct.X;
                                m_EnemyShot[i].posSize.Y = rct.Y;
                                m_EnemyShot[i].speed.X = pWpnSetup.speed.X;
                                m_EnemyShot[i].speed.Y = pWpnSetup.speed.Y;
                            }
                            break;                        
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHT:
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHTSMOKE:
                            {
                                m_EnemyShot[i].posSize.X = rct.X;
                                m_EnemyShot[i].posSize.Y = rct.Y;
                                m_EnemyShot[i].speed.X = pWpnSetup.speed.X;
                                m_EnemyShot[i].speed.Y = pWpnSetup.speed.Y;
                            }
                            break;
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_ROCKETVEHICLE:
                            {
                                // The rocket replaces the trail settings, sprite and size chosen
                                // by the variation.
                                m_EnemyShot[i].m_Trail.SetupVariables(3, 2.0f, 0.2f);
                                m_EnemyShot[i].frame = ENEMY_ROCKET_FRAME;
                                m_EnemyShot[i].posSize.X = rct.X + 10 * m_EnemyShot[i].fScale;
                                m_EnemyShot[i].posSize.Y = rct.Y + 10 * m_EnemyShot[i].fScale;
                                m_EnemyShot[i].posSize.Z = ENEMY_ROCKET_WIDTH;
                                m_EnemyShot[i].posSize.W = ENEMY_ROCKET_HEIGHT;
                                // The velocity is fixed here rather than taken from the setup: at
                                // fScale 1 it is (-2.39, -2.0), up and to the left. The update
                                // multiplies it by fScale again on every move.
                                m_EnemyShot[i].speed.X = -1.19512f * m_EnemyShot[i].fScale * 2.0f;
                                m_EnemyShot[i].speed.Y = -1.0f * m_EnemyShot[i].fScale * 2.0f;
                                m_EnemyShot[i].fRotation = MathHelper.ToRadians(0);
                                // Within this method, only the rocket plays a launch sound.
                                m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Missile);
                            }
                            break;
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_FIRSTUPTHENDOWN_A:
                            {
                                m_EnemyShot[i].posSize.X = rct.X;
                                m_EnemyShot[i].posSize.Y = rct.Y;
                                // The update subtracts speed.Y from Y, so the 0.1 set here makes
                                // the shot rise slowly.
                                m_EnemyShot[i].speed.X = 0;
                                m_EnemyShot[i].speed.Y = 0.1f;
                                m_EnemyShot[i].fRotation = MathHelper.ToRadians(90);
                            }
                            break;
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_GREENLASER:
                            {
                                // X centres the piece over rct using the unscaled width of 9;
                                // rct.Width 40 puts it 15.5 pixels in from rct.X. UpdateGreenLaser
                                // recomputes X on every update.
                                m_EnemyShot[i].posSize.Z = GREENLASER_WIDTH;
                                m_EnemyShot[i].posSize.W = GREENLASER_HEIGHT;                                
                                m_EnemyShot[i].posSize.X = rct.X + 0.5f * (rct.Width - m_EnemyShot[i].posSize.Z);
                                m_EnemyShot[i].posSize.Y = rct.Y - rct.Height + 3;
                                // For this type, fRotation holds a 0-to-1 fade level that
                                // UpdateGreenLaser animates; it starts fully transparent.
                                m_EnemyShot[i].fRotation = 0;
                            }
                            break;
                        default:
                            m_EnemyShot[i].frame = 0;
                            break;
                    }

                    // Scaling happens once, after both switches, so every branch sets unscaled
                    // sizes; BULLET_B at fScale 1.5 becomes 42x13.5.
                    m_EnemyShot[i].posSize.Z *= m_EnemyShot[i].fScale;
                    m_EnemyShot[i].posSize.W *= m_EnemyShot[i].fScale;

                    // Breaking at the first free slot means one call fills at most one slot.
                    toReturn = i;
                    break;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Fires a bolt along fShootingAngle at fSpeed, using rct's size as the drawn size and
        /// frame as the sprite. It calls ActivateEnemyShot with fScale 1 and a floor 30 pixels
        /// above the screen bottom. It then overwrites the type, so the update treats the slot as
        /// ENEMYSHOTTYPE_SIMPLELASER whatever pWpnSetup.ShotType held.
        /// </summary>
        public void ActivateEnemySimpleShot(Rectangle rct, uint frame, WeaponSetup pWpnSetup)
        {
            // Same game-over guard as ActivateEnemyShot, placed here so that nothing below runs.
            if (m_Game.m_GameStats._CurrentState == GameState.kState_GameOver) return;
            int idx = ActivateEnemyShot(rct, pWpnSetup, m_Game.m_GameStats.SCREEN_HEIGHT - 30, 1);
            // A full pool gives -1, and the bolt is skipped.
            if (idx >= 0)
            {                
                m_EnemyShot[idx].type = (uint)ShotTypeEnum.ENEMYSHOTTYPE_SIMPLELASER;
                // frame must be below ENEMY_SHOTS_NUMFRAMES, because the draw step indexes the
                // rectangle table with it.
                m_EnemyShot[idx].frame = frame;
                // The sprite is turned a quarter turn past the travel angle.
                m_EnemyShot[idx].fRotation = pWpnSetup.fShootingAngle + MathHelper.ToRadians(90);
                // The angle is in radians: 0 with fSpeed 5 gives (5, 0) per update, and π/2 gives
                // (0, 5), which is straight down because screen Y grows downward.
                m_EnemyShot[idx].speed.X = (float)Math.Cos(pWpnSetup.fShootingAngle) * pWpnSetup.fSpeed;
                m_EnemyShot[idx].speed.Y = (float)Math.Sin(pWpnSetup.fShootingAngle) * pWpnSetup.fSpeed;
                // Replaces the size set by ActivateEnemyShot; with fScale 1 that size was the
                // unscaled variation size.
                m_EnemyShot[idx].posSize.Z = rct.Width;
                m_EnemyShot[idx].posSize.W = rct.Height;
            }
        }
        
        //-----------------------------------------------------------------------
        // Name: UpdateEnemyShots
        // Object: moves, checks and draws the active enemy shots 
        //-----------------------------------------------------------------------
        public void UpdateEnemyShots()
        {
            // Added to each frame index when drawing; it stays zero in this method, so each shot
            // draws its own frame.
            uint offset = 0;

            // check for collisions
            for (int i = 0; i < MAX_ENEMY_SHOTS_ACTIVE; i++)
            {
                if (m_EnemyShot[i].bActive)
                {
                    // Every active shot drifts left with the background before its own motion, so
                    // even a shot with zero speed moves across the screen.
                    m_EnemyShot[i].posSize.X -= m_Game.m_ScrollLayersManager.m_fCurrentSpeed;
                    // time grows by TIMESTEP on each update after activation; the smoke, rocket
                    // and green laser logic read it.
                    m_EnemyShot[i].time += Game1.TIMESTEP;
                    // Only the low byte picks the motion rule; the variation bits matter only at
                    // activation.
                    switch (m_EnemyShot[i].type & ENEMYSHOT_TYPE_MASK)
                    {
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_SIMPLETRAJECTORY:
                            {
                                // Lobbed shot: horizontal speed decays toward zero by
                                // SpeedChange.X, and vertical speed grows by SpeedChange.Y, which
                                // gives an arc. With speed.X 3 and SpeedChange.X 1, the shot moves
                                // 3, then 2, then 1, then stays at 0; the clamps stop the speed
                                // from crossing zero.
                                m_EnemyShot[i].posSize.X += m_EnemyShot[i].speed.X;
                                m_EnemyShot[i].posSize.Y += m_EnemyShot[i].speed.Y;
                                if (m_EnemyShot[i].speed.X > 0)
                                {
                                    m_EnemyShot[i].speed.X -= m_EnemyShot[i].SpeedChange.X;
                                    if (m_EnemyShot[i].speed.X < 0) m_EnemyShot[i].speed.X = 0;
                                }
                                if (m_EnemyShot[i].speed.X < 0)
                                {
                                    m_EnemyShot[i].speed.X += m_EnemyShot[i].SpeedChange.X;
                                    if (m_EnemyShot[i].speed.X > 0) m_EnemyShot[i].speed.X = 0;
                                }
                                m_EnemyShot[i].speed.Y += m_EnemyShot[i].SpeedChange.Y;
                                // The sprite spins 1.5 degrees per update.
                                m_EnemyShot[i].fRotation -= MathHelper.ToRadians(1.5f);
                                // Reaching fFloorY explodes the shot at its position, using
                                // fExplosionSize as both width and height; continue skips drawing
                                // the slot.
                                if (m_EnemyShot[i].posSize.Y >= m_EnemyShot[i].fFloorY)
                                {

                                    m_EnemyShot[i].bActive = false;
                                    m_EnemyShot[i].posSize.Z = m_EnemyShot[i].posSize.W = m_EnemyShot[i].fExplosionSize;
                                    m_Game.m_ExplosionManager.ActivateExplosion(m_EnemyShot[i].posSize, m_EnemyShot[i].explosionType);                                    
                                    continue;
                                }
                                // The hit box is the robot's head render rect cut by 20 in width
                                // and 10 in height at its right and bottom edges. Only the shot's
                                // X,Y point is tested, not its full size.
                                Rectangle rect = new Rectangle((int)m_Game.m_Robot.m_RenderRectHead.X, (int)m_Game.m_Robot.m_RenderRectHead.Y, (int)m_Game.m_Robot.m_RenderRectHead.Z, (int)m_Game.m_Robot.m_RenderRectHead.W);
                                rect.Width -= 20;
                                rect.Height -= 10;

                                // See if we hit the head of the robot
                                if (rect.Contains((int)m_EnemyShot[i].posSize.X, (int)m_EnemyShot[i].posSize.Y))
                                {
                                    m_EnemyShot[i].bActive = false;
                                    m_EnemyShot[i].posSize.Z = m_EnemyShot[i].posSize.W = m_EnemyShot[i].fExplosionSize;
                                    
                                    m_Game.m_ExplosionManager.ActivateExplosion(m_EnemyShot[i].posSize, m_EnemyShot[i].explosionType);                                    
                                    m_Game.m_Robot.DeductHealth(m_EnemyShot[i].fDamageItDoes);
                                    continue;
                                }
                            }
                            break; 
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHTSMOKE:
                            {
                                // time has just grown by TIMESTEP and is reset to 0 at each puff,
                                // so this test holds on every update and leaves one smoke puff per
                                // update.
                                if (m_EnemyShot[i].time >= Game1.TIMESTEP)
                                {
                                    m_EnemyShot[i].time = 0;
                                    // The puff sits two velocity steps behind the shot, at half
                                    // its height, and is forced to 45x45.
                                    Rectangle rctSmokePos = new Rectangle((int)(m_EnemyShot[i].posSize.X - m_EnemyShot[i].speed.X * 2.0f), (int)(m_EnemyShot[i].posSize.Y + m_EnemyShot[i].posSize.W * 0.5f - m_EnemyShot[i].speed.Y * 2.0f), (int)m_EnemyShot[i].posSize.Z, (int)m_EnemyShot[i].posSize.W);
                                    rctSmokePos.Height = rctSmokePos.Width = 45;
                                    m_Game.m_Robot.ActivateSmoke2Particle(rctSmokePos);
                                }
                                m_EnemyShot[i].posSize.X += m_EnemyShot[i].speed.X;
                                m_EnemyShot[i].posSize.Y += m_EnemyShot[i].speed.Y;
                                // Straight shots speed up by 1% per update: -4 becomes -4.04, then
                                // -4.0804.
                                m_EnemyShot[i].speed.X *= 1.01f;
                                m_EnemyShot[i].speed.Y *= 1.01f;
                                // Smoking shots live until they are five widths past the left
                                // edge; plain straight shots below end at one width.
                                if (m_EnemyShot[i].posSize.X < -m_EnemyShot[i].posSize.Z * 5)
                                {
                                    m_EnemyShot[i].bActive = false;
                                    continue;
                                }
                                Rectangle rect = new Rectangle((int)m_Game.m_Robot.m_RenderRectHead.X, (int)m_Game.m_Robot.m_RenderRectHead.Y, (int)m_Game.m_Robot.m_RenderRectHead.Z, (int)m_Game.m_Robot.m_RenderRectHead.W);

                                // See if we hit the head of the robot
                                if (rect.Contains((int)m_EnemyShot[i].posSize.X, (int)m_EnemyShot[i].posSize.Y))
                                {
                                    m_EnemyShot[i].bActive = false;
                                    m_EnemyShot[i].posSize.Z = m_EnemyShot[i].posSize.W = m_EnemyShot[i].fExplosionSize;
                                    
                                    m_Game.m_ExplosionManager.ActivateExplosion(m_EnemyShot[i].posSize, m_EnemyShot[i].explosionType);
                                    m_Game.m_Robot.DeductHealth(m_EnemyShot[i].fDamageItDoes);
                                    continue;
                                }
                            }
                            break;
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHT:
                            {
                                m_EnemyShot[i].posSize.X += m_EnemyShot[i].speed.X;
                                m_EnemyShot[i].posSize.Y += m_EnemyShot[i].speed.Y;
                                m_EnemyShot[i].speed.X *= 1.01f;
                                m_EnemyShot[i].speed.Y *= 1.01f;
                                if (m_EnemyShot[i].posSize.X < -m_EnemyShot[i].posSize.Z)
                                {
                                    m_EnemyShot[i].bActive = false;
                                    continue;
                                }
                                // The hit box keeps only the left 80% of the head width.
                                Rectangle rect = new Rectangle((int)m_Game.m_Robot.m_RenderRectHead.X, (int)m_Game.m_Robot.m_RenderRectHead.Y, (int)(0.8f * m_Game.m_Robot.m_RenderRectHead.Z), (int)m_Game.m_Robot.m_RenderRectHead.W);

                                // See if we hit the head of the robot
                                if (rect.Contains((int)m_EnemyShot[i].posSize.X, (int)m_EnemyShot[i].posSize.Y))
                                {
                                    m_EnemyShot[i].bActive = false;
                                    m_EnemyShot[i].posSize.Z = m_EnemyShot[i].posSize.W = m_EnemyShot[i].fExplosionSize;
                                    
                                    m_Game.m_ExplosionManager.ActivateExplosion(m_EnemyShot[i].posSize, m_EnemyShot[i].explosionType);
                                    m_Game.m_Robot.DeductHealth(m_EnemyShot[i].fDamageItDoes);
                                    continue;
                                }
                            }
                            break;
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_FIRSTUPTHENDOWN_A:
                            {
                                // Y drops by speed.Y, so a positive speed rises. State 0 climbs at
                                // 0.1 per update until the shot is half a screen above the top;
                                // then a speed of -1 makes it fall 1 per update. State 1 ends the
                                // shot below the screen bottom. This type never tests the robot or
                                // the floor.
                                m_EnemyShot[i].posSize.Y -= m_EnemyShot[i].speed.Y;
                                if (m_EnemyShot[i].state == 0)
                                {
                                    if (m_EnemyShot[i].posSize.Y < -0.5f * m_Game.m_GameStats.SCREEN_HEIGHT)
                                    {
                                        m_EnemyShot[i].speed.Y = -1;
                                        m_EnemyShot[i].state++;
                                    }
                                }
                                else if (m_EnemyShot[i].state == 1)
                                {
                                    if (m_EnemyShot[i].posSize.Y >= m_Game.m_GameStats.SCREEN_HEIGHT)
                                    {
                                        m_EnemyShot[i].bActive = false;
                                    }
                                }
                            }
                            break;
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_ROCKETVEHICLE:
                            {
                                // Exhaust smoke comes only while time is below 0.4 and the frame
                                // counter is even.
                                if (m_EnemyShot[i].time < 0.4f && m_Game.m_GameStats.m_FrameCounter % 2 == 0)
                                {
                                    Rectangle rctSmokePos = new Rectangle((int)m_EnemyShot[i].posSize.X, (int)m_EnemyShot[i].posSize.Y, (int)m_EnemyShot[i].posSize.Z, (int)m_EnemyShot[i].posSize.W);
                                    // The puff is 25 scaled pixels square and set back by three
                                    // scaled velocity steps.
                                    rctSmokePos.Height = rctSmokePos.Width = (int)(25 * m_EnemyShot[i].fScale);
                                    rctSmokePos.X -= (int)(3 * m_EnemyShot[i].fScale * m_EnemyShot[i].speed.X);
                                    rctSmokePos.Y -= (int)(3 * m_EnemyShot[i].fScale * m_EnemyShot[i].speed.Y);
                                    m_Game.m_Robot.ActivateSmoke2Particle(rctSmokePos);                                    
                                }
                                // The trail point sits two scaled velocity steps behind the
                                // rocket, nudged 3.5 scaled pixels in X. Its width pulses between
                                // 8 and 12 scaled pixels, with one sine cycle every 18 frames
                                // because the angle grows 20 degrees per frame.
                                Vector2 posTrail = new Vector2(m_EnemyShot[i].posSize.X, m_EnemyShot[i].posSize.Y);
                                posTrail.X += 3.5f * m_EnemyShot[i].fScale - m_EnemyShot[i].fScale * m_EnemyShot[i].speed.X * 2.0f;
                                posTrail.Y -= m_EnemyShot[i].fScale * m_EnemyShot[i].speed.Y * 2.0f;
                                m_EnemyShot[i].m_Trail.UpdateTrail(posTrail, new Vector2(m_EnemyShot[i].speed.X, m_EnemyShot[i].speed.Y), (10 + 2 * (float)Math.Sin(MathHelper.ToRadians((m_Game.m_GameStats.m_FrameCounter * 20) % 360))) * m_EnemyShot[i].fScale, true);
                                // Rocket velocity is multiplied by fScale on every move. At fScale
                                // 0.5 the launch velocity of about (-1.2, -1.0) moves the rocket
                                // by (-0.6, -0.5) per update.
                                m_EnemyShot[i].posSize.X += m_EnemyShot[i].fScale * m_EnemyShot[i].speed.X;
                                m_EnemyShot[i].posSize.Y += m_EnemyShot[i].fScale * m_EnemyShot[i].speed.Y;
                                // The hit test runs before the phase logic, so a hit ends the
                                // rocket in either phase; the explosion size is scaled by fScale.
                                Rectangle rect = new Rectangle((int)m_Game.m_Robot.m_RenderRectHead.X, (int)m_Game.m_Robot.m_RenderRectHead.Y, (int)m_Game.m_Robot.m_RenderRectHead.Z, (int)m_Game.m_Robot.m_RenderRectHead.W);
                                if (rect.Contains((int)m_EnemyShot[i].posSize.X, (int)m_EnemyShot[i].posSize.Y))
                                {
                                    m_EnemyShot[i].bActive = false;
                                    float fExplosionSize = m_EnemyShot[i].fExplosionSize * m_EnemyShot[i].fScale;
                                    m_EnemyShot[i].posSize.Z = m_EnemyShot[i].posSize.W = fExplosionSize;                                    
                                    m_Game.m_ExplosionManager.ActivateExplosion(m_EnemyShot[i].posSize, m_EnemyShot[i].explosionType);
                                    m_Game.m_Robot.DeductHealth(m_EnemyShot[i].fDamageItDoes);
                                    continue;
                                }
                                // Phase 0: both speeds lose 0.05 per update, clamped to [-4, 0] in
                                // X and [-4, 4] in Y, so the rocket speeds up to the left and
                                // upward. Once it is half a screen above the top, it jumps above
                                // the robot's horizontal centre, turns to -127.5 degrees and
                                // starts falling.
                                if (m_EnemyShot[i].state == 0)
                                {
                                    m_EnemyShot[i].speed.X = MathHelper.Clamp(m_EnemyShot[i].speed.X - 0.05f, -4, 0);
                                    m_EnemyShot[i].speed.Y = MathHelper.Clamp(m_EnemyShot[i].speed.Y - 0.05f, -4, 4);
                                    
                                    if (m_EnemyShot[i].posSize.Y < -0.5f * m_Game.m_GameStats.SCREEN_HEIGHT)
                                    {
                                        m_EnemyShot[i].posSize.X = m_Game.m_Robot.m_PosSize.X + m_Game.m_Robot.m_PosSize.Z * 0.5f;
                                        m_EnemyShot[i].speed.X = 0;
                                        m_EnemyShot[i].speed.Y = 1 * m_EnemyShot[i].fScale;
                                        m_EnemyShot[i].state++;
                                        m_EnemyShot[i].fRotation = MathHelper.ToRadians(-127.5f);
                                    }
                                }
                                else if (m_EnemyShot[i].state == 1)
                                {
                                    // Phase 1: speed.Y gains 0.05 per update, while speed.X sways
                                    // by up to 0.1 as the sine of half the Y position in degrees,
                                    // so the sway repeats every 720 pixels of fall.
                                    m_EnemyShot[i].speed.X = 0.1f * (float)Math.Sin(MathHelper.ToRadians((int)(m_EnemyShot[i].posSize.Y * 0.5f) % 360));
                                    m_EnemyShot[i].speed.Y += 0.05f;
                                    // Reaching fFloorY ends the rocket through the explosion
                                    // overload that takes a count, 4 plus RandomNumber(2), sized
                                    // by the scaled fExplosionSize.
                                    if (m_EnemyShot[i].posSize.Y >= m_EnemyShot[i].fFloorY)
                                    {
                                        m_EnemyShot[i].bActive = false;
                                        int numExplosion = 4 + m_Game.RandomNumber(2);
                                        float fExplosionSize = m_EnemyShot[i].fExplosionSize * m_EnemyShot[i].fScale;
                                        m_EnemyShot[i].posSize.Z = fExplosionSize;
                                        m_EnemyShot[i].posSize.W = fExplosionSize;

                                        m_Game.m_ExplosionManager.ActivateExplosion(m_EnemyShot[i].posSize, (ushort)numExplosion);
                                        continue;
                                    }
                                }
                            }
                            break;
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_GREENLASER:
                            {
                                // UpdateGreenLaser moves, draws and times this slot itself, so
                                // continue skips the shared draw step.
                                UpdateGreenLaser(i);
                                continue;
                            }
                        case (uint)ShotTypeEnum.ENEMYSHOTTYPE_SIMPLELASER:
                            {
                                // Moves in a straight line at the constant velocity set by
                                // ActivateEnemySimpleShot.
                                m_EnemyShot[i].posSize.X += m_EnemyShot[i].speed.X;
                                m_EnemyShot[i].posSize.Y += m_EnemyShot[i].speed.Y;
                                if (m_EnemyShot[i].posSize.Y >= m_EnemyShot[i].fFloorY)
                                {
                                    m_EnemyShot[i].bActive = false;
                                    // The floor impact is a square explosion of 50 plus
                                    // RandomNumber(5), moved down by a quarter of its size.
                                    float size = 50 + m_Game.RandomNumber(5);
                                    m_EnemyShot[i].posSize.Z = size;
                                    m_EnemyShot[i].posSize.W = size;
                                    m_EnemyShot[i].posSize.Y += 0.25f * size;
                                    m_Game.m_ExplosionManager.ActivateExplosion(m_EnemyShot[i].posSize, ExplosionManager.EXPLOSION_TYPE_5);
                                    continue;
                                }
                                // The target point is the robot's horizontal centre, 35% of the
                                // head height below the robot's top. A hit needs a squared
                                // distance below m_fScale * 1000, which is about 31.6 pixels at
                                // scale 1.
                                Vector2 robotPos = new Vector2(m_Game.m_Robot.m_PosSize.X, m_Game.m_Robot.m_PosSize.Y);
                                Vector2 shotPos = new Vector2(m_EnemyShot[i].posSize.X, m_EnemyShot[i].posSize.Y);
                                robotPos.X += m_Game.m_Robot.m_PosSize.Z * 0.5f;
                                robotPos.Y += m_Game.m_Robot.m_RenderRectHead.W * 0.35f;
                                float squareDist = Vector2.DistanceSquared(robotPos, shotPos);
                                if (squareDist < (m_Game.m_Robot.m_fScale * 1000f))
                                {
                                    m_EnemyShot[i].bActive = false;
                                    m_EnemyShot[i].posSize.Z = m_EnemyShot[i].posSize.W = 50;
                                    m_Game.m_ExplosionManager.ActivateExplosion(m_EnemyShot[i].posSize, ExplosionManager.EXPLOSION_TYPE_5);
                                    m_Game.m_Robot.DeductHealth(m_EnemyShot[i].fDamageItDoes);
                                    continue;
                                }
                            }
                            break;
                           
                        default:
                            break;
                    }
                    // Draw the shot
                    Rectangle objecRect = new Rectangle((int)m_EnemyShot[i].posSize.X, (int)m_EnemyShot[i].posSize.Y, (int)m_EnemyShot[i].posSize.Z, (int)m_EnemyShot[i].posSize.W);
                    // The shot's frame picks its source rectangle, and fRotation turns the sprite
                    // about the given origin. As a SpriteBatch call, this needs UpdateEnemyShots
                    // to run inside a Begin/End pair.
                    m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, objecRect, m_EnemyShotsSrcRects[m_EnemyShot[i].frame + offset], Color.White, m_EnemyShot[i].fRotation, new Vector2(m_EnemyShot[i].posSize.Z * 0.5f, m_EnemyShot[i].posSize.W * 0.5f), SpriteEffects.None, 0.0f);
                }
                else
                {                 
                    // Inactive slots call FinishExistingTrail on every update, so a trail left by
                    // a shot that just ended can play out after the shot is gone.
                    m_EnemyShot[i].m_Trail.FinishExistingTrail();
                }
            }
        }

        /// <summary>
        /// Moves, draws and advances one green laser slot; idx is a pool index, and the slot's
        /// weaponIdx is passed to GetMineXCoordAndWidth to place the beam.
        /// </summary>
        public void UpdateGreenLaser(int idx)
        {            
            // Height grows by 128 per unit of time. The middle piece is clamped to 1 to 128
            // pixels, so it stops growing at time 1, and the slot ends at time 2, when height
            // reaches 256.
            float height = m_EnemyShot[idx].time * 128.0f;
            uint middleHeight = (uint)MathHelper.Clamp(height, 1, 128);
            // X becomes the mine's left edge plus half its width minus half the beam width, read
            // again on each update so the beam follows the mine. A mine at 300 with width 40 and a
            // 9-wide beam gives 315.5.
            Vector2 posWidth = m_Game.m_EnemyManager.GetMineXCoordAndWidth((ushort)m_EnemyShot[idx].weaponIdx);
            Rectangle objecRect = new Rectangle((int)m_EnemyShot[idx].posSize.X, (int)m_EnemyShot[idx].posSize.Y, (int)m_EnemyShot[idx].posSize.Z, (int)m_EnemyShot[idx].posSize.W);
            m_EnemyShot[idx].posSize.X = posWidth.X + 0.5f * posWidth.Y - (objecRect.Width * 0.5f);
            objecRect.X = (int)m_EnemyShot[idx].posSize.X;
            // The beam is narrow while faint and wide while bright: fRotation 0 gives 2 (4 pixels
            // narrower), 0.5 gives 0, and 1.0 gives -2 (4 pixels wider). Alpha follows the same
            // value, so 0.5 gives 127.
            float wideReduction = 2 * (1 - m_EnemyShot[idx].fRotation * 2);
            objecRect.X += (int)wideReduction;
            objecRect.Width -= (int)(2 * wideReduction);
            Color co = Color.White;
            co.A = (byte)(m_EnemyShot[idx].fRotation * 255.0f);
            // Draws the bottom piece at the shot position, then the middle stretched upward by
            // middleHeight, then a 7-pixel top cap above that, all in the same faded colour.
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, objecRect, m_EnemyShotsSrcRects[GREENLASER_BOTTOM_FRAME], co);
            objecRect.Y -= (int)middleHeight;
            objecRect.Height = (int)middleHeight;
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, objecRect, m_EnemyShotsSrcRects[GREENLASER_MIDDLE_FRAME], co);
            objecRect.Y -= GREENLASER_TOP_FRAME;
            objecRect.Height = GREENLASER_TOP_FRAME;
            m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, objecRect, m_EnemyShotsSrcRects[GREENLASER_TOP_FRAME], co);
            // state drives the fade. State 0 rises by 0.15 per update until it passes 0.5 (0,
            // 0.15, 0.30, 0.45, 0.60, then state 1). State 1 brightens by 0.1 up to 1.0, and state
            // 2 dims by 0.1 back to 0.5 and returns to state 1, so after fading in the beam pulses
            // between 0.5 and 1.0.
            if (m_EnemyShot[idx].state == 0)
            {
                if (m_EnemyShot[idx].fRotation < 0.5f) m_EnemyShot[idx].fRotation += 0.15f;
                else m_EnemyShot[idx].state = 1;
            }
            else if (m_EnemyShot[idx].state == 1)
            {
                m_EnemyShot[idx].fRotation += 0.1f;
                if (m_EnemyShot[idx].fRotation >= 1.0f)
                {
                    m_EnemyShot[idx].fRotation = 1.0f;                    
                    m_EnemyShot[idx].state = 2;
                }
            }
            else
            {
                m_EnemyShot[idx].fRotation -= 0.1f;
                if (m_EnemyShot[idx].fRotation <= 0.5f)
                {
                    m_EnemyShot[idx].fRotation = 0.5f;                    
                    m_EnemyShot[idx].state = 1;
                }
            }
            // After the fade-in, the beam takes health every third frame while its X lies between
            // 10 pixels right of the robot's left edge and 30 pixels left of its right edge; the
            // beam's Y is not tested.
            if ((m_EnemyShot[idx].state >= 1) && (m_Game.m_GameStats.m_FrameCounter % 3 == 0) && (m_EnemyShot[idx].posSize.X > m_Game.m_Robot.m_PosSize.X + 10) && (m_EnemyShot[idx].posSize.X < (m_Game.m_Robot.m_PosSize.X + m_Game.m_Robot.m_PosSize.Z - 30)))
            {
                m_Game.m_Robot.DeductHealth(m_EnemyShot[idx].fDamageItDoes);
            }
            // The end test comes after the draws, so the beam is still drawn on its last update.
            if (height >= 256.0f) m_EnemyShot[idx].bActive = false;
        }        
    }
}
