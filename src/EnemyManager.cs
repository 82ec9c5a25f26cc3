/*
 * Keeps the level's ground enemies, the current boss and a fixed pool of ten mines, and each
 * Render call both advances and draws all of them. Weapon hits are queued as CollisionTest records
 * through AddCollisionCheck; during the next Render the mines get first chance at them, then each
 * enemy in list order, then the boss, and whatever is left is cleared, so a queued check lives for
 * one Render only. Enemies are sorted by Y every Render and drawn top to bottom, with the robot
 * drawn between them at its own depth. Mines are pool slots reused by ActivateMine, and a mine's
 * type picks its size, damage, sprite pair and the behaviour run for it on each update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Damaged
{
    //--------------------------------------------------//
    public class EnemyMine
    {
        /// <summary>
        /// Mine lifetime clock in seconds, advanced by 2/60 on every unpaused update; the laser
        /// mines compare it against 3.0 and 5.5 to time their shots, and the blink update reads it
        /// too.
        /// </summary>
        public float time;
        /// <summary>
        /// Time since the last blink reset; once it reaches fBlinkFrequency the mine shows its lit
        /// frame.
        /// </summary>
        public float blinktime;
        /// <summary>
        /// X and Y are the top-left draw position, Z and W the unscaled sprite width and height;
        /// drawing multiplies Z and W by fScale, while the collision tests use them unscaled.
        /// </summary>
        public Vector4 posSize;
        /// <summary>
        /// Health deducted from the robot when this mine detonates or passed on to its laser shot;
        /// set per type and then scaled by difficulty.
        /// </summary>
        public float fDamageItDoes;
        public float fScale;
        /// <summary>
        /// Starts at 1.0 and each qualifying hit removes 0.5, so a destructible mine dies on its
        /// second hit.
        /// </summary>
        public float fHealth;
        /// <summary>
        /// Proximity mines overwrite this every update from their distance to the robot; the
        /// sequence laser mine keeps the 1.5 set on activation.
        /// </summary>
        public float fBlinkFrequency; // time between blinks
        /// <summary>
        /// Index into m_MineSpriteSrcRects; type * 2 is the resting frame and the odd index after
        /// it is the lit frame.
        /// </summary>
        public UInt32 frame;
        /// <summary>
        /// Only the low byte of the value passed to ActivateMine, so 0 to 255. Types above 7 fall
        /// to the default branches and behave, size and draw like type 0.
        /// </summary>
        public UInt32 type;
        /// <summary>
        /// Used only by the laser mines: 0 means ready to fire, 1 means a shot is out and the mine
        /// waits for its timer.
        /// </summary>
        public UInt16 state;
        /// <summary>
        /// Taken from bits 20 to 23 of the value given to ActivateMine, minus one; handed to
        /// SpawnPowerup when the mine is shot to death.
        /// </summary>
        public UInt32 powerup;
        /// <summary>
        /// Only destructible mines test the collision queue; the sequence laser mine (type 1) is
        /// the one type set to false.
        /// </summary>
        public bool bDestructible;
        /// <summary>
        /// Marks the pool slot as in use; ActivateMine takes the first slot where this is false.
        /// </summary>
        public bool bActive;

        public EnemyMine() { }
    }


    public class EnemyManager
    {
        /// <summary>
        /// Not read by any code here; the enemy list itself has no size limit.
        /// </summary>
        public const int MAX_ENEMIES = 20;
        /// <summary>
        /// Size of the mine pool; a mine requested while all ten slots are active is dropped.
        /// </summary>
        public const int MAX_ENEMY_MINES_ACTIVE = 10;
        
        /// <summary>
        /// Weapon hits queued by AddCollisionCheck and consumed or cleared inside Render, so
        /// entries never survive past one Render call.
        /// </summary>
        List<CollisionTest> m_pCollisionArray = 
            new List<CollisionTest>();
        /// <summary>
        /// Holds live ground enemies; Render re-sorts it by Y each call, so after the first Render
        /// its order is depth order and not spawn order.
        /// </summary>
        public List<TankAEntity> m_pEnemyArray = 
            new List<TankAEntity>();
        /// <summary>
        /// Stays null until StartBossBattle picks a boss for the current level.
        /// </summary>
        public BossEntity_Base m_pBoss;

        /// <summary>
        /// Next ID handed out by SpawnEnemy; it only grows, so IDs are unique until the counter
        /// wraps.
        /// </summary>
        UInt32 m_EnemyIDCounter;
        public UInt32 m_NumEnemiesEncountered;
        public UInt32 m_NumEnemiesKilled;

        Game1 m_Game;

        /// <summary>
        /// Every slot is filled by the constructor, so the mine code below never meets a null slot.
        /// </summary>
        EnemyMine[] m_EnemyMine = new EnemyMine[MAX_ENEMY_MINES_ACTIVE];

        public EnemyManager(Game1 game)
        {
            m_Game = game;

            // Mine objects are made once and reused; ActivateMine resets every field it relies on.
            for (int g = 0; g < MAX_ENEMY_MINES_ACTIVE; ++g)
            {
                m_EnemyMine[g] = new EnemyMine();
            }

            // Field initializers run before this body, so m_MineSpriteSrcRects already exists.
            // Rectangles come in pairs per mine type: index 2n is the resting sprite and 2n+1 the
            // lit one, matching frame = type * 2.
            m_MineSpriteSrcRects[0] = new Rectangle(191, 974, MINE_0_WIDTH, MINE_0_HEIGHT);
            m_MineSpriteSrcRects[1] = new Rectangle(219, 974, MINE_0_WIDTH, MINE_0_HEIGHT);

            m_MineSpriteSrcRects[2] = new Rectangle(247, 974, MINE_1_WIDTH, 16);
            m_MineSpriteSrcRects[3] = new Rectangle(272, 974, MINE_1_WIDTH, 16);

            m_MineSpriteSrcRects[4] = new Rectangle(297, 974, MINE_2_WIDTH, 16);
            m_MineSpriteSrcRects[5] = new Rectangle(326, 974, MINE_2_WIDTH, 16);

            m_MineSpriteSrcRects[6] = new Rectangle(355, 974, MINE_3_WIDTH, 15);
            m_MineSpriteSrcRects[7] = new Rectangle(380, 974, MINE_3_WIDTH, 15);

            m_MineSpriteSrcRects[8] = new Rectangle(467, 969, MINE_4_WIDTH, 19);
            m_MineSpriteSrcRects[9] = new Rectangle(493, 969, MINE_4_WIDTH, 19);

            m_MineSpriteSrcRects[10] = new Rectangle(524, 969, 27, 15);
            m_MineSpriteSrcRects[11] = new Rectangle(551, 969, 27, 15);

            // Type 6 stacks its two frames vertically, at Y 966 and 977, instead of side by side.
            m_MineSpriteSrcRects[12] = new Rectangle(577, 966, 19, 11);
            m_MineSpriteSrcRects[13] = new Rectangle(577, 977, 19, 11);

            m_MineSpriteSrcRects[14] = new Rectangle(598, 969, 27, 15);
            m_MineSpriteSrcRects[15] = new Rectangle(625, 969, 27, 15);


            m_EnemyIDCounter = 0;
            m_NumEnemiesEncountered = 0;
            m_NumEnemiesKilled = 0;
        }

        public BossEntity_Base GetBoss()
        {
            return m_pBoss;
        }

        //------------------------//
        public TankAEntity GetEnemyPtrThroughID(int enemyID)
        {
            for (int i = 0; i < m_pEnemyArray.Count; i++) // Iterate through array of all enemies - newest to oldest
            {
                TankAEntity t = m_pEnemyArray[i]; // grab this enemy

                if ((t != null) && (t.m_ID == enemyID)) // found enemy
                {
                    return t;
                }
            }

            return null;
        }

        //------------------------//
        public void AddCollisionCheck(
            Vector2 pos,
            ushort collisionType, // 0 is machine gun bullet // 1 is Laser // 2 is Missile // 3 is explosion // 7 is mine blast
            ushort param
            )
        {
            CollisionTest ct = new CollisionTest();
            ct.pos = pos;
            ct.type = collisionType;
            ct.param = param;

            m_pCollisionArray.Add(ct);
        }

        //------------------------//
        public UInt32 SpawnEnemy(UInt32 type, UInt32 weaponType, UInt32 posInfo )
        {
            TankAEntity t = new TankAEntity( m_Game );

            t.Setup(type, weaponType, posInfo, m_EnemyIDCounter);

            m_pEnemyArray.Add(t);

            return m_EnemyIDCounter++;
        }

        /// <summary>
        /// Sorts ascending by top Y so enemies higher on screen draw first and lower ones overlap
        /// them. List.Sort is not stable, so enemies with equal Y may swap draw order between
        /// frames.
        /// </summary>
        private void InvokeSortEnemies()
        {
            if (m_pEnemyArray.Count > 1)
            {
                m_pEnemyArray.Sort(delegate(TankAEntity enemy1, TankAEntity enemy2) { if (enemy1.m_PosSize.Y > enemy2.m_PosSize.Y) return 1; else if (enemy1.m_PosSize.Y < enemy2.m_PosSize.Y) return -1; else return 0; });
            }
        }

        //------------------------//
        public void Render(GameTime gameTime)
        {
            // Scroll speed is negated so mines and enemies move left as the layers scroll.
            float fDeltaScrollX = -m_Game.m_ScrollLayersManager.m_fCurrentSpeed;

            // Runs before the boss and enemy checks, so any hit a mine consumes is removed from
            // the queue before enemies can see it.
            UpdateEnemyMines(fDeltaScrollX); // do last

            // The boss is updated and its health drawn before any ground enemy is processed.
            if (m_pBoss != null)
            {
                m_pBoss.Update();
                m_pBoss.RenderBossHealth();
            }

            InvokeSortEnemies();

           
            // Iterate through array of all enemies - newest to oldest
            int s = 0;    
            // Set once the robot has been drawn mid-list so it is not drawn a second time after
            // the loop.
            bool bDrawnRobot = false;     
            while (s < m_pEnemyArray.Count())     
            {
                TankAEntity t = m_pEnemyArray.ElementAt<TankAEntity>(s); // grab this enemy

                if (t != null)
                {

                    if (!bDrawnRobot)
                    {
                        // Compares bottoms: the enemy's height is scaled but the robot's is not.
                        // Example: robot Y 300, W 100 gives 400; enemy Y 320, W 60, scale 1.5
                        // gives 410, so the robot is drawn before this enemy and the enemy
                        // overlaps it.
                        float fA = t.m_PosSize.Y + t.m_PosSize.W * t.m_fScale;
                        float fB = m_Game.m_Robot.m_PosSize.Y + m_Game.m_Robot.m_PosSize.W;
                        if (fA > fB)
                        {
                            m_Game.m_Robot.Draw(gameTime);
                            bDrawnRobot = true;
                        }
                    }

                    // Enemies earlier in the sorted list get first chance at each hit; a hit
                    // claimed by one enemy is gone for those after it.
                    for (int i = 0; i < m_pCollisionArray.Count; i++) // Iterate through array of collsions - newest to oldest
                    {
                        CollisionTest c = m_pCollisionArray.ElementAt<CollisionTest>(i); // grab this collison info

                        if ((c != null) && t.CollisionCheck(c)) // Is this enemy on and close to the collision position?
                        {
                            m_pCollisionArray.RemoveAt(i--); // delete this collision check info; the next one moves into slot i
                        }
                    }

                    // Scrolling applies even while paused; only the enemy's own Update is skipped.
                    t.IncrementXPos(fDeltaScrollX);
                    if (!m_Game.m_GameStats.m_bPaused)
                    {
                        t.Update(gameTime);
                    }

                    // A dead enemy is still rendered once on the frame it is removed.
                    t.Render();

                    // ENEMY_STATE_DEAD marks a finished enemy. The boss is notified before removal, and s
                    // is not advanced because RemoveAt shifts the next enemy into slot s.
                    if (t.m_State == TankAEntity.ENEMY_STATE_DEAD)
                    {
                        EnemyHasDied(t.m_ID);
                        t = null; // Not needed?
                        m_pEnemyArray.RemoveAt(s);
                    }
                    else
                    {
                        s++;
                    }
                }
            }
            
            
            // The boss only sees hits that no mine or ground enemy claimed, and only while it is
            // collidable.
            if (m_pBoss != null)
            {
                if (m_pBoss.m_bCollidable)
                {
                    for (int i = 0; i < m_pCollisionArray.Count; i++) // Iterate through array of collsions - newest to oldest
                    {
                        CollisionTest c = m_pCollisionArray.ElementAt<CollisionTest>(i); // grab this collison info

                        if ((c != null) && m_pBoss.CollisionCheck(c)) // Is this enemy on and close to the collision position?
                        {
                            m_pCollisionArray.RemoveAt(i--); // delete this collision check info; the next one moves into slot i
                        }
                    }
                }
            }

            // Drops every unclaimed hit so stale checks cannot strike something on a later frame.
            if (m_pCollisionArray.Count > 0)
            {
                m_pCollisionArray.Clear();
            }


            // Covers an empty list and the case where no enemy's bottom is below the robot's, so
            // the robot is drawn exactly once per Render.
            if (!bDrawnRobot)
            {
                m_Game.m_Robot.Draw(gameTime);
            }


            //-----------------------//
            // Update & Draw Weapons //
            //-----------------------//
            if (!m_Game.m_GameStats.m_bPaused)
            {
                m_Game.m_Robot.UpdateAndRenderWeapons();
            }



            // The aiming cursor is hidden on the level-complete and game-over screens.
            if ((m_Game.m_GameStats._CurrentState != GameState.kState_LevelComplete) && (m_Game.m_GameStats._CurrentState != GameState.kState_GameOver))
            {
                m_Game.m_Robot.RenderCursor();
            }
        }

        /// <summary>
        /// Counts listed enemies plus the boss, which counts unless its state equals 0xFFFFFF.
        /// </summary>
        public UInt32 GetNumActiveEnemies()
        {
            UInt32 toReturn = (UInt32)m_pEnemyArray.Count;

            if ((m_pBoss != null) && (m_pBoss.m_State != 0xFFFFFF))
            {
                toReturn++;
            }

            return toReturn;
        }

        //---------------------------//
        // ENEMY MINES CODE IS BELOW //
        //---------------------------//
        public const int MINE_0_WIDTH = 28;
        public const int MINE_0_HEIGHT = 17;

        public const int MINE_1_WIDTH = 25;
        public const int MINE_1_HEIGHT = 16;

        public const int MINE_2_WIDTH = 29;
        public const int MINE_2_HEIGHT = 16;

        public const int MINE_3_WIDTH = 24;
        public const int MINE_3_HEIGHT = 15;

        public const int MINE_4_WIDTH = 26;
        public const int MINE_4_HEIGHT = 19;

        public const int MINE_5_WIDTH = 27;
        public const int MINE_5_HEIGHT = 15;

        public const int MINE_6_WIDTH = 19;
        public const int MINE_6_HEIGHT = 11;

        public const int MINE_7_WIDTH = 27;
        public const int MINE_7_HEIGHT = 15;

        /// <summary>
        /// Two frames for each of the eight mine types, sizing m_MineSpriteSrcRects.
        /// </summary>
        public const int MINE_NUM_FRAMES = 16;
        public const int MINE_SCORE = 15;

        /// <summary>
        /// Starting clock value for the first sequence laser mine when the laser mines are
        /// re-staggered; each further one starts 0.3 lower.
        /// </summary>
        public const float MINELASER_FREQUENCY = 3.0f;
        /// <summary>
        /// Added to the blink period in the check that decides when blinktime resets.
        /// </summary>
        public const float MINEBLINK_DURATION = 0.1f;
        
        Rectangle[] m_MineSpriteSrcRects = new Rectangle[MINE_NUM_FRAMES];

        //------------------------//
        public void ActivateMine( UInt32 nMineType, Vector2 pt )
        {
            for (int i = 0; i < MAX_ENEMY_MINES_ACTIVE; ++i)
            {
                if (!m_EnemyMine[i].bActive)
                {
                    m_EnemyMine[i].posSize.X = pt.X;
                    m_EnemyMine[i].posSize.Y = pt.Y;
                    m_EnemyMine[i].state = 0;
                    m_EnemyMine[i].bActive = true;
                    m_EnemyMine[i].time = 0.0f;
                    m_EnemyMine[i].blinktime = 0.0f;
                    m_EnemyMine[i].type = ( nMineType & 0xFF );
                    m_EnemyMine[i].fScale = 1.5f;
                    m_EnemyMine[i].fHealth = 1.0f;
                    
                    // Example: 0x300005 gives type 5 and powerup (0x300000 - 0x100000) / 0x100000
                    // = 2; with those bits clear the powerup is 0.
                    if ((0xF00000 & nMineType) > 0)
                    {
                        m_EnemyMine[i].powerup = ((nMineType & 0xF00000) - 0x100000) / 0x100000;
                    }
                    else
                    {
                        m_EnemyMine[i].powerup = 0;
                    }

                    // Type 7 gives frames 14 and 15; types above 7 get frame 0 in the default
                    // branch, so the index never passes the 16-entry table.
                    m_EnemyMine[i].frame = m_EnemyMine[i].type * 2;
                    m_EnemyMine[i].fBlinkFrequency = 1.5f;

                    m_EnemyMine[i].fDamageItDoes = 0.2f;
                    m_EnemyMine[i].bDestructible = true;

                    switch (m_EnemyMine[i].type)
                    {
                        case 0: // MINE 0 is MACHINE GUN
                            m_EnemyMine[i].posSize.Z = MINE_0_WIDTH;
                            m_EnemyMine[i].posSize.W = MINE_0_HEIGHT;
                            break;

                        case 1: // MINE 1 is LASER FIRING
                            m_EnemyMine[i].posSize.Z = MINE_1_WIDTH;
                            m_EnemyMine[i].posSize.W = MINE_1_HEIGHT;
                            m_EnemyMine[i].fDamageItDoes = 0.04f;
                            m_EnemyMine[i].bDestructible = false;

                            // This slot is already active with type 1, so the loop includes the
                            // new mine. Every active laser mine, in slot order, gets its clock
                            // reset to 3.0, 2.7, 2.4 and so on, which staggers their shots about
                            // 0.3 seconds apart; it resets time only, not state.
                            int iMineLaserCount = 0;
                            for (int m = 0; m < MAX_ENEMY_MINES_ACTIVE; ++m)
                            {
                                if (m_EnemyMine[m].bActive)
                                {
                                    if (m_EnemyMine[m].type == 1)
                                    {
                                        m_EnemyMine[m].time = MINELASER_FREQUENCY - (iMineLaserCount * 0.3f);
                                        ++iMineLaserCount;
                                    }
                                }
                            }

                            break;

                        case 2: // MINE 2 is MISSILE FIRING
                            m_EnemyMine[i].posSize.Z = MINE_2_WIDTH;
                            m_EnemyMine[i].posSize.W = MINE_2_HEIGHT;
                            break;

                        case 3: // MINE 3 is FIRE SPURT FIRING
                            m_EnemyMine[i].posSize.Z = MINE_3_WIDTH;
                            m_EnemyMine[i].posSize.W = MINE_3_HEIGHT;
                            break;

                        case 4: // MINE 4 is FIRE BALL FIRING
                            m_EnemyMine[i].posSize.Z = MINE_4_WIDTH;
                            m_EnemyMine[i].posSize.W = MINE_4_HEIGHT;
                            break;

                        case 5: // MINE 5 is VERY LONG LASER FIRING
                            m_EnemyMine[i].posSize.Z = MINE_5_WIDTH;
                            m_EnemyMine[i].posSize.W = MINE_5_HEIGHT;
                            m_EnemyMine[i].fDamageItDoes = 0.04f;

                            break;

                        case 6: // MINE 6 is EXPLOSION FIRING QUICK
                            m_EnemyMine[i].posSize.Z = MINE_6_WIDTH;
                            m_EnemyMine[i].posSize.W = MINE_6_HEIGHT;
                            break;

                        case 7: // MINE 7 is BIG EXPLOSION FIRING QUICK
                            m_EnemyMine[i].posSize.Z = MINE_7_WIDTH;
                            m_EnemyMine[i].posSize.W = MINE_7_HEIGHT;
                            break;

                        default: // MINE 0 is MACHINE GUN
                            m_EnemyMine[i].posSize.Z = MINE_0_WIDTH;
                            m_EnemyMine[i].posSize.W = MINE_0_HEIGHT;
                            m_EnemyMine[i].frame = 0;
                            break;
                    }

                    //--------------------------------------------------------//
                    if ((Int64)m_Game.m_GameStats.m_Difficulty == 0) // Easy
                    {
                        m_EnemyMine[i].fDamageItDoes *= 0.4f;
                    }
                    else if ((Int64)m_Game.m_GameStats.m_Difficulty == 1) // Normal
                    {
                        m_EnemyMine[i].fDamageItDoes *= 0.7f;
                    }

                    //-------------------------//
                    m_EnemyMine[i].posSize.Y -= m_EnemyMine[i].posSize.Z * m_EnemyMine[i].fScale;

                    // Stops after the first free slot so one call activates at most one mine.
                    break;
                }
            }
        }

        /// <summary>
        /// Called from Render, so it moves, tests, draws and updates every active mine in one pass.
        /// fScrollSpeed is added to X each call, and the caller passes a negated speed so mines
        /// drift left.
        /// </summary>
        public void UpdateEnemyMines( float fScrollSpeed )
        {
            for (int i = 0; i < MAX_ENEMY_MINES_ACTIVE; ++i)
            {
                if (m_EnemyMine[i].bActive)
                {
                    m_EnemyMine[i].posSize.X += fScrollSpeed;
                    // The slot is freed once X drops below the scaled width, for example 42 for a
                    // type 0 mine.
                    if (m_EnemyMine[i].posSize.X < (m_EnemyMine[i].posSize.Z * m_EnemyMine[i].fScale))
                    {
                        m_EnemyMine[i].bActive = false;
                        continue;
                    }

                    // Only mines left of the screen's right edge take hits, draw, or blink;
                    // off-screen mines still scroll and run their type behaviour.
                    bool bOnScreen = (m_EnemyMine[i].posSize.X < m_Game.m_GameStats.SCREEN_WIDTH) ? true : false;
                    bool bExplode = false;
                    
                    if (m_EnemyMine[i].bDestructible)
                    {
                        if (bOnScreen)
                        {
                            // The loop also stops once the mine is freed, so a dead mine cannot
                            // consume further hits.
                            for (int j = 0; j < m_pCollisionArray.Count && m_EnemyMine[i].bActive; j++) // Iterate through array of collsions - newest to oldest, until the mine is destroyed
                            {
                                CollisionTest c = m_pCollisionArray[j]; // grab this collison info
                                if (c != null)
                                {
                                    Vector2 posCol = c.pos;
                                    Vector2 posMineCentre = new Vector2(m_EnemyMine[i].posSize.X, m_EnemyMine[i].posSize.Y);
                                    posMineCentre.X += 0.5f * m_EnemyMine[i].posSize.Z;
                                    posMineCentre.Y += 0.5f * m_EnemyMine[i].posSize.W;
                                    if (m_EnemyMine[i].posSize.X < m_Game.m_GameStats.SCREEN_WIDTH)
                                    {
                                        // Types 0 and 4 hit when the point lies inside the
                                        // unscaled posSize rectangle; type 6 hits when the point
                                        // is within param of the mine's unscaled centre, compared
                                        // squared to avoid a square root.
                                        if ((((c.type == 0) || (c.type == 4)) && GlobalDefines.CG2DVector4ContainsVector2(m_EnemyMine[i].posSize, posCol)) ||
                                            ((c.type == 6) && (Vector2.DistanceSquared(posMineCentre, posCol) < c.param * c.param)))
                                        {
                                            bExplode = true;
                                            m_EnemyMine[i].fHealth -= 0.5f;
                                            if (c.type == 0) // if bullet
                                            {
                                                // A machine gun bullet that hits a mine is removed
                                                // from play using the index carried in param.
                                                m_Game.m_Robot.DeactivateMachineGun(c.param);
                                            }

                                            if (m_EnemyMine[i].fHealth <= 0)
                                            {
                                                m_EnemyMine[i].bActive = false;

                                                // Builds a square blast from the mine: X moves to
                                                // the unscaled centre and both sides become twice
                                                // the unscaled width, so a type 0 mine gives a 56 by
                                                // 56 rectangle.
                                                Vector4 posMineCentreBig = m_EnemyMine[i].posSize;
                                                float fScaleMine = 2.0f;
                                                posMineCentreBig.X = m_EnemyMine[i].posSize.X + 0.5f * m_EnemyMine[i].posSize.Z;
                                                posMineCentreBig.Z *= fScaleMine;
                                                posMineCentreBig.W = posMineCentreBig.Z;
                                                // Frame counter parity alternates the explosion
                                                // between types 2 and 3.
                                                m_Game.m_ExplosionManager.ActivateExplosion(posMineCentreBig, (ushort)(2 + m_Game.m_GameStats.m_FrameCounter % 2), false);
                                                if (m_EnemyMine[i].powerup >= 0)
                                                {
                                                    Vector2 pt = new Vector2(m_EnemyMine[i].posSize.X, m_EnemyMine[i].posSize.Y);
                                                    pt.X += 0.5f * m_EnemyMine[i].posSize.Z * m_EnemyMine[i].fScale;
                                                    pt.Y += 0.5f * m_EnemyMine[i].posSize.W * m_EnemyMine[i].fScale;
                                                    m_Game.m_PowerUpManager.SpawnPowerup(m_EnemyMine[i].powerup, pt);
                                                }

                                                m_Game.m_GameStats.AddScore(MINE_SCORE);
                                                m_Game.m_HudManager.ActivateEnemyScoreDisplay(new Vector2(posMineCentreBig.X, posMineCentreBig.Y), MINE_SCORE);	
                                            }

                                            // Every hit the mine counts is consumed even when the
                                            // mine survives it, so it cannot also strike an enemy.
                                            m_pCollisionArray.RemoveAt(j--); // delete this collision check info; the next one moves into slot j

                                        }
                                    }
                                }
                            }
                        }
                    }
                    if ( bOnScreen )
                    {
                        // A mine hit on this frame is drawn with additive blending as a flash. The
                        // caller must already be inside a SpriteBatch Begin, and the batch is
                        // restarted in NonPremultiplied mode afterwards.
                        if (bExplode)
                        {
                            m_Game.m_SpriteBatch.End();
                            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                        }

                        Rectangle dest = new Rectangle((int)m_EnemyMine[i].posSize.X, (int)m_EnemyMine[i].posSize.Y, (int)(m_EnemyMine[i].posSize.Z * m_EnemyMine[i].fScale), (int)(m_EnemyMine[i].posSize.W * m_EnemyMine[i].fScale));

                        m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker,
                            dest,
                            m_MineSpriteSrcRects[m_EnemyMine[i].frame],
                            Color.White);

                        if (bExplode)
                        {
                            m_Game.m_SpriteBatch.End();
                            m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                        }
                    }

                    // While paused mines still scroll, take hits and draw, but they neither blink,
                    // run their type behaviour nor advance their clock.
                    if (!m_Game.m_GameStats.m_bPaused)
                    {
                        if (bOnScreen)
                        {
                            StandardFrameBlinkUpdate( i );
                        }

                        // Types 0, 2, 3, 4, 6, 7 and any other value all end in
                        // ProximityExplodeUpdate; only types 1 and 5 use laser logic.
                        switch (m_EnemyMine[i].type)
                        {
                            case 0: // MINE 0 is MACHINE GUN
                                ProximityExplodeUpdate(i);
                                break;
                            case 1: // MINE 1 is LASER FIRING
                                SequenceLaserUpdate(i);
                                break;
                            case 2: // MINE 2 is MISSILE FIRING
                                SequenceMissileUpdate(i);
                                break;
                            case 3: // MINE 3 is FIRE SPURT FIRING
                                SequenceFireSpurtUpdate(i);
                                break;
                            case 4: // MINE 4 is FIRE BALL FIRING
                                SequenceFireBallUpdate(i);
                                break;
                            case 5: // MINE 5 is VERY LONG LASER FIRING
                                ProximityLaserUpdate(i);
                                break;
                            case 6: // MINE 6 is EXPLOSION FIRING QUICK
                                ProximityExplodeUpdate(i);
                                break;
                            case 7: // MINE 7 is BIG EXPLOSION FIRING QUICK
                                ProximityExplodeUpdate(i);
                                break;
                            default: // MINE 0 is MACHINE GUN
                                ProximityExplodeUpdate(i);
                                break;
                        }

                        // Standard stuff
                        m_EnemyMine[i].time += 0.016666668f * 2;
                    }
                }
            }
        }

        // generic mine frame blink speed update
        private void StandardFrameBlinkUpdate( int idx )
        {
            m_EnemyMine[idx].blinktime += 0.016666668f * 2; // have to add in two frames worth of time to account for only processing every 2nd frame
            if (m_EnemyMine[idx].blinktime >= m_EnemyMine[idx].fBlinkFrequency)
            {
                if (m_EnemyMine[idx].frame % 2 == 0)
                {
                    ++m_EnemyMine[idx].frame;
                }

                if (m_EnemyMine[idx].time > m_EnemyMine[idx].fBlinkFrequency + MINEBLINK_DURATION)
                {
                    m_EnemyMine[idx].blinktime = 0;
                }
            }
            else
            {
                if (m_EnemyMine[idx].frame % 2 == 1)
                {
                    --m_EnemyMine[idx].frame;
                }
            }
        }

        /// <summary>
        /// Measures how close the robot is to the mine along X, sets the blink period from that
        /// distance and returns true when the mine is touching or overlapped by the robot.
        /// </summary>
        private bool ProximityFrameBlinkUpdate(int idx)
        {
            float fDistanceFromRobotFront = 1.0f;
            // While the robot's centre is left of the mine, distance runs from 70 percent across
            // the robot to the mine's left edge; otherwise it runs from the mine's unscaled right
            // edge to 20 percent across the robot.
            if (m_Game.m_Robot.m_PosSize.X + m_Game.m_Robot.m_PosSize.Z * 0.5f < m_EnemyMine[idx].posSize.X)
            {
                float robotx = m_Game.m_Robot.m_PosSize.X + m_Game.m_Robot.m_PosSize.Z * 0.7f;
                fDistanceFromRobotFront = m_EnemyMine[idx].posSize.X - robotx;
            }
            else
            {
                float minex = m_Game.m_Robot.m_PosSize.X + m_Game.m_Robot.m_PosSize.Z * 0.2f;
                fDistanceFromRobotFront = minex - (m_EnemyMine[idx].posSize.X + m_EnemyMine[idx].posSize.Z);
            }

            float fMinimum = 2.0f; // minimum blink rate
            float fDistanceMax = 150.0f;

            // Maps 0 to 150 pixels onto 0 to 2 seconds. Example: 75 pixels gives 75 * 2 / 150 =
            // 1.0 second; 10 pixels or less clamps to about 0.133, and 150 or more clamps to 2.0.
            float fRange = fMinimum / fDistanceMax;
            m_EnemyMine[idx].fBlinkFrequency = MathHelper.Clamp(fDistanceFromRobotFront * fRange, 0.13333334f, fMinimum);

            return fDistanceFromRobotFront <= 0; // if we are 0 or below then it means we're against the robot
        }


        /// <summary>
        /// Detonates when the robot reaches the mine: spawns a fixed 75 by 75 explosion, deducts
        /// the mine's damage from the robot and frees the slot in the same update, so each mine
        /// damages the robot at most once.
        /// </summary>
        private void ProximityExplodeUpdate(int idx)
        {
            bool bExplode = ProximityFrameBlinkUpdate(idx);

            //-------------------------------------//
            if (bExplode)
            {
                Vector4 rectPosSizeDetonate = m_EnemyMine[idx].posSize;
                rectPosSizeDetonate.X += 0.5f * m_EnemyMine[idx].posSize.Z;
                rectPosSizeDetonate.Y += 0.5f * m_EnemyMine[idx].posSize.W;
                rectPosSizeDetonate.Z = 75.0f;
                rectPosSizeDetonate.W = 75.0f;
                m_Game.m_ExplosionManager.ActivateExplosion(rectPosSizeDetonate, ExplosionManager.EXPLOSION_TYPE_6, false);
                m_Game.m_Robot.DeductHealth(m_EnemyMine[idx].fDamageItDoes);
                m_EnemyMine[idx].bActive = false;
            }
        }


        /// <summary>
        /// While the robot touches the mine and the mine is ready, it fires one type 5 shot with
        /// -1000 as the value the sequence laser passes as 1000, then waits 3 seconds of its clock,
        /// 90 unpaused updates, before it can fire again. The shot X is offset by half the scaled
        /// height, not the width.
        /// </summary>
        private void ProximityLaserUpdate(int idx)
        {
            bool bExplode = ProximityFrameBlinkUpdate(idx);

            //-------------------------------------//
            if (bExplode)
            {
                if (m_EnemyMine[idx].state == 0)
                {
                    Rectangle rectShotPosSize = new Rectangle(0, 0, 0, 0);
                    rectShotPosSize.X = (int)(m_EnemyMine[idx].posSize.X + 0.5f * m_EnemyMine[idx].posSize.W * m_EnemyMine[idx].fScale);
                    rectShotPosSize.Y = (int)m_EnemyMine[idx].posSize.Y;
                    rectShotPosSize.Width = (int)m_EnemyMine[idx].posSize.Z;
                    rectShotPosSize.Height = (int)m_EnemyMine[idx].posSize.W;

                    WeaponSetup weaponSetup = new WeaponSetup();
                    weaponSetup.ShotType = 5;
                    weaponSetup.fDamageItDoes = m_EnemyMine[idx].fDamageItDoes;

                    // The slot index is passed as a short so the shot can refer back to this mine,
                    // for instance through GetMineXCoordAndWidth.
                    m_Game.m_EnemyShotsManager.ActivateEnemyShot(rectShotPosSize, weaponSetup, -1000.0f, m_EnemyMine[idx].fScale, (short)idx);
                    
                    m_EnemyMine[idx].time = 0.0f;
                    m_EnemyMine[idx].state = 1;
                }
            }

            //-------------------------------------//
            if (m_EnemyMine[idx].state == 1)
            {
                if (m_EnemyMine[idx].time > 3.0f)
                {
                    m_EnemyMine[idx].state = 0;
                }
            }
        }

        /// <summary>
        /// Fires on a fixed cycle: once the clock passes 3.0 a single shot goes out and state
        /// blocks repeats, and past 5.5 the clock and state reset. State still becomes 1 when there
        /// is no shot manager, so the timing runs on without shots.
        /// </summary>
        private void SequenceLaserUpdate(int idx)
        {
            if (m_EnemyMine[idx].time > 3.0f)
            {
                if (m_EnemyMine[idx].state == 0)
                {
                    m_EnemyMine[idx].state = 1;

                    if (m_Game.m_EnemyShotsManager != null)
                    {
                        Rectangle rectShotPosSize = new Rectangle(0, 0, 0, 0);
                        rectShotPosSize.X = (int)m_EnemyMine[idx].posSize.X;
                        rectShotPosSize.Y = (int)m_EnemyMine[idx].posSize.Y;
                        rectShotPosSize.Width = (int)m_EnemyMine[idx].posSize.Z;
                        rectShotPosSize.Height = (int)m_EnemyMine[idx].posSize.W;

                        WeaponSetup weaponSetup = new WeaponSetup();
                        weaponSetup.ShotType = 5;
                        weaponSetup.fDamageItDoes = m_EnemyMine[idx].fDamageItDoes;

                        m_Game.m_EnemyShotsManager.ActivateEnemyShot(rectShotPosSize, weaponSetup, 1000.0f, m_EnemyMine[idx].fScale, (short)idx);
                    }
                }

                if (m_EnemyMine[idx].time > 5.5f)
                {
                    m_EnemyMine[idx].time = 0.0f;
                    m_EnemyMine[idx].state = 0;
                }
            }
        }

        /// <summary>
        /// Missile, fire spurt and fire ball mines currently share the proximity detonation
        /// behaviour.
        /// </summary>
        private void SequenceMissileUpdate(int idx)
        {
            ProximityExplodeUpdate(idx);
        }

        private void SequenceFireSpurtUpdate(int idx)
        {
            ProximityExplodeUpdate(idx);
        }

        private void SequenceFireBallUpdate(int idx)
        {
            ProximityExplodeUpdate(idx);
        }

        /// <summary>
        /// idx is a pool slot index from 0 to 9; returns the mine's X and unscaled width, and reads
        /// the slot even if the mine is no longer active.
        /// </summary>
        public Vector2 GetMineXCoordAndWidth(ushort idx)
        {
            return new Vector2(m_EnemyMine[idx].posSize.X, m_EnemyMine[idx].posSize.Z);
        }



        //-------------------------//
        public void StartBossBattle()
        {
            switch (m_Game.m_GameStats.Level)
            {
                case 0:
                    m_pBoss = new BossEntity_1( m_Game );
                    break;
                case 1:
                    m_pBoss = new BossEntity_2( m_Game );
                    break;
                case 2:
                    m_pBoss = new BossEntity_3( m_Game );
                    break;
                case 3:
                    m_pBoss = new BossEntity_4( m_Game );
                    break;
                case 4:
                    m_pBoss = new BossEntity_5( m_Game );
                    break;
                case 5:
                    m_pBoss = new BossEntity_6( m_Game );
                    break;
            }
        }

        //-----------------------------//
        public void EnemyHasDied(UInt32 enemyID)
        {
            if (m_pBoss != null)
            {
                m_pBoss.TellBossEnemyHasDied(enemyID);
            }
        }

        //--------------------------//
        public void SetEnemyHealth(UInt32 enemyID, float fHealth)
        {
            for (int i = 0; i < m_pEnemyArray.Count; i++) // Iterate through array of all enemies - newest to oldest
            {
                TankAEntity t = m_pEnemyArray.ElementAt<TankAEntity>(i); // grab this enemy

                if ((t != null) && (t.m_ID == enemyID)) // found enemy
                {
                    t.m_Health = fHealth;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Boss for level index 5; it only runs the shared InitBoss setup from the base class.
    /// </summary>
    public class BossEntity_6 : BossEntity_Base
    {
        public BossEntity_6( Game1 game )
        {
            InitBoss(game);
        }
    }

    //--------------------------------------------------//
}
