/*
 * Runs one scripted enemy, ground or air, from its spawn data until it leaves play. Setup decodes
 * a packed type word and a position word into behaviour, frame ranges, weapon, health and start
 * position. After that, Update runs the chosen behaviour each tick, Render draws the unit and
 * CollisionCheck applies player shots to it. Movement goes through HandleDrivingFrame, which
 * shifts X by a speed scaled with m_PosYNormal and steps the animation by distance travelled;
 * park, turn and flying behaviours add braking, timed frames, arcs and climbs on top. m_State
 * holds bit-flag states, while m_TempPos and m_TempFloat are scratch values reused differently by
 * turns and helicopters. A unit leaves play either by crossing the far screen edge, which sets
 * DEAD directly, or through HandleHealth, which starts a fade-out and awards score before
 * AlphaFadedCallBack sets DEAD.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
//
//=============================================================
// Name:       TankAEntity
// Purpose:    Represents GameEntity for lots of enemies
//=============================================================
namespace Damaged
{
    /// <summary>
    /// Every enemy type in a wave is an instance of this one class. The differences between types
    /// live in the field values Setup assigns, not in subclasses, so adding an enemy type means
    /// adding a Setup case together with its frame constants.
    /// </summary>
    public class TankAEntity : GameEntity
    {
        /// <summary>
        /// Gives only a neutral starting state. Frame ranges, the sprite table, the texture, speeds
        /// and position are still unset, so Setup must be called before the first Update or Render;
        /// both index m_MainSrcRects, which only Setup assigns.
        /// </summary>
        public TankAEntity(Game1 game)
        {
            m_Game = game;
            
            // DRIVEIN is the first state of every behaviour. The behaviour code of 0 is a
            // placeholder that Setup replaces with the code taken from the spawn word.
            m_State = ENEMY_STATE_DRIVEIN;
            m_BehaviorType = 0;

            m_CurrentFrame = 0;
            m_fCurrentDriveDistance = 0.0f;
            m_Time = 0.0f;
            m_CurrentAlpha = 1.0f;
            m_AlphaState = GameEntity.ALPHA_STATE_FADE_IN;

            // The turning radius follows the robot's scale. With a robot scale of 1.0, a park turn
            // or drive turn pivots around a point 25 pixels further down the screen than the
            // unit's Y at the moment the turn starts.
            m_fRadius = m_Game.m_Robot.m_fScale * 25.0f;
            m_bUseCircleToTurn = false;

            m_RecoilCurrent = 0.0f;
            m_RecoilAmmount = 0.0f;

            m_fRotation = 0.0f;
            m_Counter = 0;
        }

        /// <summary>
        /// Runs once per game tick. It calls base.Update, then exactly one behaviour chosen by
        /// m_BehaviorType, then drone bobbing, then the robot push-back, and finally bumps the tick
        /// counter. A behaviour can change m_BehaviorType: a finished drive turn becomes JUSTDRIVE
        /// and a finished park turn becomes REMOVEWHENOFFSCREEN. The new behaviour then takes
        /// effect from the next tick.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            switch (m_BehaviorType)
            {
                // A unit with this behaviour no longer moves itself; only the edge test runs. A
                // unit switched here at the end of a park turn therefore stays wherever its turn
                // left it.
                case REMOVEWHENOFFSCREEN:
                    RemoveEnemyWhenDriveOffscreen();
                    break;

                case JUSTDRIVE:
                    BehaviorJustDrive();
                    break;

                // Drives and shoots in the same tick, with no stopping point.
                case DRIVE_TARGET:
                    BehaviorDriveTarget();
                    break;

                case DRIVE_PARK:
                    BehaviorDrivePark();
                    break;

                // Both turn codes run the same routine. The arc is used only when
                // m_bUseCircleToTurn is set, which Setup does for DRIVE_TURN. Rescaling afterwards
                // keeps m_fScale and m_PosYNormal in step with the Y that the arc keeps changing.
                case DRIVE_TURN:
                case DRIVE_PARK_RIGHT:
                    BehaviorDriveTurn();
                    CalcAndSetScaling();
                    break;

                case ONLY_HELICOPTER:
                    BehaviorHelicopter();
                    break;

                case ONLY_HELICOPTER2:
                    BehaviorHelicopter2();
                    break;

                case ONLY_JET:
                    BehaviorJet();
                    break;

                case ONLY_DRONE:
                    BehaviorDrone();
                    break;

                // Any unrecognised behaviour code falls back to drive-and-park rather than leaving
                // the unit idle.
                default:
                    BehaviorDrivePark();
                    break;
            }

            // The drone types 77 to 79 bob and animate here whatever their behaviour code is. A
            // drone whose behaviour is also ONLY_DRONE gets a second call in the same tick,
            // through BehaviorDrone.
            if ( (m_EnemyType >= ENEMYTYPE_DRONE_BLUE_DUDE) &&
                 (m_EnemyType <= ENEMYTYPE_DRONE_RED_DUDE) )
            {
                 //then handle the offset and frames
                HandleDroneYOffsetAndFrames();
            }

            // Units spawned with DAMAGEROBOT_FLAG in their colliding bits act as a wall. If the
            // robot's X plus 85 scaled pixels reaches past the unit's X, the robot is set back to
            // exactly that distance and the scroll speed drops to zero. Example at robot scale
            // 1.0: unit X is 300 and robot X is 250, so 250 + 85 = 335 > 300, and the robot is
            // moved to 215.
            if ( (m_Colliding & SpriteManager.DAMAGEROBOT_FLAG) == SpriteManager.DAMAGEROBOT_FLAG)
            {
                float fFrontOfEnemy = 85.0f * m_Game.m_Robot.m_fScale;

                if ((m_Game.m_Robot.m_PosSize.X + fFrontOfEnemy) > m_PosSize.X)
                {
                    m_Game.m_Robot.SetXPos( m_PosSize.X - fFrontOfEnemy );
                    m_Game.m_ScrollLayersManager.m_fCurrentSpeed = 0;
                }
            }

            // m_Counter counts Update calls, not Render calls. Render turns it into the propeller
            // angle at 3 degrees per tick, which is one full turn every 120 ticks.
            m_Counter++;
        }

        #region BehaviorsAndHandles
        /// <summary>
        /// Moves the unit at its drive speed, scaled by m_PosYNormal, for as long as it stays in
        /// DRIVEIN. Each tick it also runs the edge test and gives ShootingUpdate a chance to fire.
        /// m_ParkXCoord plays no part here, so the unit never stops, and the animation cycles the
        /// drive frames.
        /// </summary>
        public void BehaviorDriveTarget()
        {
            if ((m_State & ENEMY_STATE_DRIVEIN) != 0)
            {
                HandleDrivingFrame(m_fDriveSpeed * m_PosYNormal);

                RemoveEnemyWhenDriveOffscreen();

                ShootingUpdate();
            }
        }

        /// <summary>
        /// Works in two phases. First the unit drives until X passes m_ParkXCoord. Then it enters
        /// PARK, where either HandlePark brakes and shoots or HandleParkTurn plays a turn that ends
        /// in REMOVEWHENOFFSCREEN. The edge test runs in both phases because a parked unit can
        /// still move, either by its braking distance or along its turn arc.
        /// </summary>
        public void BehaviorDrivePark()
        {
            if ((m_State & ENEMY_STATE_DRIVEIN) != 0)
            {
                if (HandleDriveIn())
                {
                    // The state changes in the same tick that HandleDriveIn first reports arrival.
                    // That keeps the park setup below from running again, because HandleDriveIn
                    // keeps returning true on every call once the park X is passed.
                    m_State = ENEMY_STATE_PARK;

                    // For a park turn, the animation starts at the first park frame and the arc
                    // timer restarts. m_TempPos becomes the arc's pivot, one radius below the
                    // current position. At the arc's starting angle of 90 degrees, the position
                    // formula then gives back exactly the current X and Y, so the unit does not
                    // jump when the turn begins.
                    if (m_bParkTurn)
                    {
                        m_CurrentFrame = m_ParkFrameStart;
                        m_Time = 0;
                        m_TempFloat = 0;
                        m_TempPos = new Vector2(m_PosSize.X, m_PosSize.Y);
                        m_TempPos.Y += m_fRadius;
                    }
                }

                RemoveEnemyWhenDriveOffscreen();
            }
            else if ((m_State & ENEMY_STATE_PARK) != 0)
            {
                if (m_bParkTurn)
                {
                    HandleParkTurn();
                }
                else
                {
                    HandlePark();
                }

                RemoveEnemyWhenDriveOffscreen();
            }
        }

        /// <summary>
        /// Drives at constant speed until the edge test marks the unit DEAD. A finished drive turn
        /// hands over to this behaviour with the direction already reversed, so that unit leaves by
        /// the edge it came in from.
        /// </summary>
        public void BehaviorJustDrive()
        {
            if ((m_State & ENEMY_STATE_DRIVEIN) != 0)
            {
                HandleDrivingFrame(m_fDriveSpeed * m_PosYNormal);
                RemoveEnemyWhenDriveOffscreen();
            }
        }

        /// <summary>
        /// Behaves like drive-and-park up to the park X. From there it enters a TURN state that
        /// plays the park frames, optionally moving along a half circle, and afterwards reverses
        /// direction and becomes JUSTDRIVE so the unit drives back out. TURN is tested with ==
        /// rather than masked, so it only matches when no other state bit is set.
        /// </summary>
        public void BehaviorDriveTurn()
        {
            if ((m_State & ENEMY_STATE_DRIVEIN) != 0)
            {
                HandleDrivingFrame(m_fDriveSpeed * m_PosYNormal);

                if (((m_Direction == MOVE_RIGHT) && (m_PosSize.X < m_ParkXCoord)) ||
                    ((m_Direction == MOVE_LEFT) && (m_PosSize.X > m_ParkXCoord)))
                {
                    m_State = ENEMY_STATE_TURN;
                    m_CurrentFrame = m_ParkFrameStart;
                    m_Time = 0;
                    m_TempFloat = 0;
                    m_TempPos = new Vector2(m_PosSize.X, m_PosSize.Y);
                    m_TempPos.Y += m_fRadius;
                }
            }
            else if (m_State == ENEMY_STATE_TURN)
            {
                // Park frames advance each time m_Time passes one sixth of a second. The same
                // constant also sets the length of the arc below.
                const float TIME_PER_FRAME = 1.0f / 6.0f;

                if (m_bUseCircleToTurn)
                {
                    // nFrames is a duration in seconds, not a frame count: the number of park
                    // frames plus one, times 1/6 s. Example: park frames 1 to 4 give (4 - 1 + 2) /
                    // 6 = 0.833 s. Since m_TempFloat gains 1/30 per tick, the arc covers its full
                    // 180 degrees after 25 ticks.
                    float nFrames = (m_ParkFrameEnd - m_ParkFrameStart + 2) * TIME_PER_FRAME;
                    m_TempFloat += 1.0f / 30.0f;
                    float fRatio = m_TempFloat / nFrames;
                    // The angle runs from 90 to 270 degrees. Cosine goes 0, -1, 0, so X swings out
                    // one radius along the direction of travel and then comes back to where it
                    // started. Sine goes 1, 0, -1, so the unit ends two radii further down the
                    // screen; with a radius of 25 that is 50 pixels lower, at the X where the turn
                    // began.
                    float fAngle = (float)GlobalDefines.DEGREES_TO_RADIANS((fRatio * 180) + 90);

                    // MOVE_RIGHT units travel toward smaller X, so the bulge of the arc goes left
                    // for them. The minus sign mirrors it for MOVE_LEFT units.
                    if (m_Direction == MOVE_RIGHT)
                    {
                        m_PosSize.X = m_TempPos.X + m_fRadius * (float)Math.Cos((double)fAngle);
                    }
                    else
                    {
                        m_PosSize.X = m_TempPos.X - m_fRadius * (float)Math.Cos((double)fAngle);
                    }

                    m_PosSize.Y = m_TempPos.Y - m_fRadius * (float)Math.Sin((double)fAngle);

                    CalcAndSetScaling();
                }

                // This frame check runs whether or not the arc is in use. Without the arc, the
                // turn just plays the park frames on the spot.
                if (m_Time > TIME_PER_FRAME)
                {
                    m_Time = 0;
                    m_CurrentFrame++;

                    // Going past the last park frame ends the turn. The animation returns to the
                    // drive loop, and swapping the direction makes HandleDrivingFrame move the
                    // unit the other way and makes the edge test watch the opposite edge.
                    if (m_CurrentFrame > m_ParkFrameEnd)
                    {
                        m_CurrentFrame = m_DriveFrameStart;
                        m_BehaviorType = JUSTDRIVE;
                        m_State = ENEMY_STATE_DRIVEIN;
                        if (m_Direction == MOVE_RIGHT)
                        {
                            m_Direction = MOVE_LEFT;
                        }
                        else if (m_Direction == MOVE_LEFT)
                        {
                            m_Direction = MOVE_RIGHT;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After passing the park X, a jet does not stop. It keeps flying and climbs away while
        /// shrinking: frames step every 0.133 s until the last park frame, and both scale and speed
        /// lose 1% per tick. Example: 0.99 raised to the 69th power is about 0.5, so after 69 ticks
        /// the jet is drawn at half its earlier scale and flies at half its earlier speed.
        /// </summary>
        public void BehaviorJet()
        {
            if ((m_State & ENEMY_STATE_DRIVEIN) != 0)
            {
                if (HandleDriveIn())
                {
                    m_State = ENEMY_STATE_PARK;
                    m_Time = 0;
                }

                RemoveEnemyWhenDriveOffscreen();
            }
            else if ((m_State & ENEMY_STATE_PARK) != 0)
            {
                // The jet keeps moving through its park state; HandleDrivingFrame runs here on
                // every tick.
                HandleDrivingFrame(m_fDriveSpeed * m_PosYNormal);

                if ((m_Time > 0.133333f) &&
                    (m_CurrentFrame < m_ParkFrameEnd))
                {
                    m_CurrentFrame++;
                    // Narrowing the drive range to the current frame stops HandleDrivingFrame,
                    // which still runs every tick, from cycling the animation back to the drive
                    // frames.
                    m_DriveFrameStart = m_DriveFrameEnd = m_CurrentFrame;
                    m_Time = 0;
                }

                float fHort = 0.99f;
                m_fScale *= fHort;
                m_fDriveSpeed *= fHort;

                // The jet climbs by 1% of its unscaled sprite width per tick, so wider sprites
                // climb faster. Y only decreases here and is never clamped, so the climb continues
                // until the edge test removes the unit.
                m_PosSize.Y -= m_PosSize.Z * 0.01f;

                RemoveEnemyWhenDriveOffscreen();
            }
        }

        /// <summary>
        /// While driving in, the helicopter holds level. It parks once it passes a point just ahead
        /// of the robot, or once it has been hit while on screen, and then starts climbing and
        /// tilting. m_TempFloat holds the tilt, from 0 down to -1, which sets both the rotation
        /// (down to -30 degrees) and a leftward drift of up to 7.5 pixels per tick. This method
        /// adds no horizontal movement while the unit is still in DRIVEIN.
        /// </summary>
        public void BehaviorHelicopter()
        {
            // The ratio is 0 at the bottom of the screen, 1 where Y equals the visual floor
            // height, and above 1 higher up. Example with a 480-pixel-high screen and a floor
            // height of 80: Y = 200 gives (480 - 200) / 400 = 0.7.
            float fHeightRatio = (m_Game.m_GameStats.SCREEN_HEIGHT - m_PosSize.Y) / (m_Game.m_GameStats.SCREEN_HEIGHT - m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT);

            if ((m_State & ENEMY_STATE_DRIVEIN) != 0)
            {
                m_TempFloat = 0.0f;            //in this case we use m_TempFloat to track the direction of the helicopter

                // The trigger point is the robot's X plus its width plus 40, with the width and
                // the 40 scaled by the robot scale. CollisionCheck sets m_FiredAt on a hit, so a
                // hit also starts the climb, but only once the helicopter's X is inside the right
                // edge.
                if ((m_PosSize.X < (m_Game.m_Robot.m_PosSize.X + ((m_Game.m_Robot.m_PosSize.Z + 40) * m_Game.m_Robot.m_fScale))) ||
                    ((m_FiredAt > 0) && (m_PosSize.X < m_Game.m_GameStats.SCREEN_WIDTH)))
                {
                    m_State = ENEMY_STATE_PARK;
                }
            }
            else if ((m_State & ENEMY_STATE_PARK) != 0)
            {
                // Climbing stops once Y is 30 scaled pixels or less. The tilt then keeps its last
                // value, so the leftward drift carries on at that rate until the edge test removes
                // the unit.
                if (m_PosSize.Y > 30 * m_Game.m_Robot.m_fScale)
                {
                    // The climb per tick is the ratio times 5, held between 2 and 5. With the 0.7
                    // ratio above, the unit rises 3.5 pixels; near the bottom of the screen it
                    // rises only 2, and high up always 5.
                    m_PosSize.Y -= MathHelper.Clamp(fHeightRatio * 5, 2, 5);

                    m_TempFloat -= 0.01f;
                    m_TempFloat = MathHelper.Clamp(m_TempFloat, -1, 0);
                }
            }

            // Scale shrinks as the unit rises. It is 0.7 of the robot scale where Y equals the
            // floor height and smaller still above that line, so a climbing helicopter appears to
            // fly away from the viewer.
            m_fScale = (1.0f - fHeightRatio * 0.3f) * m_Game.m_Robot.m_fScale;
            m_fRotation = MathHelper.ToRadians(m_TempFloat * 30.0f);
            m_PosSize.X += m_TempFloat * 7.5f;

            RemoveEnemyWhenDriveOffscreen();
        }

        /// <summary>
        /// Has the same two phases as BehaviorHelicopter, but its thresholds ignore the robot
        /// scale. It parks once X is below the robot's X plus the robot's width plus 50, climbs
        /// until Y is 100 or less, and sets a scale that does not include the robot scale. The tilt
        /// grows toward +1, and the drift toward smaller X is at most 5 pixels per tick.
        /// </summary>
        public void BehaviorHelicopter2()
        {
            // This ratio is 0 at the top and 1 at the bottom of the screen, the reverse of
            // BehaviorHelicopter's. The tilt reaches 30 degrees.
            float fHeightRatio = 1.0f - (m_Game.m_GameStats.SCREEN_HEIGHT - m_PosSize.Y) / m_Game.m_GameStats.SCREEN_HEIGHT;

            if ((m_State & ENEMY_STATE_DRIVEIN) != 0)
            {
                m_TempFloat = 0.0f;            //in this case we use m_TempFloat to track the direction of the helicopter

                if ((m_PosSize.X < (m_Game.m_Robot.m_PosSize.X + m_Game.m_Robot.m_PosSize.Z + 50)) ||
                    ((m_FiredAt > 0) && (m_PosSize.X < m_Game.m_GameStats.SCREEN_WIDTH)))
                {
                    m_State = ENEMY_STATE_PARK;
                }
            }
            else if ((m_State & ENEMY_STATE_PARK) != 0)
            {
                if (m_PosSize.Y > 100.0f)
                {
                    // With this ratio, lower units climb faster. At Y = 240 on a 480-pixel-high
                    // screen the ratio is 0.5 and the climb is 2.5 pixels per tick; near the top
                    // the ratio is small and the clamp holds the climb at 2.
                    m_PosSize.Y -= MathHelper.Clamp(fHeightRatio * 5, 2, 5);

                    m_TempFloat += 0.01f;
                    m_TempFloat = MathHelper.Clamp(m_TempFloat, 0, 1);
                }
            }

            // At that same Y of 240, scale is 1 - 0.5 × 0.35 = 0.825. It reaches 0.65 at the
            // bottom of the screen and 1.0 at the top.
            m_fScale = 1.0f - fHeightRatio * 0.35f;
            m_fRotation = MathHelper.ToRadians(m_TempFloat * 30.0f);
            m_PosSize.X -= m_TempFloat * 5.0f; 

            RemoveEnemyWhenDriveOffscreen();
        }

        /// <summary>
        /// ONLY_DRONE units do no horizontal movement in this method; they only bob and animate.
        /// </summary>
        public void BehaviorDrone()
        {
            HandleDroneYOffsetAndFrames();
        }

        /// <summary>
        /// Marks the unit DEAD once X is more than one scaled width beyond the edge the unit is
        /// heading toward. This bypasses DIE, so no explosion, score or power-up follows; those
        /// only come from HandleHealth. Example: width 72 at scale 0.8 is 57.6, so a MOVE_RIGHT
        /// unit is removed once X drops below -57.6. A unit with neither direction value is never
        /// removed here.
        /// </summary>
        public void RemoveEnemyWhenDriveOffscreen()
        {
            if (m_Direction == MOVE_RIGHT)
            {
                if (m_PosSize.X < (-m_PosSize.Z * m_fScale))
                {
                    m_State = ENEMY_STATE_DEAD;
                }
            }
            else if (m_Direction == MOVE_LEFT)
            {
                if (m_PosSize.X > (m_Game.m_GameStats.SCREEN_WIDTH + (m_PosSize.Z * m_fScale)))
                {
                    m_State = ENEMY_STATE_DEAD;
                }
            }
        }

        /// <summary>
        /// Draws the body centred on the unit's X, with its top edge at the stored Y plus the bob
        /// offset, then adds a spinning rear propeller for helicopters. Render also advances two
        /// values of its own: the recoil offset decays and m_FiredAt counts down once per draw, not
        /// once per Update. After a flash draw, the sprite batch is left begun in Deferred,
        /// NonPremultiplied mode whatever mode the caller started it in.
        /// </summary>
        public void Render()
        {
            Rectangle DestRects;
            DestRects = new Rectangle();
            DestRects.Width = (int)(m_PosSize.Z * m_fScale);
            DestRects.Height = (int)(m_PosSize.W * m_fScale);
            // The draw origin below is the source rectangle's centre, so X is the sprite's
            // horizontal centre. CollisionCheck and ShootingUpdate subtract half the width for the
            // same reason.
            DestRects.X = (int)(m_PosSize.X);
            if (m_RecoilCurrent > 0.0f)
            {
                // Recoil pushes the sprite toward larger X and then decays by 15% plus 0.01 on
                // each draw. A recoil of 1.0 becomes 0.84, then 0.704, and so on; the clamp
                // catches the last step so the value never goes negative.
                DestRects.X = DestRects.X + (int)(m_RecoilCurrent * m_fScale);
                m_RecoilCurrent -= 0.15f * m_RecoilCurrent + 0.01f;
                if (m_RecoilCurrent < 0.0f)
                {
                    m_RecoilCurrent= 0.0f;
                }
            }
            // Because the origin is the centre, adding half the height puts the sprite's top edge
            // at the stored Y plus the bob offset. Setup leaves m_PosSize.Y holding the top edge.
            DestRects.Y = (int)(m_PosSize.Y + (DestRects.Height * 0.50f) + m_fYOffset);

            SpriteEffects SpriteEffect = 0; 
            // Only MOVE_LEFT units, which travel toward larger X, are mirrored.
            if (m_Direction == MOVE_LEFT)
            {
                SpriteEffect = SpriteEffects.FlipHorizontally;
            }
            
            // A recent hit makes the body flash. On even frame counts it is drawn with additive
            // blending, which needs its own batch, so the current batch is ended and begun again
            // around that single draw. CollisionCheck sets m_FiredAt to 1, so with one draw per
            // frame a hit affects one draw and flashes only if that draw falls on an even frame
            // count.
            if (m_FiredAt > 0)
            {
                if (m_Game.m_GameStats.m_FrameCounter % 2 == 0)
                {
                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                    m_Game.m_SpriteBatch.Draw(m_Texture,
                                          DestRects,
                                          m_MainSrcRects[m_CurrentFrame],
                                          new Color(1.0f, 1.0f, 1.0f, m_CurrentAlpha),
                                          m_fRotation,
                                          new Vector2(m_MainSrcRects[m_CurrentFrame].Width * 0.5f,
                                                      m_MainSrcRects[m_CurrentFrame].Height * 0.5f),
                                           SpriteEffect,
                                           0.0f);

                    m_Game.m_SpriteBatch.End();
                    m_Game.m_SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                }
                else
                {
                    m_Game.m_SpriteBatch.Draw(m_Texture,
                                              DestRects,
                                              m_MainSrcRects[m_CurrentFrame],
                                              new Color(1.0f, 1.0f, 1.0f, m_CurrentAlpha),
                                              m_fRotation,
                                              new Vector2(m_MainSrcRects[m_CurrentFrame].Width * 0.5f,
                                                          m_MainSrcRects[m_CurrentFrame].Height * 0.5f),
                                              SpriteEffect,
                                              0.0f);
                }
                m_FiredAt--;
            }
            else
            {
                m_Game.m_SpriteBatch.Draw(m_Texture,
                                          DestRects,
                                          m_MainSrcRects[m_CurrentFrame],
                                          new Color(1.0f, 1.0f, 1.0f, m_CurrentAlpha),
                                          m_fRotation,
                                          new Vector2(m_MainSrcRects[m_CurrentFrame].Width * 0.5f,
                                                      m_MainSrcRects[m_CurrentFrame].Height * 0.5f),
                                          SpriteEffect,
                                          0.0f);
            }

            // Helicopters also get a rear propeller, placed along the body's angle and spun by
            // m_Counter. The same angle drives the helicopter's vertical bob.
            if ( (m_EnemyType == ENEMYTYPE_HELICOPTER_A) ||
                 (m_EnemyType == ENEMYTYPE_HELICOPTER_SMALL) )
            {
                // Setup copies m_fParkSpeed from the helicopter drive speed of 6, so this factor
                // is 6/14, about 0.43. The angle below is then about 8.6 degrees.
                float ProRotatePerFrame = m_fParkSpeed / 14.0f;

                DestRects.Width = (int)(REAR_PROPELLOR_WIDTH * m_fScale);
                DestRects.Height = (int)(REAR_PROPELLOR_HEIGHT * m_fScale);

                if (m_Direction == MOVE_RIGHT)
                {
                    // m_fRotation is overwritten here, not only read. From the next draw on, the
                    // body uses this angle instead of the plus or minus 20 degrees Setup gave it,
                    // unless a behaviour rewrites it first; both helicopter behaviours do so every
                    // tick.
                    m_fRotation = ProRotatePerFrame * MathHelper.ToRadians(HELICOPTER_ROTATION_FORDRIVEBEHAVIOR);
                }
                else if (m_Direction == MOVE_LEFT)
                {
                    m_fRotation = ProRotatePerFrame * -MathHelper.ToRadians(HELICOPTER_ROTATION_FORDRIVEBEHAVIOR);
                }

                // The propeller angle in whole degrees: m_Counter times 3, wrapped at 360.
                int nDeg = (int)(m_Counter*3) % 360;

                // This is the distance from the body's centre to the propeller's centre: 117
                // scaled pixels minus half the propeller's scaled width. At scale 1.0 that is 117
                // - 23 = 94 pixels. DestRects still holds the body's position at this point,
                // including recoil and bob.
                float rearDist = (m_fScale * 117.0f) - DestRects.Width * 0.5f;
                DestRects.X += (int)(Math.Cos(m_fRotation) * rearDist);
                DestRects.Y += (int)(Math.Sin(m_fRotation) * rearDist);

                // REAR_PROPELLOR_FRAME is frame 195 of the first sheet's table. It is drawn
                // unflipped and spun about its own centre.
                m_Game.m_SpriteBatch.Draw(m_Texture,
                                          DestRects,
                                          m_MainSrcRects[REAR_PROPELLOR_FRAME],
                                          new Color(1.0f, 1.0f, 1.0f, m_CurrentAlpha),
                                          MathHelper.ToRadians(nDeg),
                                          new Vector2(m_MainSrcRects[REAR_PROPELLOR_FRAME].Width * 0.5f,
                                                      m_MainSrcRects[REAR_PROPELLOR_FRAME].Height * 0.5f),
                                          SpriteEffects.None,
                                          0.0f);

                // The bob offset is computed after drawing, so it takes effect on the next Render.
                // It peaks at m_fMaxYOffset scaled pixels, which is 4 after Setup's default.
                m_fYOffset = (float)Math.Sin(
                        GlobalDefines.DEGREES_TO_RADIANS(nDeg)) * m_fMaxYOffset * m_fScale;
            }
        }

        /// <summary>
        /// Moves the unit one tick and steps the drive animation by distance rather than time. Each
        /// time the accumulated distance reaches m_fDriveFrameChangeAfterThisDistance (4 after
        /// Setup), the frame advances, wrapping from the drive end back to the drive start. At most
        /// one frame steps per call and the leftover distance carries over. Example: speed 8.75 at
        /// m_PosYNormal 0.75 moves 6.5625, so one frame steps and 2.5625 remains; the next call
        /// brings it to 9.125, one more step, and 5.125 remains.
        /// </summary>
        public void HandleDrivingFrame(float fSpeed)
        {
            if (m_Direction == MOVE_RIGHT)
            {
                m_PosSize.X -= fSpeed;
            }
            else if (m_Direction == MOVE_LEFT)
            {
                m_PosSize.X += fSpeed;
            }

            m_fCurrentDriveDistance += Math.Abs(fSpeed);
            if (m_fCurrentDriveDistance >= m_fDriveFrameChangeAfterThisDistance)
            {
                m_fCurrentDriveDistance -= m_fDriveFrameChangeAfterThisDistance;
                m_CurrentFrame++;
                if (m_CurrentFrame > m_DriveFrameEnd)
                {
                    m_CurrentFrame = m_DriveFrameStart;
                }
            }    
        }

        /// <summary>
        /// Moves exactly like HandleDrivingFrame but cycles the target frame range instead. Setup
        /// always copies the drive range into the target range, so with Setup's values both
        /// routines animate the same frames.
        /// </summary>
        public void HandleDrivingTargetFrame(float fSpeed)
        {
            if (m_Direction == MOVE_RIGHT)
            {
                m_PosSize.X -= fSpeed;
            }
            else if (m_Direction == MOVE_LEFT)
            {
                m_PosSize.X += fSpeed;
            }

            m_fCurrentDriveDistance += Math.Abs(fSpeed);
            if (m_fCurrentDriveDistance >= m_fDriveFrameChangeAfterThisDistance)
            {
                m_fCurrentDriveDistance -= m_fDriveFrameChangeAfterThisDistance;
                m_CurrentFrame++;
                if (m_CurrentFrame > m_DriveTargetFrameEnd)
                {
                    m_CurrentFrame = m_DriveTargetFrameStart;
                }
            }
        }

        /// <summary>
        /// Drives one tick, then reports whether X has passed m_ParkXCoord in the direction of
        /// travel, resetting m_Time on every tick it is past. It keeps returning true on later
        /// calls, so callers must leave DRIVEIN as soon as it does. Example with a 480-wide screen
        /// and park X 384: a MOVE_RIGHT unit entering from the right reports arrival on the first
        /// tick its X drops below 384.
        /// </summary>
        public bool HandleDriveIn()
        {
            HandleDrivingFrame(m_fDriveSpeed * m_PosYNormal);

            bool bReturn = false;
            if (m_Direction == MOVE_RIGHT)
            {
                if (m_PosSize.X < m_ParkXCoord)
                {
                    m_Time = 0;
                    bReturn = true;
                }
            }
            else if (m_Direction == MOVE_LEFT)
            {
                if (m_PosSize.X > m_ParkXCoord)
                {
                    m_Time = 0;
                    bReturn = true;
                }
            }
            
            return bReturn;
        }

        /// <summary>
        /// Brakes the unit from m_fParkSpeed by m_fDecelaration each tick. It then plays the park
        /// frames at one per 0.125 s and shoots once the last park frame is showing. Example: a
        /// park speed of 8.75 with the default braking of 0.4 stops the unit after 22 ticks.
        /// </summary>
        public void HandlePark()
        {
            //decelaration
            m_fParkSpeed -= m_fDecelaration;
            // The clamp stops speed from going negative, so braking never makes the unit back up.
            // The anti-air unit's braking of 100 empties its park speed on its first park tick.
            m_fParkSpeed = MathHelper.Clamp(m_fParkSpeed, 0, 100);

            //as it slows down it will advance the frame
            if (m_fParkSpeed > 0)
            {
                // Clearing the accumulated distance means a drive-frame step only happens when a
                // single tick's travel is 4 or more. For a unit whose park frames come after its
                // drive frames, that step wraps the frame back to the drive start, and the branch
                // below then puts it back on the first park frame. The park animation therefore
                // only progresses once the unit is slow.
                m_fCurrentDriveDistance = 0;
                HandleDrivingFrame(m_fParkSpeed * m_PosYNormal);

                //update frame...
                if (m_CurrentFrame < m_ParkFrameStart)
                {
                    m_CurrentFrame = m_ParkFrameStart;
                    if (m_CurrentFrame == m_ParkFrameEnd)
                    {
                        // Setting m_Time to the shoot interval on the last park frame makes the
                        // gun ready at once. The first shot then comes on the first tick after the
                        // unit stops, rather than one full interval later.
                        m_Time = m_ShootFrequency;
                    }
                    else
                    {
                        m_Time = 0;
                    }
                }
                else if (m_CurrentFrame == m_ParkFrameEnd)
                {
                    m_Time = m_ShootFrequency;
                }
                else if ((m_Time > 0.125) && (m_CurrentFrame < m_ParkFrameEnd))
                {
                    m_CurrentFrame++;
                    if (m_CurrentFrame == m_ParkFrameEnd)
                    {
                        m_Time = m_ShootFrequency;
                    }
                    else
                    {
                        m_Time = 0;
                    }
                }
            }
            else
            {
                // Once the unit has stopped, all work here waits for m_Time to pass 0.125 s. With
                // the last park frame already showing, this check also paces shooting, which then
                // fires each time m_Time reaches m_ShootFrequency.
                if (m_Time > 0.125)
                {
                    if (m_CurrentFrame < m_ParkFrameEnd)
                    {
                        m_CurrentFrame++;
                        if (m_CurrentFrame == m_ParkFrameEnd)
                        {
                            m_Time = m_ShootFrequency;
                        }
                        else
                        {
                            m_Time = 0;
                        }
                    }

                    if (m_CurrentFrame >= m_ParkFrameEnd)
                    {
                        ShootingUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Fires one shot when the weapon does damage and m_Time has reached m_ShootFrequency, then
        /// restarts m_Time from zero. Units whose fDamageItDoes stays at Setup's default of 0 never
        /// shoot. Setup's difficulty step only multiplies the damage, so a nonzero value stays
        /// nonzero.
        /// </summary>
        public void ShootingUpdate()
        {
            //can he shoot yet
            if ((m_WeaponSetup.fDamageItDoes > 0) && (m_Time >= m_ShootFrequency))
            {
                Rectangle DestRects;
                DestRects = new Rectangle();
                // The shot's rectangle starts at the sprite's left edge, because X is the
                // horizontal centre, and its Y is the stored top edge. The third argument passes
                // the bottom edge, which is the top plus the scaled height.
                DestRects.X = (int)(m_PosSize.X - (m_PosSize.Z * m_fScale * 0.5f));
                DestRects.Y = (int)(m_PosSize.Y);
                DestRects.Width = (int)(m_PosSize.Z * m_fScale);
                DestRects.Height = (int)(m_PosSize.W * m_fScale);
                // Each shot restarts the recoil that Render then decays. A unit whose
                // m_RecoilAmmount is 0 shows no kick.
                m_RecoilCurrent = m_RecoilAmmount;
                m_Game.m_EnemyShotsManager.ActivateEnemyShot(DestRects, m_WeaponSetup, m_PosSize.Y + DestRects.Height, m_fScale);

                m_Time = 0.0f;
            }
        }

        /// <summary>
        /// The park-phase version of the drive turn. It uses the same frame timing and arc, but the
        /// sweep is m_fParkAngle degrees instead of a fixed 180. When the frames run out, the unit
        /// holds its last park frame and becomes REMOVEWHENOFFSCREEN, staying where it is. Setup
        /// gives a park angle of 180 to the two types that park-turn.
        /// </summary>
        public void HandleParkTurn()
        {
            const float TIME_PER_FRAME = 1.0f / 6.0f;

            if (m_bUseCircleToTurn)
            {
                float nFrames = (m_ParkFrameEnd - m_ParkFrameStart + 2) * TIME_PER_FRAME;
                m_TempFloat += 1.0f / 30.0f;
                float fRatio = m_TempFloat / nFrames;
                // With m_fParkAngle at 180, the angle runs from 90 to 270 degrees as in
                // BehaviorDriveTurn, and the unit ends two radii lower than where it started.
                double fAngle = GlobalDefines.DEGREES_TO_RADIANS((fRatio * m_fParkAngle) + 90);

                if (m_Direction == MOVE_RIGHT)
                {
                    m_PosSize.X = m_TempPos.X + m_fRadius * (float)Math.Cos(fAngle);
                }
                else
                {
                    m_PosSize.X = m_TempPos.X - m_fRadius * (float)Math.Cos(fAngle);
                }

                m_PosSize.Y = m_TempPos.Y - m_fRadius * (float)Math.Sin(fAngle);
                CalcAndSetScaling();
            }

            if (m_Time > TIME_PER_FRAME)
            {
                m_Time = 0;
                m_CurrentFrame++;

                // The frame is clamped to the last park frame rather than looped, so the
                // turned-round pose stays on screen. The behaviour change means Update runs only
                // the edge test from the next tick, so this method is not called again.
                if (m_CurrentFrame > m_ParkFrameEnd)
                {
                    m_CurrentFrame = m_ParkFrameEnd;
                    m_BehaviorType = REMOVEWHENOFFSCREEN;
                }
            }
        }

        /// <summary>
        /// Drives drone animation from the global frame counter rather than from distance or
        /// m_Time. The frame steps on every even count, looping the drive range, and the bob
        /// follows a sine wave at 10 degrees per count. Example: a count of 9 gives sin(90°), the
        /// full m_fMaxYOffset of 5, 3 or 7 pixels depending on the drone type; the wave repeats
        /// every 36 counts and is not scaled by m_fScale.
        /// </summary>
        public void HandleDroneYOffsetAndFrames()
        {
            if ( (m_Game.m_GameStats.m_FrameCounter % 2) == 0 )
            {
                m_CurrentFrame++;
                if (m_CurrentFrame > m_DriveFrameEnd)
                {
                    m_CurrentFrame = m_DriveFrameStart;
                }
            }

            m_fYOffset = (float)Math.Sin(
                        GlobalDefines.DEGREES_TO_RADIANS((m_Game.m_GameStats.m_FrameCounter*10) % 360)) * m_fMaxYOffset;

        }
        #endregion
        //
        //=============================================================
        // Name:       CollisionCheck
        // Purpose:    Checks collision
        //=============================================================
        public bool CollisionCheck(CollisionTest pCollision)
        {
	        // A unit still right of the screen cannot be hit. MOVE_RIGHT units start half a scaled
	        // width past the right edge, so they cannot be hit until they enter.
	        if (m_PosSize.X >= m_Game.m_GameStats.SCREEN_WIDTH)
	        {
		        return false;
	        }

            // The hit box is the scaled sprite, shifted left by half its width to match Render's
            // centre origin, with its top at the stored Y. Rotation and the bob offset are
            // ignored.
            Rectangle EnemyCollisionRect = new Rectangle((int)(m_PosSize.X),
                                                                (int)(m_PosSize.Y),
                                                                (int)(m_PosSize.Z * m_fScale),
                                                                (int)(m_PosSize.W * m_fScale));

            EnemyCollisionRect.X -= EnemyCollisionRect.Width >> 1; 

            bool bHit = false;

            // nuke missile

            if (pCollision.type == WeaponSetup.SHOTTYPE_NUKE_II)
            {
                // The second nuke damages by area rather than by contact. Any unit whose box
                // centre lies in the bottom 300 pixels of the screen and within one screen width
                // of the missile takes 100 damage. Distances are compared squared to avoid a
                // square root; with a 480-wide screen the limit is 230400. bHit stays false for
                // this shot type.
                Vector2 EnemyCentre = new Vector2(EnemyCollisionRect.X + (EnemyCollisionRect.Width * 0.5f), EnemyCollisionRect.Y + (EnemyCollisionRect.Height * 0.5f));

                if (EnemyCentre.Y > (m_Game.m_GameStats.SCREEN_HEIGHT - 300.0f))
                {
                    Vector2 MissilePos = pCollision.pos;

                    float fDistSquared = Vector2.DistanceSquared(EnemyCentre, MissilePos);

                    if (fDistSquared < (m_Game.m_GameStats.SCREEN_WIDTH * m_Game.m_GameStats.SCREEN_WIDTH))
                    {
                        m_FiredAt = 1;
                        m_Health -= 100;
                    }
                }
            }
            else if (EnemyCollisionRect.Contains(new Point((int)(pCollision.pos.X), (int)(pCollision.pos.Y))))
            {
                // Every other shot type needs its point inside the box. The flash is set before
                // the type switch, so any contact flashes the unit, including shot types that do
                // little damage.
                m_FiredAt = 1;

                switch (pCollision.type)
                {
                    // Bullet damage grows with the machine-gun selection: 5 plus 1.33 per step, so
                    // a selection of 3 does 8.99. A ricochet is added at the contact point, and
                    // the bullet is deactivated through the robot by its param index.
                    case WeaponSetup.SHOTTYPE_BULLET:
                    {
                        bHit = true;
                        m_Health -= 5.0f + m_Game.m_GameStats.GetAmmoSelection(WeaponSetup.MACHINEGUN) * 1.33f;
                    
			            m_Game.m_Robot.AddRicochet(pCollision.pos);
			            m_Game.m_Robot.DeactivateMachineGun(pCollision.param);
                    }
			            break;

                    // The first nuke takes 100 health but leaves bHit false, and this method does
                    // not deactivate it.
                    case WeaponSetup.SHOTTYPE_NUKE:
                        m_Health -= 100.0f;
			            break;
                    
                    case WeaponSetup.SHOTTYPE_SIMPLE_LASER_BLUE:
                    case WeaponSetup.SHOTTYPE_SIMPLE_LASER_SCATTER:
                        m_Game.m_Robot.DeactivateSimpleLaser(pCollision.param);
                        m_Health -= 5.0f;
                        bHit = true;
			            break;

                    case WeaponSetup.SHOTTYPE_LARGE_PLASMA:
                        m_Game.m_Robot.DeactivateBigRound(pCollision.param);
                        m_Health -= 30.0f;
                        bHit = true;
			            break;

                    // Neither the giant laser nor the fast plasma is deactivated here, and bHit
                    // stays false for both.
                    case WeaponSetup.SHOTTYPE_SIMPLE_LASER_GIANT:
                        m_Health -= 5.0f;
			            break;

                    case WeaponSetup.SHOTTYPE_LARGE_PLASMA_FAST:
                        m_Health -= 1.0f;
			            break;

                    // Any shot type not listed above does 50 damage and counts as a hit.
                    default:
                    {
                        m_Health -= 50.0f;
                        bHit = true;
                    }
			            break;
                }              
            }
      
            // HandleHealth runs after every check, hit or miss. Its state test makes the kill, and
            // the kill credited to this shot type, happen only once.
            if (HandleHealth())
            {
                m_Game.m_GameStats.IncrementWpnKills(pCollision.type);
            }

            return bHit;
        }

        /// <summary>
        /// Configures the unit from its spawn data. type packs behaviour, enemy type, direction,
        /// colliding flags and power-up into one word, split apart with the *_FILTER masks. posInfo
        /// packs the park X and the start Y, read through SequenceManager, and a nonzero weaponType
        /// replaces the shot type. The order matters: defaults come first, then the per-type switch
        /// overrides them, then difficulty scales health and damage, and only after that are park
        /// speed, start X, top-edge Y and the shoot interval derived from the final values.
        /// </summary>
        public void Setup(uint type, uint weaponType, uint posInfo, uint enemyID)
        {
	        m_bParkTurn = false;
	        m_State = ENEMY_STATE_DRIVEIN;
            m_ID = enemyID;
	        m_BehaviorType = type & BEHAVIOR_FILTER;

	        // Only the circle variant of the drive turn switches the arc on here. The two
	        // park-turn types below switch it on for DRIVE_PARK.
	        if (m_BehaviorType == DRIVE_TURN)
            {
		        m_bUseCircleToTurn = true;
            }

            m_EnemyType = (ushort)(type & ENEMYTYPE_FILTER);
            m_Direction = type & DIRECTION_FILTER;

            m_fRotation = 0.0f;

	        m_Colliding = type & COLLIDING_FILTER;

            // The power-up field becomes a zero-based index by subtracting one step and dividing
            // by the step size. A field of three steps gives (3s - s) / s = 2. A zero field means
            // no drop and is stored as -1.
            if ((type & POWERUP_FILTER) > 0)
            {
                m_sPowerUp = (short)(((type & POWERUP_FILTER) - POWERUP_HEALTH) / POWERUP_HEALTH);
            }
            else
            {
                m_sPowerUp = -1;
            }

	        // 4 pixels of travel per drive frame; this is the distance HandleDrivingFrame measures
	        // against.
	        m_fDriveFrameChangeAfterThisDistance = 4;
	        m_DyingSound = 4;

	        //can make this by type
	        m_ScoreItGives = 50;
	        // Base speed is 7. Each type case then multiplies it, replaces it or leaves it as it
	        // is, and the final value is also copied into m_fParkSpeed just before the unit is
	        // placed.
	        m_fDriveSpeed = 7;
	        m_fDecelaration = 0.4f;

	        //set park spot either based on robot or by sequence or both
            m_ParkXCoord = SequenceManager.MAP_POS_X(posInfo); 
            // The X in posInfo is in a 480-wide coordinate space, and 0 means no park X was given.
            // The fallback is four fifths of the screen width, computed with integer division.
            if (SequenceManager.MAP_POS_X(posInfo) == 0)
            {
		        m_ParkXCoord = (uint)((m_Game.m_GameStats.SCREEN_WIDTH/5)*4);
            }

            // The cap at 460 and the rescale from 480 wide to the real screen width also apply to
            // the fallback. Example with an 800-wide screen: the fallback of 640 is capped to 460,
            // then 460 / 480 × 800 = 766.7, stored as 766. With a 480-wide screen, the fallback of
            // 384 stays 384.
            if (m_ParkXCoord > 460)
            {
                m_ParkXCoord = 460;
            }

            m_ParkXCoord = (uint)((m_ParkXCoord / 480.0f) * m_Game.m_GameStats.SCREEN_WIDTH);

	        bool bPosInitted = true;

	        // The Y in posInfo counts up from the bottom in units of SEQUENCE_HEIGHT. The next
	        // line flips it into screen Y counted down from the top, so half of SEQUENCE_HEIGHT
	        // lands at half the screen height. At this point the value is the unit's bottom edge.
	        m_PosSize.Y= SequenceManager.MAP_POS_Y(posInfo);
            m_PosSize.Y = m_Game.m_GameStats.SCREEN_HEIGHT - (m_PosSize.Y / SequenceManager.SEQUENCE_HEIGHT) * m_Game.m_GameStats.SCREEN_HEIGHT;

	        //a defualt shoot frequency
	        m_TimeShootFrequencyMin = 2.0f;
	        // Only the maximum is read later, when it becomes the shoot interval.
	        m_TimeShootFrequencyMax = 5.0f;

	        //a defualt health
	        m_Health = 30;

	        //a defualt weapon
	        m_WeaponSetup.ShotType		= 0;
	        m_WeaponSetup.fDamageItDoes	= 0;
	        m_WeaponSetup.fShootingAngle= MathHelper.ToRadians(-165);
	        m_WeaponSetup.speed.X		= -8;
	        m_WeaponSetup.speed.Y		= -2;
	        m_WeaponSetup.SpeedChange.X	= 0.06f;
	        m_WeaponSetup.SpeedChange.Y	= 0.12f;
	        m_WeaponSetup.fExplosionSize= 75;
            m_WeaponSetup.ExplosionType = ExplosionManager.XTRA_BIG; 

	        m_fMaxYOffset = 4;

	        // Sets m_fScale and m_PosYNormal from the Y just computed. Some cases below overwrite
	        // one or both: the mortar, the turrets and the barrier set m_fScale, and the barrier,
	        // the anti-air unit and type 80 set m_PosYNormal to 1.
	        CalcAndSetScaling();

	        // HandleHealth reads this explosion type only for the two helicopter types, which
	        // replace it with HELICOPTER_A.
	        m_ExplosionType = (ushort)(ExplosionManager.XTRA_BIG + m_Game.RandomNumber(2));

	        // Every Setup call counts toward the encounter total; the barrier case subtracts its
	        // count again.
	        m_Game.m_EnemyManager.m_NumEnemiesEncountered++;

	        //let this be manually done
            bool bDriveTargetFrameInited = false;

            //WHICH SHEET? type > 60 second sheet, otherwise first
            switch (m_EnemyType)
            {
                // Types 0 and 9 are the park-turn units. With DRIVE_PARK they swing round a half
                // circle of 180 degrees instead of braking and shooting.
                case ENEMYTYPE_SINGLE_GUNNER: 
                {
                    m_PosSize.Z			= SPRITE_ENEMY_0_WIDTH; //weapon actually doesnt overshadow the hull art, so width is ok
                    m_PosSize.W			= SPRITE_ENEMY_0_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_0_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_0_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_0_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_0_PARK_END;		
                    m_ScoreItGives = 20;
                    m_bParkTurn = true;
                    if (m_BehaviorType == DRIVE_PARK)
                    {
                        m_bUseCircleToTurn = true;
                    }
                    m_fParkAngle = 180.0f;

                    m_fDriveSpeed *= 1.25f;
		        }
		        break;

                // Types 1, 2 and 3 use their single drive frame as the park range, so parking
                // shows no new frames. Their damage stays 0, so they never shoot.
                case ENEMYTYPE_NO_GUNNER_SPIN:
                {
                    //avoid secondary gun parts that can be missed
                    m_PosSize.Z			= SPRITE_ENEMY_1_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_1_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_1_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_1_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_1_DRIVE_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_1_DRIVE_END;		
                    m_ScoreItGives = 10;

                    m_fDriveSpeed *= 1.25f;
        		}
		        break;

                case ENEMYTYPE_NO_GUNNER:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_2_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_2_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_2_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_2_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_2_DRIVE_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_2_DRIVE_END;		
                    m_ScoreItGives = 10;

                    m_fDriveSpeed *= 1.25f;
		        }
		        break;

                case ENEMYTYPE_NO_GUNNER_CLOCK:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_3_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_3_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_3_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_3_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_3_DRIVE_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_3_DRIVE_END;		
                    m_ScoreItGives = 20;

                    m_fDriveSpeed *= 1.4f;
		        }
		        break;

                // A nonzero fDamageItDoes is what lets ShootingUpdate fire. The shot type is a
                // variation constant ORed with a ShotTypeEnum kind.
                case ENEMYTYPE_CANNON:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_4_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_4_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_4_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_4_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_4_DRIVE_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_4_DRIVE_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_RecoilAmmount = 1; //it has a wider barrel
                    m_WeaponSetup.ShotType	= EnemyShotsManager.ENEMYSHOT_VARIATION_5 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHT;
                    m_WeaponSetup.speed.X = -8.0f;
                    m_WeaponSetup.speed.Y = -1.6f;
                    m_WeaponSetup.offset.X = 0;
                    m_WeaponSetup.offset.Y = 6; //to not be blocked
                    m_ScoreItGives = 25;
                    m_Health = 81.0f;

                    m_fDriveSpeed *= 1.1f;
		        }
		        break;

                case ENEMYTYPE_BIG_WPN:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_5_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_5_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_5_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_5_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_5_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_5_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = ALPHA_FREQUENCY;
                    m_WeaponSetup.ShotType	= EnemyShotsManager.ENEMYSHOT_VARIATION_7 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHTSMOKE;
                    m_WeaponSetup.offset.X = 5.0f; //rotation backup
                    m_WeaponSetup.offset.Y = 0.0f;
                    m_WeaponSetup.fShootingAngle = MathHelper.ToRadians(-155.0f);
                    m_ScoreItGives = 30;
                    m_Health = 81.0f;

                    m_fDriveSpeed *= 1.25f;
		        }
		        break;

                // This type reuses the base type's size and drive frames with a different park
                // range. The other REVERSE cases follow the same pattern.
                case ENEMYTYPE_BIG_WPN_REVERSE:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_5_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_5_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_5_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_5_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_6_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_6_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = ALPHA_FREQUENCY;
                    m_WeaponSetup.ShotType	= EnemyShotsManager.ENEMYSHOT_VARIATION_7 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHTSMOKE;
                    m_WeaponSetup.offset.X = 10.0f; //rotation backup
                    m_WeaponSetup.offset.Y = -5.0f;
                    m_WeaponSetup.fShootingAngle = MathHelper.ToRadians(-155.0f);
                    m_ScoreItGives = 30;
                    m_Health = 81.0f;

                    m_fDriveSpeed *= 1.25f;
		        }
		        break;

                case ENEMYTYPE_BLUE_SMALL:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_7_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_7_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_7_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_7_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_7_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_7_PARK_END;		

                    // Shoots every 0.5 s once ready, with recoil 0.5 and a smaller explosion of
                    // size 24.
                    m_WeaponSetup.fDamageItDoes	= 0.025f;
                    m_TimeShootFrequencyMin = 0.5f;
                    m_TimeShootFrequencyMax	= 0.5f;
                    m_WeaponSetup.offset.X		= 5;	
                    m_WeaponSetup.offset.Y		= -4;	
                    m_WeaponSetup.speed.X		= -8;
                    m_WeaponSetup.speed.Y		= -1.5f;
                    m_WeaponSetup.fShootingAngle	= MathHelper.ToRadians(-165.0f);
                    m_WeaponSetup.ShotType		= EnemyShotsManager.ENEMYSHOT_VARIATION_6 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHT;
                    m_WeaponSetup.ExplosionType = ExplosionManager.SMALLER;
                    m_WeaponSetup.fExplosionSize= 24;// spawn a smaller explosion
                    m_ScoreItGives = 35;
                    m_RecoilAmmount = 0.5f;
                    m_Health = 81.0f;

                    m_fDriveSpeed *= 1.25f;
		        }
		        break;

                case ENEMYTYPE_BLUE_SMALL_REVERSE:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_7_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_7_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_7_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_7_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_8_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_8_PARK_END;		

                    m_WeaponSetup.fDamageItDoes	= 0.025f;
                    m_TimeShootFrequencyMin = 0.5f;
                    m_TimeShootFrequencyMax	= 0.5f;
                    m_WeaponSetup.offset.X		= 5;	
                    m_WeaponSetup.offset.Y		= 1;	
                    m_WeaponSetup.speed.X		= -8;
                    m_WeaponSetup.speed.Y		= -1.8f;
                    m_WeaponSetup.ShotType		= EnemyShotsManager.ENEMYSHOT_VARIATION_6 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHT;
                    m_WeaponSetup.ExplosionType = ExplosionManager.SMALLER;
                    m_WeaponSetup.fExplosionSize= 24;// spawn a smaller explosion
                    m_ScoreItGives = 35;
                    m_RecoilAmmount = 0.5f;
                    m_Health = 81.0f;

                    m_fDriveSpeed *= 1.25f;
		        }
		        break;

                case ENEMYTYPE_DISTURB:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_9_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_9_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_9_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_9_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_9_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_9_PARK_END;		
                    m_ScoreItGives = 20;
                    m_bParkTurn = true;
                    if (m_BehaviorType == DRIVE_PARK)
                    {
                        m_bUseCircleToTurn = true;
                    }
                    m_fParkAngle = 180.0f;

                    m_fDriveSpeed *= 1.25f;
		        }
		        break;

                // The cyclops family fires a SIMPLETRAJECTORY shot every 1.5 s with a recoil of
                // 0.5. The variants differ in park frames and weapon offsets.
                case ENEMYTYPE_CYCLOPS:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_10_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_10_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_10_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_10_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_10_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_10_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_WeaponSetup.speed.X = -8.0f;
                    m_WeaponSetup.speed.Y = -1.8f;
                    m_TimeShootFrequencyMin = 1.5f;
                    m_TimeShootFrequencyMax = 1.5f;
                    m_WeaponSetup.offset.X = 0;
                    m_WeaponSetup.offset.Y = 2;
                    m_WeaponSetup.SpeedChange.X = 0.06f;
                    m_WeaponSetup.SpeedChange.Y = ALPHA_FREQUENCY;
                    m_WeaponSetup.ShotType	= EnemyShotsManager.ENEMYSHOT_VARIATION_6 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_SIMPLETRAJECTORY;  
                    m_RecoilAmmount = 0.5f;
                    m_ScoreItGives = 30;
                    m_Health = 81.0f;
                }
		        break;
    	    
                case ENEMYTYPE_CYCLOPS_REVERSE:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_10_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_10_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_10_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_10_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_11_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_11_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_WeaponSetup.speed.X = -8.0f;
                    m_WeaponSetup.speed.Y = -1.8f;
                    m_TimeShootFrequencyMin = 1.5f;
                    m_TimeShootFrequencyMax = 1.5f;
                    m_WeaponSetup.offset.X = 0;
                    m_WeaponSetup.offset.Y = -2;
                    m_WeaponSetup.SpeedChange.X = 0.06f;
                    m_WeaponSetup.SpeedChange.Y = ALPHA_FREQUENCY;
                    m_WeaponSetup.ShotType	= EnemyShotsManager.ENEMYSHOT_VARIATION_6 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_SIMPLETRAJECTORY;
                    m_RecoilAmmount = 0.5f;
                    m_ScoreItGives = 30;
                    m_Health = 81.0f;
                    m_fDriveSpeed *= 1.15f;
                }
		        break;

                case ENEMYTYPE_ONEEYE:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_10_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_10_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_10_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_10_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_12_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_12_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_WeaponSetup.speed.X = -8.0f;
                    m_WeaponSetup.speed.Y = -1.8f;
                    m_TimeShootFrequencyMin = 1.5f;
                    m_TimeShootFrequencyMax = 1.5f;
                    m_WeaponSetup.offset.X = 4;
                    m_WeaponSetup.offset.Y = 4;
                    m_WeaponSetup.SpeedChange.X = 0.06f;
                    m_WeaponSetup.SpeedChange.Y = ALPHA_FREQUENCY;
                    m_WeaponSetup.ShotType	= EnemyShotsManager.ENEMYSHOT_VARIATION_6 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_SIMPLETRAJECTORY;   
                    m_RecoilAmmount = 0.5f;
                    m_ScoreItGives = 30;
                    m_Health = 81.0f;
                    m_fDriveSpeed *= 1.15f;
                }
                break;

                // This type sets no weapon damage, so it never fires, however its park frames
                // play.
                case ENEMYTYPE_BIG_RIFLE_WALKING_BLUE_PERMANENT:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_13_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_13_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_13_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_13_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_13_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_13_PARK_END;		

                    m_ScoreItGives = 30;
                    m_Health = 98;

                    m_fDriveSpeed *= 1.25f;
                }
                break;

                case ENEMYTYPE_BLACK_LONG_CANNON:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_14_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_14_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_14_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_14_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_14_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_14_PARK_END;		

                    m_WeaponSetup.fDamageItDoes	= 0.2f;
                    m_WeaponSetup.ShotType	= EnemyShotsManager.ENEMYSHOT_VARIATION_7 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHTSMOKE;
                    m_WeaponSetup.offset.X = 10.0f;
                    m_WeaponSetup.offset.Y = 5.0f;
                    m_WeaponSetup.fShootingAngle = MathHelper.ToRadians(-155.0f);
                    m_ScoreItGives = 30;
                    m_Health = 81.0f;

                    m_fDriveSpeed *= 1.15f;
                }
                break;

                case ENEMYTYPE_BLACK_LONG_CANNON_REVERSE:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_14_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_14_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_14_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_14_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_15_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_15_PARK_END;		

                    m_WeaponSetup.fDamageItDoes	= 0.2f;
                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_WeaponSetup.ShotType	= EnemyShotsManager.ENEMYSHOT_VARIATION_7 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHTSMOKE;
                    m_WeaponSetup.offset.X = 10.0f;
                    m_WeaponSetup.offset.Y = 5.0f;
                    m_WeaponSetup.fShootingAngle = MathHelper.ToRadians(-155.0f);
                    m_ScoreItGives = 30;
                    m_Health = 81.0f;

                    m_fDriveSpeed *= 1.15f;
                }
                break;

                // Shoots every 2 s with the largest recoil in the table, 1.5, and drives at 0.9 of
                // the base speed.
                case ENEMYTYPE_BLUE_TRACKS:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_16_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_16_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_16_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_16_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_16_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_16_PARK_END;		

                    m_WeaponSetup.fDamageItDoes		= ALPHA_FREQUENCY;
                    m_TimeShootFrequencyMin = 2.0f;
                    m_TimeShootFrequencyMax	= 2.0f;
                    m_WeaponSetup.offset.X			= 5;	
                    m_WeaponSetup.offset.Y			= 0.25f;	
                    m_WeaponSetup.speed.X			= -8;
                    m_WeaponSetup.speed.Y			= 1;
                    m_WeaponSetup.ShotType			= EnemyShotsManager.ENEMYSHOT_VARIATION_6 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_STRAIGHT;
                    m_ScoreItGives = 40;
                    m_RecoilAmmount = 1.5f;
                    m_Health = 115;

                    m_fDriveSpeed *= 0.9f;
                }
                break;

                case ENEMYTYPE_THE_BIG_BOD:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_17_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_17_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_17_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_17_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_17_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_17_PARK_END;		

                    m_WeaponSetup.fDamageItDoes		= 0.2f;
                    m_WeaponSetup.speed.X			= -8.0f;
                    m_WeaponSetup.speed.Y			= -1.8f;
                    m_TimeShootFrequencyMin = 1.5f;
                    m_TimeShootFrequencyMax		= 1.5f;
                    m_WeaponSetup.offset.X			= 4.0f;
                    m_WeaponSetup.offset.Y			= 4;
                    m_WeaponSetup.SpeedChange.X		= 0.03f;
                    m_WeaponSetup.SpeedChange.Y		= 0.05f;
                    m_WeaponSetup.ShotType			= EnemyShotsManager.ENEMYSHOT_VARIATION_5 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_SIMPLETRAJECTORY;
                    m_RecoilAmmount = 0.5f;
                    m_ScoreItGives = 35;
                    m_Health = 115;
                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BLUE_BALL_THROWER:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_17_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_17_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_17_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_17_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_18_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_18_PARK_END;		

                    m_WeaponSetup.fDamageItDoes		= 0.2f;
                    m_WeaponSetup.speed.X			= -8.0f;
                    m_WeaponSetup.speed.Y			= -1.8f;
                    m_TimeShootFrequencyMin = 1.5f;
                    m_TimeShootFrequencyMax		= 1.5f;
                    m_WeaponSetup.offset.X			= 4.0f;
                    m_WeaponSetup.offset.Y			= 4;
                    m_WeaponSetup.SpeedChange.X		= 0.03f;
                    m_WeaponSetup.SpeedChange.Y		= 0.05f;
                    m_WeaponSetup.ShotType			= EnemyShotsManager.ENEMYSHOT_VARIATION_5 | (uint)ShotTypeEnum.ENEMYSHOTTYPE_SIMPLETRAJECTORY;
                    m_RecoilAmmount = 0.5f;
                    m_ScoreItGives = 35;
                    m_Health = 115;

                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BLUE_BALL_THROWER_WALKER:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_17_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_17_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_17_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_17_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_19_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_19_PARK_END;		
                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_ScoreItGives = 35;
                    m_Health = 115;
                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BLUE_BALL_THROWER_WALKER_B:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_20_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_20_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_20_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_20_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_20_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_20_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_ScoreItGives = 35;
                    m_Health = 115;

                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BLUE_BALL_THROWER_WALKER_D:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_20_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_20_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_20_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_20_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_21_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_21_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_ScoreItGives = 35;
                    m_Health = 115;

                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BLUE_BALL_THROWER_WALKER_E:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_20_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_20_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_20_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_20_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_22_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_22_PARK_END;		
                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_ScoreItGives = 35;
                    m_Health = 115;

                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_PINK_TRACKER_THROWER:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_23_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_23_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_23_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_23_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_23_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_23_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 132;
                    m_ScoreItGives = 40;
                    m_fDriveSpeed *= 0.9f;
                }
                break;

                case ENEMYTYPE_PINK_TRACKER_GRENADE_EMP:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_24_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_24_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_24_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_24_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_24_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_24_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 132;
                    m_ScoreItGives = 40;

                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.9f;
                }
                break;

                case ENEMYTYPE_TRACKER_CANNON_WITH_LONG_SHOOTER:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_25_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_25_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_25_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_25_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_25_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_25_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 132;
                    m_ScoreItGives = 35;
                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_TRACKER_LONG_NICK:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_25_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_25_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_25_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_25_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_26_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_26_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 132;
                    m_ScoreItGives = 35;
                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_TRACKER_LONG_NICK_REVERSE:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_25_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_25_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_25_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_25_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_27_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_27_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 132;
                    m_ScoreItGives = 35;
                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_ORANGE_BIG_RIL_WALKER_C:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_28_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_28_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_28_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_28_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_28_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_28_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 132;
                    m_ScoreItGives = 40;
                    m_fDriveSpeed *= 0.85f;
                }
                break;

                case ENEMYTYPE_B_CANNON:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_28_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_28_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_28_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_28_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_29_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_29_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 132;
                    m_ScoreItGives = 40;
                    m_fDriveSpeed *= 0.85f;
                }
                break;

                // ShotType is set here, but a nonzero weaponType from the spawn word still
                // replaces it after the switch.
                case ENEMYTYPE_BIG_CIRCLE_WITH_GUNS:
                {
                    m_WeaponSetup.ShotType = (uint)ShotTypeEnum.ENEMYSHOTTYPE_ROCKETVEHICLE;
                    m_PosSize.Z			= SPRITE_ENEMY_30_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_30_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_30_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_30_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_30_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_30_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = ALPHA_FREQUENCY;
                    m_WeaponSetup.ExplosionType = ExplosionManager.SMALLER;
                    m_WeaponSetup.fExplosionSize= 55;// spawn a small explosion
                    m_ScoreItGives = 50;
                    m_Health = 115;
                    m_fDriveSpeed *= 0.85f;
                }
                break;

                case ENEMYTYPE_BIG_TRACKED_TANK:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_31_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_31_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_31_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_31_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_31_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_31_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 115;
                    m_ScoreItGives = 35;
                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BIG_TRACKED_TANK_WITH_GUN:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_31_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_31_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_31_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_31_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_32_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_32_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 115;
                    m_ScoreItGives = 35;
                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BIG_WALKER_WITH_WEIRD_CANNON:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_33_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_33_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_33_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_33_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_33_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_33_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 115;
                    m_ScoreItGives = 35;
                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BIG_WALKER_WITH_WEIRD_CANNON_B:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_34_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_34_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_34_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_34_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_34_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_34_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 149;
                    m_ScoreItGives = 50;
                    m_fDriveSpeed *= 0.9f;
                }
                break;

                case ENEMYTYPE_BIG_WALKER_NI_RIFFLE:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_35_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_35_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_35_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_35_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_35_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_35_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 115;
                    m_ScoreItGives = 40;
                    m_fDriveSpeed *= 0.85f;
                }
                break;

                case ENEMYTYPE_BIG_WALKER_NI_RIFFLE_REV:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_35_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_35_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_35_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_35_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_36_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_36_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 115;
                    m_ScoreItGives = 40;
                    m_fDriveSpeed *= 0.85f;
                }
                break;

                // No damage is set, so this tank never shoots. It has 200 health and gives 75
                // points.
                case ENEMYTYPE_BIG_TANK:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_37_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_37_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_37_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_37_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_37_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_37_PARK_END;		

                    m_Health = 200.0f;
                    m_ScoreItGives = 75;

                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BIG_TANK_2:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_37_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_37_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_38_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_38_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_38_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_38_PARK_END;		

                    m_ScoreItGives = 20;
                    m_Health = 200.0f;
                    m_ScoreItGives = 75;

                    m_fDriveSpeed *= 0.95f;
                }
                break;

                case ENEMYTYPE_BIG_TANK_3:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_39_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_39_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_39_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_39_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_39_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_39_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;
                    m_Health = 200.0f;
                    m_ScoreItGives = 75;
                    m_fDriveSpeed *= 0.85f;
                }
                break;

                // Helicopters replace the speed instead of scaling it. They start tilted 20
                // degrees one way or the other by direction, a tilt that Render and the helicopter
                // behaviours rewrite.
                case ENEMYTYPE_HELICOPTER_A:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_40_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_40_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_40_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_40_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_40_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_40_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;

                    if (m_Direction == MOVE_RIGHT)
                    {
                        m_fRotation = MathHelper.ToRadians(HELICOPTER_ROTATION_FORDRIVEBEHAVIOR);
                    }
                    else if (m_Direction == MOVE_LEFT)
                    {
                        m_fRotation = MathHelper.ToRadians(20.0f);
                    }

                    m_ExplosionType = ExplosionManager.HELICOPTER_A;
                    m_fDriveSpeed = 6.0f;
                    m_Health = 64;
                    m_ScoreItGives = 75;
                }
                break;

                case ENEMYTYPE_HELICOPTER_SMALL:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_40_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_40_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_41_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_41_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_41_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_41_PARK_END;		

                    m_WeaponSetup.fDamageItDoes = 0.2f;

                    if (m_Direction == MOVE_RIGHT)
                    {
                        m_fRotation = MathHelper.ToRadians(HELICOPTER_ROTATION_FORDRIVEBEHAVIOR);
                    }
                    else if (m_Direction == MOVE_LEFT)
                    {
                        m_fRotation = MathHelper.ToRadians(20.0f);
                    }

                    m_ExplosionType = ExplosionManager.HELICOPTER_A;
                    m_fDriveSpeed = 6.0f;
                    m_Health = 64;
                    m_ScoreItGives = 75;
                }
                break;

                // The hull types set no damage and so do not shoot. They drive at 0.8 of the base
                // speed.
                case ENEMYTYPE_HULL:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_0_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_0_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_0_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_0_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_0_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_0_PARK_END;		
                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.8f;
                }
		        break;

                case ENEMYTYPE_HULL_CANNON:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_0_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_0_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_1_DRIVE_START; //all same
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_1_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_1_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_1_PARK_END;		
                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.8f;
                }
		        break;

                case ENEMYTYPE_TANK_A:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_2_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_2_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_2_DRIVE_START; //all same
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_2_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_2_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_2_PARK_END;		
                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.9f;
		        }
		        break;

                case ENEMYTYPE_TANK_A_ALT:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_2_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_2_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_2_DRIVE_START; //all same
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_2_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_3_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_3_PARK_END;		
                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.9f;
                }
                break;

                case ENEMYTYPE_TANK_A_ALT_2:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_2_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_2_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_2_DRIVE_START; //all same
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_2_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_4_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_4_PARK_END;		
                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.9f;
                }
                break;

                case ENEMYTYPE_TANK_A_BIG_CANNON:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_5_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_5_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_5_DRIVE_START; //all same
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_5_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_5_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_5_PARK_END;		
                    m_ScoreItGives = 30;
                }
		        break;

                // The missile uses one frame for every range: frame 36 of the second sheet's
                // table.
                case ENEMYTYPE_MISSILE:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_6_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_6_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_6_DRIVE_START; //all same
                    m_DriveFrameEnd		= m_DriveFrameStart;
                    m_ParkFrameStart	= m_DriveFrameStart;
                    m_ParkFrameEnd		= m_DriveFrameStart;
                    m_ScoreItGives = 50;
                    m_fDriveSpeed *= 0.75f;
		        }
		        break;

                case ENEMYTYPE_PLATFORM:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_7_WIDTH;
                    m_PosSize.W			= SPRITE_ENEMY_B_7_HEIGHT;
                    m_DriveFrameStart	= SPRITE_ENEMY_B_7_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_7_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_7_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_7_PARK_END;		

                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.9f;
                }
		        break;

                case ENEMYTYPE_PLATFORM_TURN_OVER:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_7_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_7_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_7_DRIVE_START; //all same
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_7_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_8_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_8_PARK_END;		

                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.9f;
                }
		        break;

                case ENEMYTYPE_PRACTICE_BIG_FELLA:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_9_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_9_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_9_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_9_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_9_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_9_PARK_END;		

                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.9f;
                }
		        break;

                case ENEMYTYPE_PRACTICE_BIG_FELLA_ALT:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_9_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_9_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_9_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_9_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_10_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_10_PARK_END;		

                    m_ScoreItGives = 20;
                    m_fDriveSpeed *= 0.9f;
                }
		        break;

                case ENEMYTYPE_LONG_NICK:
                {
                    m_PosSize.Z			= SPRITE_ENEMY_B_11_WIDTH; 
                    m_PosSize.W			= SPRITE_ENEMY_B_11_HEIGHT;	
                    m_DriveFrameStart	= SPRITE_ENEMY_B_11_DRIVE_START;
                    m_DriveFrameEnd		= SPRITE_ENEMY_B_11_DRIVE_END;
                    m_ParkFrameStart	= SPRITE_ENEMY_B_11_PARK_START;
                    m_ParkFrameEnd		= SPRITE_ENEMY_B_11_PARK_END;		

                    m_ScoreItGives = 30;
                    m_fDriveSpeed *= 0.9f;
                }
		        break;

            // The anti-air unit is forced into DRIVE_PARK whatever the spawn word said. It starts
            // at X = -92, which is kept because bPosInitted is cleared, and crawls at speed 1. Its
            // health of 100000 becomes 40000 on the two lowest difficulties.
            case ENEMYTYPE_ANTI_AIR:
            {
                m_Health = 100000.0f;
                m_PosSize.Z			= SPRITE_ENEMY_B_12_WIDTH; 
                m_PosSize.W			= SPRITE_ENEMY_B_12_HEIGHT;	
                m_DriveFrameStart	= SPRITE_ENEMY_B_12_DRIVE_START;
                m_DriveFrameEnd		= SPRITE_ENEMY_B_12_DRIVE_END;
                m_ParkFrameStart	= SPRITE_ENEMY_B_12_PARK_START;
                m_ParkFrameEnd		= SPRITE_ENEMY_B_12_PARK_END;		
                m_BehaviorType = DRIVE_PARK;
                m_PosSize.X = -92.0f;
                bPosInitted = false;
                m_fDriveSpeed = 1.0f;
                m_PosYNormal = 1.0f;
                m_fDecelaration = 100.0f;
                m_ScoreItGives = 50;
                m_fParkSpeed = 0.0f;
            }
            break;

            // Drawn at double scale and moving at 12.5. No damage is set, so it does not shoot.
            case ENEMYTYPE_MORTAR: 
            {
                m_PosSize.Z			= SPRITE_ENEMY_B_13_WIDTH; 
                m_PosSize.W			= SPRITE_ENEMY_B_13_HEIGHT;	
                m_DriveFrameStart	= SPRITE_ENEMY_B_13_DRIVE_START;
                m_DriveFrameEnd		= SPRITE_ENEMY_B_13_DRIVE_END;
                m_ParkFrameStart	= SPRITE_ENEMY_B_13_PARK_START;
                m_ParkFrameEnd		= SPRITE_ENEMY_B_13_PARK_END;		
                m_fScale = 2.0f;
                m_fDriveSpeed = 12.5f;
                m_ScoreItGives = 50;
            }
            break;

            // The turrets start at Y = 0. The top-edge step at the end of Setup takes that below
            // zero, and the clamp then puts it back at 0. They draw at 1.5 scale and give 100
            // points.
            case ENEMYTYPE_CANNON_TOURET:
            {
                m_PosSize.Z			= SPRITE_ENEMY_B_14_WIDTH; 
                m_PosSize.W			= SPRITE_ENEMY_B_14_HEIGHT;	
                m_PosSize.Y = 0; //on the ground
                m_DriveFrameStart	= SPRITE_ENEMY_B_14_DRIVE_START;
                m_DriveFrameEnd		= SPRITE_ENEMY_B_14_DRIVE_END;
                m_ParkFrameStart	= SPRITE_ENEMY_B_14_DRIVE_START;
                m_ParkFrameEnd		= SPRITE_ENEMY_B_14_DRIVE_END;
                m_WeaponSetup.fDamageItDoes = 0.2f;
                m_fScale = 1.5f;
                m_fDriveSpeed = 7.5f;
                m_ScoreItGives = 100;
            }
            break;

            case ENEMYTYPE_CANNON_TOURET_REV:
            {
                m_PosSize.Z			= SPRITE_ENEMY_B_15_WIDTH; 
                m_PosSize.W			= SPRITE_ENEMY_B_15_HEIGHT;	
                m_PosSize.Y = 0; //on the ground
                m_DriveFrameStart	= SPRITE_ENEMY_B_15_DRIVE_START;
                m_DriveFrameEnd		= SPRITE_ENEMY_B_15_DRIVE_END;
                m_ParkFrameStart	= SPRITE_ENEMY_B_15_DRIVE_START;
                m_ParkFrameEnd		= SPRITE_ENEMY_B_15_DRIVE_END;
                m_WeaponSetup.fDamageItDoes = 0.2f;
                m_fScale = 1.5f;
                m_fDriveSpeed = 7.5f;
                m_ScoreItGives = 100;
            }

            break;

            // The barrier picks one of 8 frames at random and uses it for every range. It does not
            // move and sits past the right edge by m_ParkXCoord. After the top-edge step, its
            // bottom edge lies 10 pixels below the robot's bottom edge.
            case ENEMYTYPE_BARRIER:
            {
                m_PosSize.Z			= SPRITE_ENEMY_BARRIER_WIDTH; 
                m_PosSize.W			= SPRITE_ENEMY_BARRIER_HEIGHT;	
                m_DriveFrameStart	= (uint)(SPRITE_ENEMY_BARRIER_DRIVE_START + m_Game.RandomNumber(SPRITE_ENEMY_BARRIER_NUMFRAMES));
                m_DriveFrameEnd		= m_DriveFrameStart;
                m_ParkFrameStart	= m_DriveFrameStart;
                m_ParkFrameEnd		= m_DriveFrameStart;

                m_fDriveSpeed = 0;
                m_PosSize.X = m_Game.m_GameStats.SCREEN_WIDTH + m_ParkXCoord;
                m_fScale = 2.25f;
                m_PosSize.Y = m_Game.m_Robot.m_PosSize.Y + m_Game.m_Robot.m_PosSize.W + 10;
                bPosInitted = false;

                m_ScoreItGives = 10;
                m_Game.m_EnemyManager.m_NumEnemiesEncountered--;
                //avoid scale problems
                m_PosYNormal = 1.0f;
            }
            break;

            // The three drones differ only in frames, speed (1, 2 or 3) and bob height (5, 3 or
            // 7).
            case ENEMYTYPE_DRONE_BLUE_DUDE:
            {
                m_PosSize.Z			= SPRITE_DRONE1_WIDTH;
                m_PosSize.W			= SPRITE_DRONE1_HEIGHT;
                m_DriveFrameStart	= SPRITE_DRONE1_DRIVE_START;
                m_DriveFrameEnd		= SPRITE_DRONE1_DRIVE_END;
                m_ParkFrameStart	= m_DriveFrameStart;
                m_ParkFrameEnd		= m_DriveFrameEnd;

                m_fDriveSpeed = 1.0f;
                m_PosSize.X = m_Game.m_GameStats.SCREEN_WIDTH + m_ParkXCoord;

                m_fMaxYOffset = 5.0f;
                m_ExplosionType = ExplosionManager.HELICOPTER_A;

                m_ScoreItGives = 30;
            }
            break;

            case ENEMYTYPE_DRONE_SPIN_DUDE:
            {
                m_PosSize.Z			= SPRITE_DRONE2_WIDTH;
                m_PosSize.W			= SPRITE_DRONE2_HEIGHT;
                m_DriveFrameStart	= SPRITE_DRONE2_DRIVE_START;
                m_DriveFrameEnd		= SPRITE_DRONE2_DRIVE_END;
                m_ParkFrameStart	= m_DriveFrameStart;
                m_ParkFrameEnd		= m_DriveFrameEnd;

                m_fDriveSpeed = 2.0f;
                m_PosSize.X = m_Game.m_GameStats.SCREEN_WIDTH + m_ParkXCoord;

                m_fMaxYOffset = 3.0f;
                m_ExplosionType = ExplosionManager.HELICOPTER_A;
            
                m_ScoreItGives = 30;
            }
            break;

            case ENEMYTYPE_DRONE_RED_DUDE:
            {
                m_PosSize.Z			= SPRITE_DRONE3_WIDTH;
                m_PosSize.W			= SPRITE_DRONE3_HEIGHT; 
                m_DriveFrameStart	= SPRITE_DRONE3_DRIVE_START;
                m_DriveFrameEnd		= SPRITE_DRONE3_DRIVE_END;
                m_ParkFrameStart	= m_DriveFrameStart;
                m_ParkFrameEnd		= m_DriveFrameEnd;

                m_fDriveSpeed = 3.0f;
                m_PosSize.X = m_Game.m_GameStats.SCREEN_WIDTH + m_ParkXCoord;

                m_fMaxYOffset = 7.0f;
                m_ExplosionType = ExplosionManager.HELICOPTER_A;
            
                m_ScoreItGives = 30;
            }
            break;

            // Type 80 has no named constant. It is a stationary blocker: its colliding bits are
            // forced to DAMAGEROBOT_FLAG, which makes Update push the robot back. It shows frame
            // 32 of the second sheet's table for every range, which falls inside the B_5 park
            // frames 30 to 35, and its bottom edge lines up with the robot's bottom edge.
            case 80:
            {
                m_Colliding = SpriteManager.DAMAGEROBOT_FLAG;
                m_PosSize.Z			= SPRITE_ENEMY_B_5_WIDTH;
                m_PosSize.W			= SPRITE_ENEMY_B_5_HEIGHT;
                m_DriveFrameStart	= 32;
                m_DriveFrameEnd		= m_DriveFrameStart;
                m_ParkFrameStart	= m_DriveFrameStart;
                m_ParkFrameEnd		= m_DriveFrameStart;
                m_fDriveSpeed = 0.0f;
                m_PosSize.X = m_Game.m_GameStats.SCREEN_WIDTH + m_ParkXCoord;
                m_PosSize.Y = m_Game.m_Robot.m_PosSize.Y + m_Game.m_Robot.m_PosSize.W;
                bPosInitted = false;
                m_ScoreItGives = 20;

                m_fScale = 2.0f;

                m_PosYNormal = 1.0f;
            }
            break;
            }

	        // Difficulties 0 and 1 both cut health to 40%. Damage is cut to 40% on difficulty 0
	        // and to 70% on difficulty 1. Example: 81 health becomes 32.4. Any other difficulty
	        // value leaves both unchanged.
	        if (m_Game.m_GameStats.m_Difficulty == 0)
	        {
		        m_Health *= 0.4f;
		        m_WeaponSetup.fDamageItDoes *= 0.4f;
	        }
	        else if (m_Game.m_GameStats.m_Difficulty == 1)
	        {
		        m_Health *= 0.4f;
		        m_WeaponSetup.fDamageItDoes *= 0.7f;
	        }

            // Nothing in Setup sets this flag, so the target range always ends up equal to the
            // drive range.
            if (!bDriveTargetFrameInited)
            {
                m_DriveTargetFrameStart = m_DriveFrameStart;
                m_DriveTargetFrameEnd   = m_DriveFrameEnd;
            }

            // Every unit starts on the first frame of its target range, which here equals the
            // drive start.
            m_CurrentFrame = m_DriveTargetFrameStart;

            // Texture is chosen by type. Types 76 to 79 (the barrier and the drones) use the
            // walker texture, other types from 60 up use the effects texture, and both groups use
            // the TankB table. Everything below 60 uses the first enemy texture with the TankA
            // table. Type 80 falls into the effects group.
            if ((m_EnemyType >= ENEMYTYPE_BARRIER) &&
                 (m_EnemyType <= ENEMYTYPE_DRONE_RED_DUDE) )
            {
                //third sheet
                m_MainSrcRects = m_Game.m_SpriteManager.m_TankBSrcRects;
                m_Texture = m_Game.m_TextureWalker;
            }
	        else if (m_EnemyType >= ENEMYTYPE_2NDSHEET)
	        {
                m_MainSrcRects = m_Game.m_SpriteManager.m_TankBSrcRects;
		        m_Texture = m_Game.m_TextureEffects;
	        }
	        else
	        {
                m_MainSrcRects = m_Game.m_SpriteManager.m_TankASrcRects;

                //first sheet
                m_Texture = m_Game.m_TextureEnemies1;
	        }

	        //Can Change their weapons
	        if(weaponType > 0)
	        {
		        // Only the masked shot type comes from weaponType. Damage, speed and offsets stay
		        // those of the enemy type.
		        m_WeaponSetup.ShotType		= weaponType & WeaponSetup.SHOTTYPE_MASK;
	        }

	        //set the max speed once, since i scale it
	        m_fParkSpeed = m_fDriveSpeed;

            //put into position
            if (bPosInitted)
            {
                // MOVE_RIGHT units start half a scaled width past the right edge, and MOVE_LEFT
                // units start one full scaled width left of zero, so both begin just out of view.
                m_PosSize.X = (m_Direction == MOVE_RIGHT) ?
                                (m_Game.m_GameStats.SCREEN_WIDTH + m_PosSize.Z * m_fScale * 0.5f) : (-m_PosSize.Z * m_fScale);
            }

            //treat the Y as the bottom with a typcial plane
            m_PosSize.Y -= m_PosSize.W * m_fScale;
            // From here on, m_PosSize.Y is the top edge. A unit whose top would sit above the
            // screen is pinned at 0, which moves its bottom edge down.
            if (m_PosSize.Y < 0)
            {
                m_PosSize.Y = 0;
            }

	        //all start the maxishoot frequency, Time is less than it now
            m_ShootFrequency = m_TimeShootFrequencyMax;
        }

        /// <summary>
        /// Derives perspective from the unit's height above the bottom of the screen. That height
        /// is clamped between the unit's robot-scaled height and that height plus the visual floor
        /// height, then divided by the upper bound. Scale is 1 minus 0.3 of the result, times the
        /// robot scale, so higher units draw smaller. m_PosYNormal is then remapped to lie between
        /// 0.5 and 1, which slows higher units. Example: screen 480, Y 400, floor 100, scaled
        /// height 50 gives 80 / 150 = 0.533, a scale of 0.84 of the robot's, and a speed factor of
        /// 0.733.
        /// </summary>
        public void CalcAndSetScaling()
        {
            float fFloorHeight = m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT; 
            float fHeightOfEnemy = m_PosSize.W * m_Game.m_Robot.m_fScale;

            //height (pos.y since pos.y is the bottom of the object)
            m_PosYNormal = MathHelper.Clamp((m_Game.m_GameStats.SCREEN_HEIGHT - m_PosSize.Y), fHeightOfEnemy, fFloorHeight + fHeightOfEnemy);
            m_PosYNormal /= (fFloorHeight + fHeightOfEnemy);

            m_fScale = (1.0f - m_PosYNormal*0.3f) * m_Game.m_Robot.m_fScale;

            //i wish there was a cleaner curve to compensate for our scaling curve for park frames
            m_PosYNormal = ((1.0f-m_PosYNormal) * 0.5f) + 0.5f;
        }

        /// <summary>
        /// HandleHealth sets ENEMY_STATE_DIE and starts a fade-out. A callback with message 16, the
        /// same value as ENEMY_STATE_DIE, moves the unit on to DEAD; other messages are ignored.
        /// </summary>
        public override void AlphaFadedCallBack(int msg)
        {
            if (msg == 16)
            {
                m_State = ENEMY_STATE_DEAD;
            }
        }

        /// <summary>
        /// Returns true only on the call that kills the unit. That call starts the fade-out, sets
        /// DIE, spawns explosions, adds score, shows the score popup, drops any power-up and counts
        /// toward the multi-kill tally. Later calls see DIE and do nothing, even if health keeps
        /// dropping.
        /// </summary>
        public bool HandleHealth()
        {
            bool bItDied = false;

            // The state check makes the death effects, score and drop happen only once, even if
            // more hits land while the unit fades out. A turning unit can die too.
            if ( (m_State < ENEMY_STATE_DIE || m_State == ENEMY_STATE_TURN) && (m_Health <= 0) )
            {
                bItDied = true;
                m_AlphaState = GameEntity.ALPHA_STATE_FADE_OUT;
                m_State = ENEMY_STATE_DIE;
                // EnemySize is a copy with scaled width and height, so the adjustments below never
                // touch m_PosSize.
                Vector4 EnemySize = m_PosSize;
                EnemySize.Z *= m_fScale;
                EnemySize.W *= m_fScale;
                
                if ( (m_EnemyType == ENEMYTYPE_HELICOPTER_A) ||
                     (m_EnemyType == ENEMYTYPE_HELICOPTER_SMALL) )
                {
                    // Helicopter explosions are squares 1.5 times the scaled height, moved 15
                    // scaled pixels down. Two explosions are started: the stored type and the one
                    // after it.
                    EnemySize.W *= 1.5f;
                    EnemySize.Z = EnemySize.W;
                    EnemySize.Y += 15*m_fScale;

                    m_Game.m_ExplosionManager.ActivateExplosion(EnemySize, (ushort)(m_ExplosionType + 1), false);
                    m_Game.m_ExplosionManager.ActivateExplosion(EnemySize, m_ExplosionType);
                }
                else
                {
                    // Other units get one square explosion 1.5 times the scaled height. It is
                    // shifted left and up by half its side so that its centre sits on the unit's X
                    // and stored top edge; with a scaled height of 50 it is 75 by 75. The
                    // animation is 0 or 1 at random.
                    Vector4 BigExplodeSize = EnemySize;
                    BigExplodeSize.W *= 1.5f;
                    BigExplodeSize.Z = BigExplodeSize.W;
                    BigExplodeSize.X -= BigExplodeSize.Z * 0.5f;
                    BigExplodeSize.Y -= BigExplodeSize.W * 0.5f;

                    int nAniChoice = (m_Game.RandomNumber(2) == 0) ? 0 : 1;

                    m_Game.m_ExplosionManager.ActivateExplosion(BigExplodeSize, (ushort)nAniChoice);
                }

                m_Game.m_GameStats.AddScore((int)m_ScoreItGives);

                // For non-helicopter units, both the score popup and the power-up appear half a
                // scaled height above the unit's top edge. A helicopter's popup uses the enlarged,
                // lowered explosion box instead.
                EnemySize.X = m_PosSize.X;
                EnemySize.Y -= EnemySize.W * 0.5f; //just to adjust it like the other stuff is adjusted

                m_Game.m_HudManager.ActivateEnemyScoreDisplay(
                    new Vector2(EnemySize.X, EnemySize.Y), 
                    (int)m_ScoreItGives);

                if (m_sPowerUp >= 0)
                {
                    Vector2 Pos = new Vector2(m_PosSize.X, m_PosSize.Y);
                    Pos.Y -= (m_PosSize.W * 0.5f * m_fScale);
                    m_Game.m_PowerUpManager.SpawnPowerup((ushort)m_sPowerUp, Pos);
                }

                m_Game.m_GameStats.m_MultiKillTempCount += 1;
            }

            return bItDied;
        }
        #region Class Constants
        //enemy opcodes
        public const int ENEMY_STATE_DRIVEIN    = 1;
        public const int ENEMY_STATE_PARK       = 2;
        public const int ENEMY_STATE_SHOOT      = 4;
        public const int ENEMY_STATE_CONTINUE   = 8;
        /// <summary>
        /// States are single bits, but the code tests them in different ways. DRIVEIN and PARK are
        /// masked, TURN is compared exactly, and HandleHealth treats any value below DIE, or
        /// exactly TURN, as still alive.
        /// </summary>
        public const int ENEMY_STATE_DIE        = 16;
        public const int ENEMY_STATE_DEAD       = 32;
        public const int ENEMY_STATE_TURN       = 64;
        public const int ENEMY_STATE_DRIVERIGHT = 128; //actually unused

        public const float FIRE_FREQUENCY_TYPE_A_MIN = 2.0f;/* seconds */
        public const float FIRE_FREQUENCY_TYPE_A_MAX = 5.0f;/* seconds */

        public const float FIRE_FREQUENCY_TYPE_B_MIN = 2.0f;/* seconds */
        public const float FIRE_FREQUENCY_TYPE_B_MAX = 5.0f;/* seconds */

        //score it gives up
        const int TANK_A_SCOREITGIVES = 50;
        const int TANK_B_SCOREITGIVES = 80;

        const float TANK_A_HEALTH_MAX = 200;
        const float TANK_A_HEALTH_MIN = 30;

        const float TANK_B_HEALTH_MAX = 100;
        const float TANK_B_HEALTH_MIN = 30;

        const float MAX_SPEED = 100.0f; //just to be safe

        //sprite frame info
        public const int SPRITE_ENEMY_0_NUMFRAMES  = 10;
        /// <summary>
        /// Sprite sizes are unscaled pixels and become m_PosSize.Z and W. The DRIVE and PARK values
        /// are indexes into the TankA or TankB rectangle table, inclusive at both ends.
        /// </summary>
        public const int SPRITE_ENEMY_0_WIDTH      = 72; 
        public const int SPRITE_ENEMY_0_HEIGHT     = 56;
        public const int SPRITE_ENEMY_0_DRIVE_START = 0;
        public const int SPRITE_ENEMY_0_DRIVE_END   = 0;
        public const int SPRITE_ENEMY_0_PARK_START = 1;
        public const int SPRITE_ENEMY_0_PARK_END   = 4;

        public const int SPRITE_ENEMY_1_NUMFRAMES   = 1;
        public const int SPRITE_ENEMY_1_X           = 720;
        public const int SPRITE_ENEMY_1_Y           = 0;
        public const int SPRITE_ENEMY_1_WIDTH       = 72; 
        public const int SPRITE_ENEMY_1_HEIGHT      = 42; 
        public const int SPRITE_ENEMY_1_DRIVE_START = 10;
        public const int SPRITE_ENEMY_1_DRIVE_END   = 10;

        public const int SPRITE_ENEMY_2_NUMFRAMES   = 1;
        public const int SPRITE_ENEMY_2_X           = 792;
        public const int SPRITE_ENEMY_2_Y           = 0;
        public const int SPRITE_ENEMY_2_WIDTH       = 72; 
        public const int SPRITE_ENEMY_2_HEIGHT      = 42;  
        public const int SPRITE_ENEMY_2_DRIVE_START = 11;
        public const int SPRITE_ENEMY_2_DRIVE_END   = 11;
        
        public const int SPRITE_ENEMY_3_NUMFRAMES   = 1;
        public const int SPRITE_ENEMY_3_X           = 864;
        public const int SPRITE_ENEMY_3_Y           = 0;
        public const int SPRITE_ENEMY_3_WIDTH       = 72; 
        public const int SPRITE_ENEMY_3_HEIGHT      = 32;  
        public const int SPRITE_ENEMY_3_DRIVE_START = 12;
        public const int SPRITE_ENEMY_3_DRIVE_END   = 12;

        public const int SPRITE_ENEMY_4_NUMFRAMES = 1;
        public const int SPRITE_ENEMY_4_X = 938;
        public const int SPRITE_ENEMY_4_Y = 0;
        public const int SPRITE_ENEMY_4_WIDTH = 68;
        public const int SPRITE_ENEMY_4_HEIGHT = 44;
        public const int SPRITE_ENEMY_4_DRIVE_START = 13;
        public const int SPRITE_ENEMY_4_DRIVE_END = 13;

        public const int SPRITE_ENEMY_5_NUMFRAMES = 10;
        public const int SPRITE_ENEMY_5_Y = 56;
        public const int SPRITE_ENEMY_5_WIDTH = 68;
        public const int SPRITE_ENEMY_5_HEIGHT = 52;
        public const int SPRITE_ENEMY_5_DRIVE_START = 14;
        /// <summary>
        /// Type 5 drives on frames 14 to 15 and parks on 16 to 19. Type 6's park range follows at
        /// 20 to 23.
        /// </summary>
        public const int SPRITE_ENEMY_5_DRIVE_END = 14+1;
        public const int SPRITE_ENEMY_5_PARK_START = 14+2;
        public const int SPRITE_ENEMY_5_PARK_END = 14+2+3;

        public const int SPRITE_ENEMY_6_PARK_START = 14+2+4;
        public const int SPRITE_ENEMY_6_PARK_END = SPRITE_ENEMY_6_PARK_START + 3;

        public const int SPRITE_ENEMY_7_NUMFRAMES = 10;
        public const int SPRITE_ENEMY_7_X = 680;
        public const int SPRITE_ENEMY_7_Y = 58;
        public const int SPRITE_ENEMY_7_WIDTH = 68;
        public const int SPRITE_ENEMY_7_HEIGHT = 48;
        public const int SPRITE_ENEMY_7_DRIVE_START = 24;
        public const int SPRITE_ENEMY_7_DRIVE_END = 25;
        public const int SPRITE_ENEMY_7_PARK_START = 26;
        public const int SPRITE_ENEMY_7_PARK_END = 26 + 3;

        public const int SPRITE_ENEMY_8_PARK_START = 26 + 4;
        public const int SPRITE_ENEMY_8_PARK_END = 26 + 4 + 2;

        public const int SPRITE_ENEMY_9_NUMFRAMES = 10;
        public const int SPRITE_ENEMY_9_X = 272;
        public const int SPRITE_ENEMY_9_Y = SPRITE_ENEMY_9_HEIGHT*2+13;
        public const int SPRITE_ENEMY_9_WIDTH = 68;
        public const int SPRITE_ENEMY_9_HEIGHT = 48;
        public const int SPRITE_ENEMY_9_DRIVE_START = 33;
        public const int SPRITE_ENEMY_9_DRIVE_END = 34;
        public const int SPRITE_ENEMY_9_PARK_START = 35;
        public const int SPRITE_ENEMY_9_PARK_END = 35 + 7;

        public const int SPRITE_ENEMY_10_NUMFRAMES = 13;
        public const int SPRITE_ENEMY_10_X = 0;
        public const int SPRITE_ENEMY_10_Y = 162;
        public const int SPRITE_ENEMY_10_WIDTH = 77;
        public const int SPRITE_ENEMY_10_HEIGHT = 55;
        public const int SPRITE_ENEMY_10_DRIVE_START = 43;
        public const int SPRITE_ENEMY_10_DRIVE_END = 43 + 1;
        public const int SPRITE_ENEMY_10_PARK_START = 43 + 2;
        public const int SPRITE_ENEMY_10_PARK_END = 43 + 2 + 3;

        public const int SPRITE_ENEMY_11_PARK_START = 43 + 6;
        public const int SPRITE_ENEMY_11_PARK_END = SPRITE_ENEMY_11_PARK_START + 6;

        public const int SPRITE_ENEMY_12_Y = 221;
        public const int SPRITE_ENEMY_12_PARK_START = 56;
        public const int SPRITE_ENEMY_12_PARK_END = SPRITE_ENEMY_12_PARK_START + 2;

        public const int SPRITE_ENEMY_13_NUMFRAMES = 10;
        public const int SPRITE_ENEMY_13_X = 227;
        public const int SPRITE_ENEMY_13_Y = 217;
        public const int SPRITE_ENEMY_13_WIDTH = 77;
        public const int SPRITE_ENEMY_13_HEIGHT = 59;
        public const int SPRITE_ENEMY_13_DRIVE_START = 59;
        public const int SPRITE_ENEMY_13_DRIVE_END = SPRITE_ENEMY_13_DRIVE_START + 1;
        public const int SPRITE_ENEMY_13_PARK_START = SPRITE_ENEMY_13_DRIVE_END + 1;
        public const int SPRITE_ENEMY_13_PARK_END = SPRITE_ENEMY_13_PARK_START + 7;

        public const int SPRITE_ENEMY_14_NUMFRAMES = 10;
        public const int SPRITE_ENEMY_14_X = 0;
        public const int SPRITE_ENEMY_14_Y = 275;
        public const int SPRITE_ENEMY_14_WIDTH = 77;
        public const int SPRITE_ENEMY_14_HEIGHT = 54;
        /// <summary>
        /// From here on, each range starts one past the previous one. Inserting or removing a frame
        /// therefore shifts every later index, including the propeller frame. Type 13 covers frames
        /// 59 to 68 and type 14 starts at 69.
        /// </summary>
        public const int SPRITE_ENEMY_14_DRIVE_START = SPRITE_ENEMY_13_PARK_END + 1;
        public const int SPRITE_ENEMY_14_DRIVE_END = SPRITE_ENEMY_14_DRIVE_START + 2;
        public const int SPRITE_ENEMY_14_PARK_START = SPRITE_ENEMY_14_DRIVE_END + 1;
        public const int SPRITE_ENEMY_14_PARK_END = SPRITE_ENEMY_14_PARK_START + 1;


        public const int SPRITE_ENEMY_15_PARK_START = SPRITE_ENEMY_14_PARK_END + 1;
        public const int SPRITE_ENEMY_15_PARK_END = SPRITE_ENEMY_15_PARK_START + 4;

        public const int SPRITE_ENEMY_16_NUMFRAMES = 8;
        public const int SPRITE_ENEMY_16_X = 768;
        public const int SPRITE_ENEMY_16_Y = 275;
        public const int SPRITE_ENEMY_16_Y2 = 330;
        public const int SPRITE_ENEMY_16_WIDTH = 77;
        public const int SPRITE_ENEMY_16_HEIGHT = 49;
        public const int SPRITE_ENEMY_16_DRIVE_START = SPRITE_ENEMY_15_PARK_END + 1;
        public const int SPRITE_ENEMY_16_DRIVE_END = SPRITE_ENEMY_16_DRIVE_START;
        public const int SPRITE_ENEMY_16_PARK_START = SPRITE_ENEMY_16_DRIVE_END + 1;
        public const int SPRITE_ENEMY_16_PARK_END = SPRITE_ENEMY_16_PARK_START + 6;

        public const int SPRITE_ENEMY_17_X = 388;
        public const int SPRITE_ENEMY_17_Y = SPRITE_ENEMY_16_Y2;
        public const int SPRITE_ENEMY_17_Y2 = 392;
        public const int SPRITE_ENEMY_17_WIDTH = 90;
        public const int SPRITE_ENEMY_17_HEIGHT = 62;
        public const int SPRITE_ENEMY_17_DRIVE_START = SPRITE_ENEMY_16_PARK_END + 1;
        public const int SPRITE_ENEMY_17_DRIVE_END = SPRITE_ENEMY_17_DRIVE_START;
        public const int SPRITE_ENEMY_17_PARK_START = SPRITE_ENEMY_17_DRIVE_END + 1;
        public const int SPRITE_ENEMY_17_PARK_END = SPRITE_ENEMY_17_PARK_START + 2;

        public const int SPRITE_ENEMY_18_PARK_START = SPRITE_ENEMY_17_PARK_END + 1;
        public const int SPRITE_ENEMY_18_PARK_END = SPRITE_ENEMY_18_PARK_START + 5;

        public const int SPRITE_ENEMY_19_PARK_START = SPRITE_ENEMY_18_PARK_END + 1;
        public const int SPRITE_ENEMY_19_PARK_END = SPRITE_ENEMY_19_PARK_START + 3;

        public const int SPRITE_ENEMY_20_X = 630;
        public const int SPRITE_ENEMY_20_Y = 392;
        public const int SPRITE_ENEMY_20_Y2 = 454;
        public const int SPRITE_ENEMY_20_Y3 = 511;
        public const int SPRITE_ENEMY_20_WIDTH = 86;
        public const int SPRITE_ENEMY_20_HEIGHT = 57;
        public const int SPRITE_ENEMY_20_DRIVE_START = SPRITE_ENEMY_19_PARK_END + 1;
        public const int SPRITE_ENEMY_20_DRIVE_END = SPRITE_ENEMY_20_DRIVE_START;
        public const int SPRITE_ENEMY_20_PARK_START = SPRITE_ENEMY_20_DRIVE_END + 1;
        public const int SPRITE_ENEMY_20_PARK_END = SPRITE_ENEMY_20_PARK_START + 2;

        public const int SPRITE_ENEMY_21_PARK_START = SPRITE_ENEMY_20_PARK_END + 1;
        public const int SPRITE_ENEMY_21_PARK_END = SPRITE_ENEMY_21_PARK_START + 6;

        public const int SPRITE_ENEMY_22_PARK_START = SPRITE_ENEMY_21_PARK_END + 1;
        public const int SPRITE_ENEMY_22_PARK_END = SPRITE_ENEMY_22_PARK_START + 6;

        public const int SPRITE_ENEMY_23_X = 260;
        public const int SPRITE_ENEMY_23_Y = 511; 
        public const int SPRITE_ENEMY_23_WIDTH = 86;
        public const int SPRITE_ENEMY_23_HEIGHT = 47; 
        public const int SPRITE_ENEMY_23_DRIVE_START = SPRITE_ENEMY_22_PARK_END + 1;
        public const int SPRITE_ENEMY_23_DRIVE_END = SPRITE_ENEMY_23_DRIVE_START;
        public const int SPRITE_ENEMY_23_PARK_START = SPRITE_ENEMY_23_DRIVE_START;
        public const int SPRITE_ENEMY_23_PARK_END = SPRITE_ENEMY_23_DRIVE_START;

        public const int SPRITE_ENEMY_24_X = 347;
        public const int SPRITE_ENEMY_24_Y = SPRITE_ENEMY_23_Y;
        public const int SPRITE_ENEMY_24_WIDTH = 90;
        public const int SPRITE_ENEMY_24_HEIGHT = 52;
        public const int SPRITE_ENEMY_24_DRIVE_START = SPRITE_ENEMY_23_PARK_START + 1;
        public const int SPRITE_ENEMY_24_DRIVE_END = SPRITE_ENEMY_24_DRIVE_START;
        public const int SPRITE_ENEMY_24_PARK_START = SPRITE_ENEMY_24_DRIVE_START + 1;
        public const int SPRITE_ENEMY_24_PARK_END = SPRITE_ENEMY_24_PARK_START + 2;


        public const int SPRITE_ENEMY_25_X = 707;
        public const int SPRITE_ENEMY_25_Y = SPRITE_ENEMY_23_Y;
        public const int SPRITE_ENEMY_25_Y2 = SPRITE_ENEMY_25_Y + SPRITE_ENEMY_23_HEIGHT + 10;
        public const int SPRITE_ENEMY_25_WIDTH = 116;
        public const int SPRITE_ENEMY_25_HEIGHT = 54;
        public const int SPRITE_ENEMY_25_DRIVE_START = SPRITE_ENEMY_24_PARK_END + 1;
        public const int SPRITE_ENEMY_25_DRIVE_END = SPRITE_ENEMY_25_DRIVE_START;
        public const int SPRITE_ENEMY_25_PARK_START = SPRITE_ENEMY_25_DRIVE_START + 1;
        public const int SPRITE_ENEMY_25_PARK_END = SPRITE_ENEMY_25_PARK_START + 3;


        public const int SPRITE_ENEMY_26_PARK_START = SPRITE_ENEMY_25_PARK_END + 1;
        public const int SPRITE_ENEMY_26_PARK_END = SPRITE_ENEMY_26_PARK_START + 2;

        public const int SPRITE_ENEMY_27_PARK_START = SPRITE_ENEMY_26_PARK_END + 1;
        public const int SPRITE_ENEMY_27_PARK_END = SPRITE_ENEMY_27_PARK_START + 2;

        public const int SPRITE_ENEMY_28_X = 118;
        public const int SPRITE_ENEMY_28_Y = 624;
        public const int SPRITE_ENEMY_28_Y2 = 695;
        public const int SPRITE_ENEMY_28_WIDTH = 90;
        public const int SPRITE_ENEMY_28_HEIGHT = 73; 
        public const int SPRITE_ENEMY_28_DRIVE_START = SPRITE_ENEMY_27_PARK_END + 1;
        public const int SPRITE_ENEMY_28_DRIVE_END =  SPRITE_ENEMY_28_DRIVE_START;
        public const int SPRITE_ENEMY_28_PARK_START = SPRITE_ENEMY_28_DRIVE_START + 1;
        public const int SPRITE_ENEMY_28_PARK_END = SPRITE_ENEMY_28_PARK_START + 5;

        public const int SPRITE_ENEMY_29_PARK_START = SPRITE_ENEMY_28_PARK_END + 1;
        public const int SPRITE_ENEMY_29_PARK_END = SPRITE_ENEMY_29_PARK_START + 6;

        public const int SPRITE_ENEMY_30_X = 360;
        public const int SPRITE_ENEMY_30_Y = 697; 
        public const int SPRITE_ENEMY_30_WIDTH = 90;
        public const int SPRITE_ENEMY_30_HEIGHT = 67;
        public const int SPRITE_ENEMY_30_DRIVE_START = SPRITE_ENEMY_29_PARK_END + 1;
        public const int SPRITE_ENEMY_30_DRIVE_END = SPRITE_ENEMY_30_DRIVE_START;
        public const int SPRITE_ENEMY_30_PARK_START = SPRITE_ENEMY_30_DRIVE_START + 1;
        public const int SPRITE_ENEMY_30_PARK_END = SPRITE_ENEMY_30_PARK_START + 6;

        public const int SPRITE_ENEMY_31_X = 90;
        public const int SPRITE_ENEMY_31_Y = 766;
        public const int SPRITE_ENEMY_31_Y2 = SPRITE_ENEMY_31_Y + SPRITE_ENEMY_31_HEIGHT + 11;
        public const int SPRITE_ENEMY_31_WIDTH = 90;
        public const int SPRITE_ENEMY_31_HEIGHT = 60;
        public const int SPRITE_ENEMY_31_DRIVE_START = SPRITE_ENEMY_30_PARK_END + 1;
        public const int SPRITE_ENEMY_31_DRIVE_END = SPRITE_ENEMY_31_DRIVE_START + 1;
        public const int SPRITE_ENEMY_31_PARK_START = SPRITE_ENEMY_31_DRIVE_END + 1;
        public const int SPRITE_ENEMY_31_PARK_END = SPRITE_ENEMY_31_PARK_START + 5;

        public const int SPRITE_ENEMY_32_PARK_START = SPRITE_ENEMY_31_PARK_END + 1;
        public const int SPRITE_ENEMY_32_PARK_END = SPRITE_ENEMY_32_PARK_START + 3;

        public const int SPRITE_ENEMY_33_X = 180;
        public const int SPRITE_ENEMY_33_Y = 830;
        public const int SPRITE_ENEMY_33_WIDTH = 90;
        public const int SPRITE_ENEMY_33_HEIGHT = 56;
        public const int SPRITE_ENEMY_33_DRIVE_START = SPRITE_ENEMY_32_PARK_END + 1;
        public const int SPRITE_ENEMY_33_DRIVE_END = SPRITE_ENEMY_33_DRIVE_START + 2;
        public const int SPRITE_ENEMY_33_PARK_START = SPRITE_ENEMY_33_DRIVE_END + 1;
        public const int SPRITE_ENEMY_33_PARK_END = SPRITE_ENEMY_33_PARK_START + 3;
        
        public const int SPRITE_ENEMY_34_X = 810;
        public const int SPRITE_ENEMY_34_Y = SPRITE_ENEMY_33_Y;
        public const int SPRITE_ENEMY_34_Y2 = SPRITE_ENEMY_34_Y + SPRITE_ENEMY_33_HEIGHT + 15;
        public const int SPRITE_ENEMY_34_WIDTH = 81;
        public const int SPRITE_ENEMY_34_HEIGHT = 64;
        public const int SPRITE_ENEMY_34_DRIVE_START = SPRITE_ENEMY_33_PARK_END + 1;
        public const int SPRITE_ENEMY_34_DRIVE_END = SPRITE_ENEMY_34_DRIVE_START;
        public const int SPRITE_ENEMY_34_PARK_START = SPRITE_ENEMY_34_DRIVE_START + 1;
        public const int SPRITE_ENEMY_34_PARK_END = SPRITE_ENEMY_34_PARK_START + 3;

        public const int SPRITE_ENEMY_35_X = 247;
        public const int SPRITE_ENEMY_35_Y = 895;
        public const int SPRITE_ENEMY_35_Y2 = SPRITE_ENEMY_35_Y + SPRITE_ENEMY_35_HEIGHT + 23;
        public const int SPRITE_ENEMY_35_WIDTH = 103;
        public const int SPRITE_ENEMY_35_HEIGHT = 48; 
        public const int SPRITE_ENEMY_35_DRIVE_START = SPRITE_ENEMY_34_PARK_END + 1;
        public const int SPRITE_ENEMY_35_DRIVE_END = SPRITE_ENEMY_35_DRIVE_START;
        public const int SPRITE_ENEMY_35_PARK_START = SPRITE_ENEMY_35_DRIVE_START + 1;
        public const int SPRITE_ENEMY_35_PARK_END = SPRITE_ENEMY_35_PARK_START + 2;

        public const int SPRITE_ENEMY_36_PARK_START = SPRITE_ENEMY_35_PARK_END + 1;
        public const int SPRITE_ENEMY_36_PARK_END = SPRITE_ENEMY_36_PARK_START + 4;

        public const int SPRITE_ENEMY_37_X = 245;
        public const int SPRITE_ENEMY_37_Y = 953;
        public const int SPRITE_ENEMY_37_Y2 = 967;
        public const int SPRITE_ENEMY_37_WIDTH = SPRITE_ENEMY_35_WIDTH-2;
        public const int SPRITE_ENEMY_37_HEIGHT = SPRITE_ENEMY_35_HEIGHT - 2;
        public const int SPRITE_ENEMY_37_DRIVE_START = SPRITE_ENEMY_36_PARK_END + 1;
        public const int SPRITE_ENEMY_37_DRIVE_END = SPRITE_ENEMY_37_DRIVE_START;
        public const int SPRITE_ENEMY_37_PARK_START = SPRITE_ENEMY_37_DRIVE_START;
        public const int SPRITE_ENEMY_37_PARK_END = SPRITE_ENEMY_37_DRIVE_START;

        public const int SPRITE_ENEMY_38_DRIVE_START = SPRITE_ENEMY_37_PARK_END + 1;
        public const int SPRITE_ENEMY_38_DRIVE_END = SPRITE_ENEMY_38_DRIVE_START;
        public const int SPRITE_ENEMY_38_PARK_START = SPRITE_ENEMY_38_DRIVE_START;
        public const int SPRITE_ENEMY_38_PARK_END = SPRITE_ENEMY_38_DRIVE_START;

        public const int SPRITE_ENEMY_39_X = 453;
        public const int SPRITE_ENEMY_39_Y = 946;
        public const int SPRITE_ENEMY_39_WIDTH = 88;
        public const int SPRITE_ENEMY_39_HEIGHT = 53;
        public const int SPRITE_ENEMY_39_DRIVE_START = SPRITE_ENEMY_38_PARK_END + 1;
        public const int SPRITE_ENEMY_39_DRIVE_END = SPRITE_ENEMY_39_DRIVE_START;
        public const int SPRITE_ENEMY_39_PARK_START = SPRITE_ENEMY_39_DRIVE_START;
        public const int SPRITE_ENEMY_39_PARK_END = SPRITE_ENEMY_39_DRIVE_START;

        public const int SPRITE_ENEMY_40_X = 541;
        public const int SPRITE_ENEMY_40_Y = 947;
        public const int SPRITE_ENEMY_40_WIDTH = 240;
        public const int SPRITE_ENEMY_40_HEIGHT = 57;
        public const int SPRITE_ENEMY_40_DRIVE_START = SPRITE_ENEMY_39_PARK_END + 1;
        public const int SPRITE_ENEMY_40_DRIVE_END = SPRITE_ENEMY_40_DRIVE_START;
        public const int SPRITE_ENEMY_40_PARK_START = SPRITE_ENEMY_40_DRIVE_START;
        public const int SPRITE_ENEMY_40_PARK_END = SPRITE_ENEMY_40_DRIVE_START;

        public const int SPRITE_ENEMY_41_DRIVE_START = SPRITE_ENEMY_40_PARK_END + 1;
        public const int SPRITE_ENEMY_41_DRIVE_END = SPRITE_ENEMY_41_DRIVE_START;
        public const int SPRITE_ENEMY_41_PARK_START = SPRITE_ENEMY_41_DRIVE_START;
        public const int SPRITE_ENEMY_41_PARK_END = SPRITE_ENEMY_41_DRIVE_START;
        
        public const int REAR_PROPELLOR_X = 977;
        public const int REAR_PROPELLOR_Y = 899;
        public const int REAR_PROPELLOR_WIDTH = 46;
        public const int REAR_PROPELLOR_HEIGHT = 46;
        /// <summary>
        /// The chain ends with type 41's single frame, 194. The propeller frame is 195, two past
        /// type 40's single frame, 193.
        /// </summary>
        public const int REAR_PROPELLOR_FRAME = SPRITE_ENEMY_40_PARK_END + 2;

        public const int ENEMYTYPE_2NDSHEET = 60;
        // Enemy types: the low byte of a spawn word. Types 0 to 41 are drawn from the first sheet,
        // 60 (ENEMYTYPE_2NDSHEET) onward from the second.
        public const int ENEMYTYPE_SINGLE_GUNNER = 0;
        public const int ENEMYTYPE_NO_GUNNER_SPIN = 1;
        public const int ENEMYTYPE_NO_GUNNER = 2;
        public const int ENEMYTYPE_NO_GUNNER_CLOCK = 3;
        public const int ENEMYTYPE_CANNON = 4;
        public const int ENEMYTYPE_BIG_WPN = 5;
        public const int ENEMYTYPE_BIG_WPN_REVERSE = 6;
        public const int ENEMYTYPE_BLUE_SMALL = 7;
        public const int ENEMYTYPE_BLUE_SMALL_REVERSE = 8;
        public const int ENEMYTYPE_DISTURB = 9;
        public const int ENEMYTYPE_CYCLOPS = 10;
        public const int ENEMYTYPE_CYCLOPS_REVERSE = 11;
        public const int ENEMYTYPE_ONEEYE = 12;
        public const int ENEMYTYPE_BIG_RIFLE_WALKING_BLUE_PERMANENT = 13;
        public const int ENEMYTYPE_BLACK_LONG_CANNON = 14;
        public const int ENEMYTYPE_BLACK_LONG_CANNON_REVERSE = 15;
        public const int ENEMYTYPE_BLUE_TRACKS = 16;
        public const int ENEMYTYPE_THE_BIG_BOD = 17;
        public const int ENEMYTYPE_BLUE_BALL_THROWER = 18;
        public const int ENEMYTYPE_BLUE_BALL_THROWER_WALKER = 19;
        public const int ENEMYTYPE_BLUE_BALL_THROWER_WALKER_B = 20;
        public const int ENEMYTYPE_BLUE_BALL_THROWER_WALKER_D = 21;
        public const int ENEMYTYPE_BLUE_BALL_THROWER_WALKER_E = 22;
        public const int ENEMYTYPE_PINK_TRACKER_THROWER = 23;
        public const int ENEMYTYPE_PINK_TRACKER_GRENADE_EMP = 24;
        public const int ENEMYTYPE_TRACKER_CANNON_WITH_LONG_SHOOTER = 25;
        public const int ENEMYTYPE_TRACKER_LONG_NICK = 26;
        public const int ENEMYTYPE_TRACKER_LONG_NICK_REVERSE = 27;
        public const int ENEMYTYPE_ORANGE_BIG_RIL_WALKER_C = 28;
        public const int ENEMYTYPE_B_CANNON = 29;
        public const int ENEMYTYPE_BIG_CIRCLE_WITH_GUNS = 30;
        public const int ENEMYTYPE_BIG_TRACKED_TANK = 31;
        public const int ENEMYTYPE_BIG_TRACKED_TANK_WITH_GUN = 32;
        public const int ENEMYTYPE_BIG_WALKER_WITH_WEIRD_CANNON = 33;
        public const int ENEMYTYPE_BIG_WALKER_WITH_WEIRD_CANNON_B = 34;
        public const int ENEMYTYPE_BIG_WALKER_NI_RIFFLE = 35;
        public const int ENEMYTYPE_BIG_WALKER_NI_RIFFLE_REV = 36;
        public const int ENEMYTYPE_BIG_TANK = 37;
        public const int ENEMYTYPE_BIG_TANK_2 = 38;
        public const int ENEMYTYPE_BIG_TANK_3 = 39;
        public const int ENEMYTYPE_HELICOPTER_A = 40;
        public const int ENEMYTYPE_HELICOPTER_SMALL = 41;
        public const int ENEMYTYPE_HULL = ENEMYTYPE_2NDSHEET + 0;
        public const int ENEMYTYPE_HULL_CANNON = ENEMYTYPE_2NDSHEET + 1;
        public const int ENEMYTYPE_TANK_A = ENEMYTYPE_2NDSHEET + 2;
        public const int ENEMYTYPE_TANK_A_ALT = ENEMYTYPE_2NDSHEET + 3;
        public const int ENEMYTYPE_TANK_A_ALT_2 = ENEMYTYPE_2NDSHEET + 4;
        public const int ENEMYTYPE_TANK_A_BIG_CANNON = ENEMYTYPE_2NDSHEET + 5;
        public const int ENEMYTYPE_MISSILE = ENEMYTYPE_2NDSHEET + 6;
        public const int ENEMYTYPE_PLATFORM = ENEMYTYPE_2NDSHEET + 7;
        public const int ENEMYTYPE_PLATFORM_TURN_OVER = ENEMYTYPE_2NDSHEET + 8;
        public const int ENEMYTYPE_PRACTICE_BIG_FELLA = ENEMYTYPE_2NDSHEET + 9;
        public const int ENEMYTYPE_PRACTICE_BIG_FELLA_ALT = ENEMYTYPE_2NDSHEET + 10;
        public const int ENEMYTYPE_LONG_NICK = ENEMYTYPE_2NDSHEET + 11;
        public const int ENEMYTYPE_ANTI_AIR = ENEMYTYPE_2NDSHEET + 12;
        public const int ENEMYTYPE_MORTAR = ENEMYTYPE_2NDSHEET + 13;
        public const int ENEMYTYPE_CANNON_TOURET = ENEMYTYPE_2NDSHEET + 14;
        public const int ENEMYTYPE_CANNON_TOURET_REV = ENEMYTYPE_2NDSHEET + 15;
        /// <summary>
        /// Types 76 to 79 are drawn with the walker texture, even though they share the TankB
        /// rectangle table with the rest of the second sheet.
        /// </summary>
        public const int ENEMYTYPE_BARRIER = ENEMYTYPE_2NDSHEET + 16;
        public const int ENEMYTYPE_DRONE_BLUE_DUDE = ENEMYTYPE_2NDSHEET + 17;
        public const int ENEMYTYPE_DRONE_SPIN_DUDE = ENEMYTYPE_2NDSHEET + 18;
        public const int ENEMYTYPE_DRONE_RED_DUDE = ENEMYTYPE_2NDSHEET + 19;

        // Spawn-word fields (SequenceManager.DATAMASK_*).
        const uint ENEMYTYPE_FILTER = SequenceManager.DATAMASK_ENEMY_TYPE;
        const uint BEHAVIOR_FILTER = SequenceManager.DATAMASK_BEHAVIOR;
        const uint DIRECTION_FILTER = SequenceManager.DATAMASK_DIRECTION;
        const uint COLLIDING_FILTER = SequenceManager.DATAMASK_COLLIDING;
        const uint POWERUP_FILTER = SequenceManager.DATAMASK_ENEMY_POWERUP_1;
        /// <summary>
        /// One step of the power-up field; the first step (PARAM_PWRP_RANDOM) is index 0.
        /// </summary>
        const uint POWERUP_HEALTH = SequenceManager.PARAM_PWRP_FIRST;

        // Behaviours (SequenceManager.LOGIC_*).
        const uint JUSTDRIVE = SequenceManager.LOGIC_JUSTDRIVE;
        const uint DRIVE_PARK = SequenceManager.LOGIC_DRIVE_PARK;
        /// <summary>
        /// DRIVE_PARK_RIGHT and DRIVE_TURN both run BehaviorDriveTurn. Only DRIVE_TURN, the circle
        /// logic, gets m_bUseCircleToTurn from Setup.
        /// </summary>
        const uint DRIVE_PARK_RIGHT = SequenceManager.LOGIC_DRIVE_TURN;
        const uint DRIVE_TURN = SequenceManager.LOGIC_DRIVE_TURN_CIRCLE;
        const uint DRIVE_TARGET = SequenceManager.LOGIC_DRIVE_TARGET;
        /// <summary>
        /// A static unit never moves itself; Update only runs the edge test for it.
        /// </summary>
        const uint REMOVEWHENOFFSCREEN = SequenceManager.LOGIC_STATIC;
        const uint ONLY_JET = SequenceManager.LOGIC_JET;
        const uint ONLY_HELICOPTER = SequenceManager.LOGIC_HELICOPTER;
        const uint ONLY_HELICOPTER2 = SequenceManager.LOGIC_HELICOPTER2;
        const uint ONLY_DRONE = SequenceManager.LOGIC_DRONE;

        // Direction of travel: MOVE_RIGHT units enter past the right edge and cross leftwards.
        const uint MOVE_RIGHT = SequenceManager.DIR_LEFT;
        const uint MOVE_LEFT = SequenceManager.DIR_RIGHT;
        public const int SPRITE_ENEMY_B_0_X = 0;
        public const int SPRITE_ENEMY_B_0_Y = 385;
        public const int SPRITE_ENEMY_B_0_X2 = 0;
        public const int SPRITE_ENEMY_B_0_Y2 = 451;
        public const int SPRITE_ENEMY_B_0_WIDTH = 108;
        public const int SPRITE_ENEMY_B_0_HEIGHT = 66;
        public const int SPRITE_ENEMY_B_0_DRIVE_START = 0;
        public const int SPRITE_ENEMY_B_0_DRIVE_END = 0;
        /// <summary>
        /// Second-sheet frames restart at 0 and chain the same way. B_0 drives on frame 0 and parks
        /// on 1 to 4, and B_1 reuses frame 0 for driving and parks on 5 to 10.
        /// </summary>
        public const int SPRITE_ENEMY_B_0_PARK_START = SPRITE_ENEMY_B_0_DRIVE_END + 1;
        public const int SPRITE_ENEMY_B_0_PARK_END = SPRITE_ENEMY_B_0_PARK_START + 3;

        public const int SPRITE_ENEMY_B_1_DRIVE_START = 0;
        public const int SPRITE_ENEMY_B_1_DRIVE_END = 0;
        public const int SPRITE_ENEMY_B_1_PARK_START = SPRITE_ENEMY_B_0_PARK_END + 1;
        public const int SPRITE_ENEMY_B_1_PARK_END = SPRITE_ENEMY_B_1_PARK_START + 5;

        public const int SPRITE_ENEMY_B_2_X = 216;
        public const int SPRITE_ENEMY_B_2_Y = 451;
        public const int SPRITE_ENEMY_B_2_X2 = 0;
        public const int SPRITE_ENEMY_B_2_Y2 = 517;
        public const int SPRITE_ENEMY_B_2_X3 = 0;
        public const int SPRITE_ENEMY_B_2_Y3 = 580;
        public const int SPRITE_ENEMY_B_2_WIDTH = 108;
        public const int SPRITE_ENEMY_B_2_HEIGHT = 66;
        public const int SPRITE_ENEMY_B_2_DRIVE_START = SPRITE_ENEMY_B_1_PARK_END + 1;
        public const int SPRITE_ENEMY_B_2_DRIVE_END = SPRITE_ENEMY_B_2_DRIVE_START;
        public const int SPRITE_ENEMY_B_2_PARK_START = SPRITE_ENEMY_B_2_DRIVE_END + 1;
        public const int SPRITE_ENEMY_B_2_PARK_END = SPRITE_ENEMY_B_2_PARK_START + 6;

        public const int SPRITE_ENEMY_B_3_PARK_START = SPRITE_ENEMY_B_2_PARK_END + 1;
        public const int SPRITE_ENEMY_B_3_PARK_END = SPRITE_ENEMY_B_3_PARK_START + 5;

        public const int SPRITE_ENEMY_B_4_PARK_START = SPRITE_ENEMY_B_3_PARK_END + 1;
        public const int SPRITE_ENEMY_B_4_PARK_END = SPRITE_ENEMY_B_4_PARK_START + 3;

        public const int SPRITE_ENEMY_B_5_X = 214; 
        public const int SPRITE_ENEMY_B_5_Y = 581;
        public const int SPRITE_ENEMY_B_5_WIDTH = 103;
        public const int SPRITE_ENEMY_B_5_HEIGHT = 66;
        public const int SPRITE_ENEMY_B_5_DRIVE_START = SPRITE_ENEMY_B_4_PARK_END + 1;
        public const int SPRITE_ENEMY_B_5_DRIVE_END = SPRITE_ENEMY_B_5_DRIVE_START;
        public const int SPRITE_ENEMY_B_5_PARK_START = SPRITE_ENEMY_B_5_DRIVE_END + 1;
        public const int SPRITE_ENEMY_B_5_PARK_END = SPRITE_ENEMY_B_5_PARK_START + 5;

        public const int SPRITE_ENEMY_B_6_X = 934;
        public const int SPRITE_ENEMY_B_6_Y = 583;
        public const int SPRITE_ENEMY_B_6_WIDTH = 90;
        public const int SPRITE_ENEMY_B_6_HEIGHT = 42;
        public const int SPRITE_ENEMY_B_6_DRIVE_START = SPRITE_ENEMY_B_5_PARK_END + 1;

        public const int SPRITE_ENEMY_B_7_X = 0;
        public const int SPRITE_ENEMY_B_7_Y = 647;
        public const int SPRITE_ENEMY_B_7_X2 = 0;
        public const int SPRITE_ENEMY_B_7_Y2 = SPRITE_ENEMY_B_7_Y + SPRITE_ENEMY_B_7_HEIGHT;
        public const int SPRITE_ENEMY_B_7_WIDTH = 105;
        public const int SPRITE_ENEMY_B_7_HEIGHT = 47;
        public const int SPRITE_ENEMY_B_7_DRIVE_START = SPRITE_ENEMY_B_6_DRIVE_START + 1;
        public const int SPRITE_ENEMY_B_7_DRIVE_END = SPRITE_ENEMY_B_7_DRIVE_START;
        public const int SPRITE_ENEMY_B_7_PARK_START = SPRITE_ENEMY_B_7_DRIVE_END + 1;
        public const int SPRITE_ENEMY_B_7_PARK_END = SPRITE_ENEMY_B_7_PARK_START + 2;

        public const int SPRITE_ENEMY_B_8_PARK_START = SPRITE_ENEMY_B_7_PARK_END + 1;
        public const int SPRITE_ENEMY_B_8_PARK_END = SPRITE_ENEMY_B_8_PARK_START + 5;
        
        public const int SPRITE_ENEMY_B_9_X = SPRITE_ENEMY_B_7_X + SPRITE_ENEMY_B_7_WIDTH;
        public const int SPRITE_ENEMY_B_9_Y = SPRITE_ENEMY_B_7_Y2;
        public const int SPRITE_ENEMY_B_9_X2 = 0;
        public const int SPRITE_ENEMY_B_9_Y2 = SPRITE_ENEMY_B_9_Y + SPRITE_ENEMY_B_9_HEIGHT;
        public const int SPRITE_ENEMY_B_9_WIDTH = 94;
        public const int SPRITE_ENEMY_B_9_HEIGHT = 62;
        public const int SPRITE_ENEMY_B_9_DRIVE_START = SPRITE_ENEMY_B_8_PARK_END + 1;
        public const int SPRITE_ENEMY_B_9_DRIVE_END = SPRITE_ENEMY_B_9_DRIVE_START;
        public const int SPRITE_ENEMY_B_9_PARK_START = SPRITE_ENEMY_B_9_DRIVE_END + 1;
        public const int SPRITE_ENEMY_B_9_PARK_END = SPRITE_ENEMY_B_9_PARK_START + 2;


        public const int SPRITE_ENEMY_B_10_PARK_START = SPRITE_ENEMY_B_9_PARK_END + 1;
        public const int SPRITE_ENEMY_B_10_PARK_END = SPRITE_ENEMY_B_10_PARK_START + 4;

        public const int SPRITE_ENEMY_B_11_X = 512;
        public const int SPRITE_ENEMY_B_11_Y = 0;
        public const int SPRITE_ENEMY_B_11_WIDTH = 85;
        public const int SPRITE_ENEMY_B_11_HEIGHT = 49;
        public const int SPRITE_ENEMY_B_11_DRIVE_START = SPRITE_ENEMY_B_10_PARK_END + 1;
        public const int SPRITE_ENEMY_B_11_DRIVE_END = SPRITE_ENEMY_B_11_DRIVE_START;
        public const int SPRITE_ENEMY_B_11_PARK_START = SPRITE_ENEMY_B_11_DRIVE_START + 1;
        public const int SPRITE_ENEMY_B_11_PARK_END = SPRITE_ENEMY_B_11_DRIVE_START + 2;

        public const int SPRITE_ENEMY_B_12_X = 219;
        public const int SPRITE_ENEMY_B_12_Y = 909;
        public const int SPRITE_ENEMY_B_12_WIDTH = 101;
        public const int SPRITE_ENEMY_B_12_HEIGHT = 42;
        public const int SPRITE_ENEMY_B_12_DRIVE_START = SPRITE_ENEMY_B_11_PARK_END + 1;
        public const int SPRITE_ENEMY_B_12_DRIVE_END = SPRITE_ENEMY_B_12_DRIVE_START;
        public const int SPRITE_ENEMY_B_12_PARK_START = SPRITE_ENEMY_B_12_DRIVE_START;
        public const int SPRITE_ENEMY_B_12_PARK_END = SPRITE_ENEMY_B_12_DRIVE_START;

        public const int SPRITE_ENEMY_B_13_X = 385;
        public const int SPRITE_ENEMY_B_13_Y = 311;
        public const int SPRITE_ENEMY_B_13_WIDTH = 161;
        public const int SPRITE_ENEMY_B_13_HEIGHT = 72;
        public const int SPRITE_ENEMY_B_13_DRIVE_START = SPRITE_ENEMY_B_12_DRIVE_END + 1;
        public const int SPRITE_ENEMY_B_13_DRIVE_END = SPRITE_ENEMY_B_13_DRIVE_START;
        public const int SPRITE_ENEMY_B_13_PARK_START = SPRITE_ENEMY_B_13_DRIVE_END + 1;
        public const int SPRITE_ENEMY_B_13_PARK_END = SPRITE_ENEMY_B_13_PARK_START + 2;

        public const int SPRITE_ENEMY_B_14_X = 520;
        public const int SPRITE_ENEMY_B_14_Y = 104;
        public const int SPRITE_ENEMY_B_14_WIDTH = 275;
        public const int SPRITE_ENEMY_B_14_HEIGHT = 39;
        public const int SPRITE_ENEMY_B_14_DRIVE_START = SPRITE_ENEMY_B_13_PARK_END + 1;
        public const int SPRITE_ENEMY_B_14_DRIVE_END = SPRITE_ENEMY_B_14_DRIVE_START;

        public const int SPRITE_ENEMY_B_15_X = 520;
        public const int SPRITE_ENEMY_B_15_Y = 273;
        public const int SPRITE_ENEMY_B_15_WIDTH = 275;
        public const int SPRITE_ENEMY_B_15_HEIGHT = 39;
        public const int SPRITE_ENEMY_B_15_DRIVE_START = SPRITE_ENEMY_B_14_DRIVE_END + 1;
        public const int SPRITE_ENEMY_B_15_DRIVE_END = SPRITE_ENEMY_B_15_DRIVE_START;

        public const int SPRITE_ENEMY_BARRIER_X = 460;
        public const int SPRITE_ENEMY_BARRIER_Y = 924;
        public const int SPRITE_ENEMY_BARRIER_WIDTH = 30;
        public const int SPRITE_ENEMY_BARRIER_HEIGHT = 40;
        public const int SPRITE_ENEMY_BARRIER_NUMFRAMES = 8;
        /// <summary>
        /// Barrier frames run from 66 to 73, and Setup picks one of these 8 at random. The first
        /// drone range starts right after them, at 74.
        /// </summary>
        public const int SPRITE_ENEMY_BARRIER_DRIVE_START = SPRITE_ENEMY_B_15_DRIVE_END + 1;
        public const int SPRITE_ENEMY_BARRIER_DRIVE_END = SPRITE_ENEMY_BARRIER_DRIVE_START;

        public const int SPRITE_DRONE1_X = 465;
        public const int SPRITE_DRONE1_Y = 881;
        public const int SPRITE_DRONE1_WIDTH = 38;
        public const int SPRITE_DRONE1_HEIGHT = 41;
        public const int SPRITE_DRONE1_DRIVE_START = SPRITE_ENEMY_BARRIER_DRIVE_END + SPRITE_ENEMY_BARRIER_NUMFRAMES;
        public const int SPRITE_DRONE1_DRIVE_END = SPRITE_DRONE1_DRIVE_START + 4;

        public const int SPRITE_DRONE2_X = 655;
        public const int SPRITE_DRONE2_Y = SPRITE_DRONE1_Y;
        public const int SPRITE_DRONE2_WIDTH = 30;
        public const int SPRITE_DRONE2_HEIGHT = 36;
        public const int SPRITE_DRONE2_DRIVE_START = SPRITE_DRONE1_DRIVE_END + 1;
        public const int SPRITE_DRONE2_DRIVE_END = SPRITE_DRONE2_DRIVE_START + 4;

        public const int SPRITE_DRONE3_X = 720;
        public const int SPRITE_DRONE3_Y = 968;
        public const int SPRITE_DRONE3_WIDTH = 43;
        public const int SPRITE_DRONE3_HEIGHT = 56;
        public const int SPRITE_DRONE3_DRIVE_START = SPRITE_DRONE2_DRIVE_END + 1;
        public const int SPRITE_DRONE3_DRIVE_END = SPRITE_DRONE3_DRIVE_START + 6;

        /// <summary>
        /// Gives the helicopter's starting tilt when moving right, and, multiplied by a speed
        /// factor, Render's body angle.
        /// </summary>
        const float HELICOPTER_ROTATION_FORDRIVEBEHAVIOR = -20.0f;
        #endregion

        #region Class Data


        //information that derives the basic type
        public uint m_BehaviorType;
        /// <summary>
        /// The enemy-type bits of the spawn word. They are compared against the ENEMYTYPE constants
        /// and against the sheet thresholds of 60 and 76 to 79.
        /// </summary>
        ushort m_EnemyType;
        /// <summary>
        /// Zero-based power-up index, or -1 for no drop.
        /// </summary>
        short m_sPowerUp;
        /// <summary>
        /// MOVE_RIGHT or MOVE_LEFT. Any other value leaves the unit unmoved by HandleDrivingFrame
        /// and never removed at an edge.
        /// </summary>
        uint m_Direction;
        /// <summary>
        /// Pivot of the current turn arc, set one radius below the unit when a turn starts.
        /// </summary>
        Vector2 m_TempPos;
        /// <summary>
        /// A shared scratch value. During turns it is elapsed arc time, growing by 1/30 per tick;
        /// for helicopters it is the tilt, between -1 and 1.
        /// </summary>
        float m_TempFloat;
        /// <summary>
        /// Colliding bits from the spawn word. Update checks them for DAMAGEROBOT_FLAG to decide
        /// whether the unit blocks the robot.
        /// </summary>
        uint m_Colliding;

        //graphics information
        uint m_TextureID; 
        /// <summary>
        /// Recoil offset in unscaled pixels. It is set from m_RecoilAmmount on each shot and
        /// decayed by Render.
        /// </summary>
        float m_RecoilCurrent;
        float m_RecoilAmmount;
        /// <summary>
        /// Vertical bob added by Render, written by the drone routine and by the helicopter
        /// propeller code.
        /// </summary>
        float m_fYOffset;
        float m_fMaxYOffset;
        float m_fRadius; //used with the turning middle
        /// <summary>
        /// When true, turns move along an arc; when false, they only play frames in place.
        /// </summary>
        bool m_bUseCircleToTurn;
        float m_fRotation;
        /// <summary>
        /// Count of Update ticks, used for the propeller angle.
        /// </summary>
        uint m_Counter;
        ushort m_ExplosionType;
        public uint m_ID; //self 

        //movement (more for the neutral frontplane)
        uint m_ParkXCoord; //destination
        /// <summary>
        /// Index into m_MainSrcRects. The frame constants and the ranges set in Setup must keep it
        /// inside that table.
        /// </summary>
        uint m_CurrentFrame;
        float m_fDriveSpeed;    //speed the unit is traveling at
        /// <summary>
        /// Speed while braking in HandlePark. It starts equal to the final drive speed.
        /// </summary>
        float m_fParkSpeed; 
        /// <summary>
        /// Speed lost per tick in HandlePark: 0.4 by default and 100 for the anti-air unit.
        /// </summary>
        float m_fDecelaration;  
        /// <summary>
        /// Degrees of arc swept by a park turn.
        /// </summary>
        float m_fParkAngle; 
        float m_fDriveFrameChangeAfterThisDistance;
        /// <summary>
        /// Distance driven since the last drive-frame step. HandlePark clears it every tick.
        /// </summary>
        float m_fCurrentDriveDistance;
        /// <summary>
        /// Set for the two park-turn types; it makes the park phase run HandleParkTurn instead of
        /// HandlePark.
        /// </summary>
        bool  m_bParkTurn;
        float m_TimeShootFrequencyMin; //shoot frequency type ranges   
        float m_TimeShootFrequencyMax;
        /// <summary>
        /// Seconds that m_Time must reach before ShootingUpdate fires. Setup sets it from
        /// m_TimeShootFrequencyMax.
        /// </summary>
        float m_ShootFrequency; //how often to fire after a certain gate
        float m_fBreakTime;
        uint m_DriveFrameStart;
        uint m_DriveFrameEnd;
        uint m_ParkFrameStart;
        uint m_ParkFrameEnd;
        /// <summary>
        /// Frame range cycled by HandleDrivingTargetFrame. Setup copies it from the drive range.
        /// </summary>
        uint m_DriveTargetFrameStart;
        uint m_DriveTargetFrameEnd;

        //sound
        uint m_DyingSound;

        // weapons and that stuff
        public WeaponSetup m_WeaponSetup = new WeaponSetup();

        //frames an area
        Rectangle[] m_MainSrcRects; 
        /// <summary>
        /// Texture chosen in Setup by enemy type. m_MainSrcRects must be the rectangle table that
        /// matches this texture.
        /// </summary>
        Texture2D m_Texture;

        #endregion

        /// <summary>
        /// The owning game, used for the robot, the screen size, the managers and the sprite batch.
        /// The constructor sets it, and every method reads it.
        /// </summary>
        Game1 m_Game;
    }

}
