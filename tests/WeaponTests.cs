/*
 * Exercises the robot's weapons in a running mission by calling firing methods directly and
 * counting kills per collision type from a private field of GameStats. StartFight waits past the
 * get-ready count and clears a private Game1 flag so the sequence manager's waves are held back.
 * SpawnTarget then places a tank with 1 health at a chosen X. The remaining tests check ammo
 * bookkeeping, a power-up drop and its collection, the missile trail's quad width and alpha,
 * debris mass, and shield absorption.
 */
using System;
using Damaged;
using Microsoft.Xna.Framework;
using Xunit;

namespace Damaged.Tests
{
    [Collection("Game")]
    public class WeaponTests
    {
        /// <summary>
        /// A mission past its get-ready count, with the scripted waves held back.
        /// </summary>
        static Game1 StartFight()
        {
            Game1 game = GameRunner.StartMission();
            Assert.True(GameRunner.Until(game, () => game.m_HudManager.m_fGetReadyTime >= 9, 10000));
            // Clearing this private flag is what holds the scripted waves back, so the name must
            // match the Game1 field.
            typeof(Game1).GetField("m_bUpdatingSequenceManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(game, false);
            return game;
        }

        /// <summary>
        /// A parked tank ahead of the robot, as a spawn word places it.
        /// </summary>
        static TankAEntity SpawnTarget(Game1 game, float fX)
        {
            // The spawn word ORs an enemy type with a logic flag, and the returned ID is used to
            // fetch the entity.
            uint id = game.m_EnemyManager.SpawnEnemy(SequenceManager.ENEMY_TYPE_4 | SequenceManager.LOGIC_STATIC, 0, 0x00003000);
            TankAEntity enemy = game.m_EnemyManager.GetEnemyPtrThroughID((int)id);
            enemy.m_PosSize.X = fX;
            // Health 1 lets a single hit kill the tank, so each test expects exactly one kill.
            enemy.m_Health = 1;
            return enemy;
        }

        static uint Kills(Game1 game, uint collisionType)
        {
            return GameRunner.Field<StoredWpnKills>(game.m_GameStats, "m_StoredWpnKills").kills[collisionType];
        }

        /// <summary>
        /// Each row pairs an ammo slot with the collision code its kills are stored under. A slot
        /// of -1 marks the machine gun, which has no ammo slot to fill or check.
        /// </summary>
        [Theory]
        [InlineData(GameStats.WEAPON_INDEX_MISSILE, GlobalDefines.COLLISIONTYPE_MISSILE)]
        [InlineData(GameStats.WEAPON_INDEX_SIMPLELASER, GlobalDefines.COLLISIONTYPE_SIMPLELASER)]
        [InlineData(GameStats.WEAPON_INDEX_DOUBLELASER, GlobalDefines.COLLISIONTYPE_DOUBLELASER)]
        [InlineData(GameStats.WEAPON_INDEX_HAMMEROFFUCK, GlobalDefines.COLLISIONTYPE_FUCKHAMMER)]
        [InlineData(GameStats.WEAPON_INDEX_AIRSTRIKE, GlobalDefines.COLLISIONTYPE_AIRSTRIKE)]
        [InlineData(GameStats.WEAPON_INDEX_FLAMETHROWER, GlobalDefines.COLLISIONTYPE_FLAMETHROWER)]
        [InlineData(GameStats.WEAPON_INDEX_BIGROUNDS, GlobalDefines.COLLISIONTYPE_BIGROUND)]
        [InlineData(-1, GlobalDefines.COLLISIONTYPE_MACHINEGUN)]
        public void EachWeaponSpendsItsAmmoAndKillsWithItsOwnCollisionCode(int ammoSlot, uint collisionType)
        {
            using (Game1 game = StartFight())
            {
                MainPlayerEntity robot = game.m_Robot;
                // Puts ten rounds in the slot. The last assert only requires that some of them
                // were spent.
                if (ammoSlot >= 0)
                {
                    game.m_GameStats.SetAmmo(10, (uint)ammoSlot);
                }
                // A missile turns slowly: its target stands across the screen, the others' near.
                float fX = collisionType == GlobalDefines.COLLISIONTYPE_MISSILE ? game.m_GameStats.SCREEN_WIDTH - 60 : robot.m_fCursorMinX + 120;
                TankAEntity enemy = SpawnTarget(game, fX);
                uint nKills = Kills(game, collisionType);
                // The aim point is the enemy's X at the middle of its scaled height: Y plus half
                // of W times the scale.
                Vector2 aim = new Vector2(enemy.m_PosSize.X, enemy.m_PosSize.Y + enemy.m_PosSize.W * enemy.m_fScale * 0.5f);
                // The finger rests on the enemy until the cursor has followed it there.
                robot.SetCursorPos(aim);
                GameRunner.Frames(game, 30);
                // Fires every frame for up to 400 frames, stopping as soon as this collision
                // type's kill count rises. The missile is launched only on the first frame.
                for (int f = 0; f < 400 && Kills(game, collisionType) == nKills; f++)
                {
                    // Set again every frame so the cursor stays on the aim point while firing.
                    robot.SetCursorPos(aim);
                    switch (ammoSlot)
                    {
                        case GameStats.WEAPON_INDEX_MISSILE: if (f == 0) { robot.LaunchMissile(); } break;
                        case GameStats.WEAPON_INDEX_SIMPLELASER:
                        case GameStats.WEAPON_INDEX_DOUBLELASER: robot.LaunchSimpleLaser(); break;
                        case GameStats.WEAPON_INDEX_HAMMEROFFUCK: robot.StartHammerOfFuck(); break;
                        case GameStats.WEAPON_INDEX_AIRSTRIKE: robot.StartAirStrike(); break;
                        case GameStats.WEAPON_INDEX_FLAMETHROWER: robot.AddFlame(); break;
                        case GameStats.WEAPON_INDEX_BIGROUNDS: robot.LaunchBigRound(); break;
                        default: robot.AddMachineGunFire(); break;
                    }
                    game.RunOneFrame();
                }

                // The kill count must rise by exactly one, and the tank's state must be at or past
                // its die state.
                Assert.Equal(nKills + 1, Kills(game, collisionType));
                Assert.True(enemy.m_State >= TankAEntity.ENEMY_STATE_DIE);
                if (ammoSlot >= 0)
                {
                    Assert.True(game.m_GameStats.GetAmmo(ammoSlot) < 10);
                }
            }
        }

        [Fact]
        public void AKilledEnemyDropsThePowerUpItsSpawnWordNamesAndTheRobotCollectsIt()
        {
            using (Game1 game = StartFight())
            {
                MainPlayerEntity robot = game.m_Robot;
                uint nLaser = game.m_GameStats.GetAmmo(GameStats.WEAPON_INDEX_SIMPLELASER);
                // Adds the laser power-up parameter to the same spawn word that SpawnTarget uses.
                uint id = game.m_EnemyManager.SpawnEnemy(SequenceManager.ENEMY_TYPE_4 | SequenceManager.LOGIC_STATIC | SequenceManager.PARAM_PWRP_LASER, 0, 0x00003000);
                TankAEntity enemy = game.m_EnemyManager.GetEnemyPtrThroughID((int)id);
                // Centres the tank on the robot's box (X plus half of Z, Y plus half of W), so the
                // drop appears where the robot is.
                enemy.m_PosSize.X = robot.m_PosSize.X + robot.m_PosSize.Z * 0.5f;
                enemy.m_PosSize.Y = robot.m_PosSize.Y + robot.m_PosSize.W * 0.5f;
                // Zero health lets HandleHealth report the death directly, without any shot being
                // fired.
                enemy.m_Health = 0;
                Assert.True(enemy.HandleHealth());

                // Collecting the drop must add exactly 20 laser rounds, and the dead tank must
                // then leave the enemy array.
                Assert.True(GameRunner.Until(game, () => game.m_GameStats.GetAmmo(GameStats.WEAPON_INDEX_SIMPLELASER) == nLaser + 20, 300));
                Assert.True(GameRunner.Until(game, () => !game.m_EnemyManager.m_pEnemyArray.Contains(enemy), 300));
            }
        }

        [Fact]
        public void AShotTheWeaponCannotFireYetCostsNoAmmo()
        {
            using (Game1 game = StartFight())
            {
                MainPlayerEntity robot = game.m_Robot;
                // A second flame in the same frame is held back by the flamethrower's cooldown.
                game.m_GameStats.SetAmmo(10, GameStats.WEAPON_INDEX_FLAMETHROWER);
                // Two flames in a row must spend only one round, taking the count from 10 to 9.
                robot.AddFlame();
                robot.AddFlame();
                Assert.Equal(9u, game.m_GameStats.GetAmmo(GameStats.WEAPON_INDEX_FLAMETHROWER));

                // With all three howitzer shells still in flight no shell is launched.
                game.m_GameStats.SetAmmo(10, GameStats.WEAPON_INDEX_BIGROUNDS);
                // Marks every shell slot active so that none is free.
                TheMissile[] shells = GameRunner.Field<TheMissile[]>(robot, "m_BigRound");
                for (int i = 0; i < shells.Length; i++)
                {
                    shells[i].bActive = true;
                }
                // Setting the time since the last shell to 1 keeps the refire timer from being
                // what blocks the launch, so only the full shell slots are tested.
                typeof(MainPlayerEntity).GetField("m_TimeSinceLastBigRound", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(robot, 1f);
                robot.LaunchBigRound();
                Assert.Equal(10u, game.m_GameStats.GetAmmo(GameStats.WEAPON_INDEX_BIGROUNDS));
            }
        }

        [Fact]
        public void AMissileTrailIsAsWideAsItsOffsetAndFadesFromItsOldEnd()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                SimpleTrail trail = GameRunner.Field<SimpleTrail[]>(game.m_Robot, "m_TheMissileTrail")[0];
                // Reset clears earlier elements, so element 0 is built only from the three updates
                // below.
                trail.Reset();
                // The missile's trail starts 1 pixel either side of its path, whatever its speed.
                trail.UpdateTrail(new Vector2(100, 100), new Vector2(3, 4), 8, true);
                trail.UpdateTrail(new Vector2(103, 104), new Vector2(3, 4), 8, false);
                trail.UpdateTrail(new Vector2(106, 108), new Vector2(3, 4), 8, false);
                // The left edge runs from UpperLeft to LowerLeft and must measure 2 pixels to 3
                // decimal places.
                QuadBounds quad = GameRunner.Field<TrailElement[]>(trail, "m_TrailElement")[0].Bounds;
                Assert.Equal(2f, Vector2.Distance(quad.UpperLeft, quad.LowerLeft), 3);
                // The right end follows the missile and stays bright while the left end fades.
                Assert.Equal(new float[] { 0.9f, 0.95f, 0.9f, 0.95f }, quad.alpha, (a, b) => Math.Abs(a - b) < 0.001f);
            }
        }

        [Fact]
        public void ExplosionDebrisPiecesAreNoHeavierThanOne()
        {
            using (Game1 game = GameRunner.StartMission())
            {
                // Debris over an 80 by 80 box at (400, 300) must activate at least one piece.
                // Every piece, whether active or not, must have a mass from 0 to 1.
                game.m_ExplosionManager.ActivateDebris(new Vector4(400, 300, 80, 80));
                DebrisParticle[] pieces = GameRunner.Field<DebrisParticle[]>(game.m_ExplosionManager, "m_DebrisParticles");
                Assert.Contains(pieces, piece => piece.bActive);
                Assert.All(pieces, piece => Assert.InRange(piece.fMass, 0f, 1f));
            }
        }

        [Fact]
        public void WithoutAmmoAWeaponDoesNotFire()
        {
            using (Game1 game = StartFight())
            {
                // With zero missile ammo, a launch and a frame must leave the count at 0, and
                // DecrementAmmo must return false on the empty slot.
                game.m_GameStats.SetAmmo(0, GameStats.WEAPON_INDEX_MISSILE);
                game.m_Robot.LaunchMissile();
                game.RunOneFrame();
                Assert.Equal(0u, game.m_GameStats.GetAmmo(GameStats.WEAPON_INDEX_MISSILE));
                Assert.False(game.m_GameStats.DecrementAmmo(GameStats.WEAPON_INDEX_MISSILE));
            }
        }

        [Fact]
        public void TheShieldTakesAnImpactInsteadOfTheRobot()
        {
            using (Game1 game = StartFight())
            {
                // A full shield charge of 1 lets ToggleShield turn the shield on.
                game.m_GameStats.m_fShield = 1;
                game.m_GameStats.ToggleShield();
                Assert.True(game.m_Robot.m_bShieldOn);
                float fHealth = game.m_Robot.m_Health;
                uint nDodged = Kills(game, GlobalDefines.COLLISIONTYPE_SHIELD);
                // A hit of 0.2 must leave health unchanged, drain some of the shield, and add one
                // count under the shield collision code.
                game.m_Robot.DeductHealth(0.2f);
                Assert.Equal(fHealth, game.m_Robot.m_Health);
                Assert.True(game.m_GameStats.m_fShield < 1);
                Assert.Equal(nDodged + 1, Kills(game, GlobalDefines.COLLISIONTYPE_SHIELD));
            }
        }
    }
}
