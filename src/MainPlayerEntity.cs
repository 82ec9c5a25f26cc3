/*
 * Runs the player's walker: legs that walk and bob, a head that turns toward an aim cursor, and
 * several weapons whose shots live in fixed-size pools. Update steps the gait, aims the head and
 * runs the death sequence. Draw renders the legs, then the flames, then the head, with shield and
 * hit effects. UpdateAndRenderWeapons moves and draws every projectile each frame and reports each
 * position to the enemy manager through AddCollisionCheck. The Launch, Add and Start methods put
 * shots into the lowest free slot, and all but the machine gun charge ammo through GameStats. The
 * aimed weapons take their target from the centre of m_RenderRectCursor, which
 * UpdateCursorAndMovement rebuilds from tilt or manual input. The render methods need an open
 * SpriteBatch, swap its blend state as they go, and leave a NonPremultiplied batch open.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Damaged
{
	/// <summary>
	/// Game entity for the player's walker. m_PosSize holds the leg rectangle (X, Y, width,
	/// height), and every weapon spawn point is an offset from its top-left corner times m_fScale.
	/// </summary>
	public class MainPlayerEntity : GameEntity
	{
		/// <summary>
		/// Ceiling for m_fShieldAlpha. Draw divides by it to get a 0–1 tint ratio, so the tint
		/// reaches its end colour exactly when the shield is fully up.
		/// </summary>
		const float MAX_SHIELD_ALPHA = 0.6f;
		
		/// <summary>
		/// Leg sheet: 28 cells of 130×130, seven per row from the texture's top-left, four rows
		/// deep. The constructor turns these into source rectangles.
		/// </summary>
		public const Int32 WALKER_LEG_FRAME_WIDTH = 130;
		public const Int32 WALKER_LEG_FRAME_HEIGHT = 130;
		public const Int32 WALKER_LEG_NUM_ALL = 28;
		public const Int32 WALKER_LEG_NUM_ROWS = 4;
		public const Int32 WALKER_LEG_NUM_COLUMNS = 7;

		/// <summary>
		/// Head sheet: 49 cells of 88×88, eleven per row, starting at texture row 520, just below
		/// the four leg rows (4 × 130 = 520).
		/// </summary>
		public const Int32 WALKER_HEAD_FRAME_WIDTH = 88;
		public const Int32 WALKER_HEAD_FRAME_HEIGHT = 88;
		public const Int32 WALKER_HEAD_NUM_ALL = 49;
		public const Int32 WALKER_HEAD_NUM_COLUMNS = 11;

		/// <summary>
		/// The cursor is one 50×50 cell. Its render rectangle sits 25·scale up and left of
		/// m_CursorPosition, so the aim point falls at the cell's centre.
		/// </summary>
		public const Int32 WALKER_CURSOR_NUM_ALL = 1;
		public const Int32 WALKER_CURSOR_WIDTH = 50;
		public const Int32 WALKER_CURSOR_HEIGHT = 50;
		public const Int32 WALKER_CURSOR_FIRST_FRAME = 77;
		
		/// <summary>
		/// The farthest the cursor may sit right of the head pivot while no missile is live and the
		/// hammer is idle. UpdateCursorAndMovement applies it.
		/// </summary>
		private	const	float	MAX_CURSOR_X_OFFSET	= 440f;
		
			/// <summary>
			/// StartAirStrike sets this and InitAirStrike clears it once all three bombs have
			/// burst. While it is true, UpdateAndRenderWeapons runs RenderAirStrike every frame and
			/// a second airstrike can't start.
			/// </summary>
			public bool m_bAirStrikeActive;
		public bool m_bShieldOn;
		/// <summary>
		/// Body hit flash strength. DeductHealth sets it to 1, and Draw adds it to m_fDoShieldHit
		/// to pick the overlay alpha while shielding.
		/// </summary>
		public float m_fDoHitColor;
		/// <summary>
		/// Size multiplier for the drawn cursor. ResetVars sets it to 6 and RenderCursor eases it
		/// back down to 1.
		/// </summary>
		public float m_fCursorScale;
		/// <summary>
		/// Leftmost X allowed for the cursor. Update refreshes it each time to the head pivot's X.
		/// </summary>
		public float m_fCursorMinX
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Beam state: 0 idle, 1 extending downward, 2 tracking the cursor and sending hit checks,
		/// 3 fading out. UpdateHammerOfFuck drives the transitions.
		/// </summary>
		public int m_HammerOfFuckState;

		/// <summary>
		/// Leg cell, 0–27. It also indexes m_HeadFrameYOffsets, so the head bobs in step with the
		/// gait.
		/// </summary>
		private Int32 m_CurrentLegFrame;
		/// <summary>
		/// Head cell, 0–48, chosen each Update from the aim angle.
		/// </summary>
		private UInt32 m_CurrentHeadFrame;

		/// <summary>
		/// Aim point in screen pixels. m_RenderRectCursor is rebuilt from it on every Update.
		/// </summary>
		public Vector2 m_CursorPosition = new Vector2(500, 300);
		UInt32 m_FrameCounter;

		/// <summary>
		/// Cursor draw rectangle: top-left at m_CursorPosition minus 25·scale, size 50·scale.
		/// Weapons add 25·scale back to X and Y to recover the aim point.
		/// </summary>
		public Vector4 m_RenderRectCursor = new Vector4();
		/// <summary>
		/// Head draw rectangle computed in Update. Draw, the stripe effect and both death
		/// explosions read it.
		/// </summary>
		public	Vector4		m_RenderRectHead	= new Vector4();

		/// <summary>
		/// Rebuilt by UpdateAndRenderWeapons. While it is true, the cursor may move past
		/// MAX_CURSOR_X_OFFSET all the way to the screen edge.
		/// </summary>
		bool m_AnyMissilesActive;
		/// <summary>
		/// Weapon cooldown clocks in seconds. Each render pass adds 1/FRAMERATE, and the matching
		/// launcher compares the clock with its frequency before firing.
		/// </summary>
		float m_TimeSinceLastLaser;
		float m_TimeSinceLastBigRound;
		/// <summary>
		/// Bombs that have reached the ground in the current airstrike. At three, InitAirStrike
		/// re-arms the run.
		/// </summary>
		ushort m_NumBombsExploded;
		float m_TimeSinceLastMachinegun;
		float m_TimeSinceLastFlame;

		/// <summary>
		/// Source rectangles into m_Game.m_TextureWalker, filled once by the constructor. The
		/// particle and projectile pools below are reallocated by ResetVars.
		/// </summary>
		Rectangle[] m_LegSrcRects = new Rectangle[WALKER_LEG_NUM_ALL];
		Rectangle[] m_HeadSrcRects = new Rectangle[WALKER_HEAD_NUM_ALL];
		Rectangle m_CursorSrcRect = new Rectangle();
		Rectangle[] m_MissileSrcRects = new Rectangle[3];

		/// <summary>
		/// Bit flags OR-ed into m_State through AddState and RemoveState, so several can be set at
		/// once, e.g. WalkRight | Shoot | Shield. The death logic replaces the whole mask with
		/// State_Die and later State_Dead.
		/// </summary>
		public const Int32 State_Idle			= (1 << 0);
		public const Int32 State_WalkLeft		= (1 << 1);
		public const Int32 State_WalkRight		= (1 << 2);
		public const Int32 State_Halt			= (1 << 3);
		public const Int32 State_Hit			= (1 << 4);
		public const Int32 State_Die			= (1 << 5);
		public const Int32 State_Dead			= (1 << 6);
		public const Int32 State_Respawn        = (1 << 7);
		public const Int32 State_Shoot			= (1 << 8);
		public const Int32 State_Shield			= (1 << 9);
		public const Int32 State_LevelComplete	= (1 << 10);

		/// <summary>
		/// Updates per second; the weapon timers step by 1/FRAMERATE each update.
		/// </summary>
		const float FRAMERATE = GlobalDefines.kRenderingFPS;

		/// <summary>
		/// Weapons as the armory lists them; each value is the weapon's collision code, the row of
		/// its kill challenge. WPN_MAX (weapon coolant) has no row.
		/// </summary>
		public enum WPN_ID : uint
		{
			WPN_MINIGUNS = GlobalDefines.COLLISIONTYPE_MACHINEGUN,
			WPN_ROCKETLAUNCHER = GlobalDefines.COLLISIONTYPE_MISSILE,
			WPN_LASER = GlobalDefines.COLLISIONTYPE_SIMPLELASER,
			WPN_2XLASER = GlobalDefines.COLLISIONTYPE_DOUBLELASER,
			WPN_IONSTORM = GlobalDefines.COLLISIONTYPE_FUCKHAMMER,
			WPN_AIRSTRIKE = GlobalDefines.COLLISIONTYPE_AIRSTRIKE,
			WPN_FLAMETHROWER = GlobalDefines.COLLISIONTYPE_FLAMETHROWER,
			WPN_BIGROUNDS = GlobalDefines.COLLISIONTYPE_BIGROUND,
			WPN_SHIELD = GlobalDefines.COLLISIONTYPE_SHIELD,
			WPN_MAX = 0xFFFFFF
		}

		/// <summary>
		/// MISSILE_TOTAL_TIME is a missile's lifetime in seconds. When it runs out the missile
		/// bursts without a hit check.
		/// </summary>
		public const Int32 MISSILE_NUM_FRAMES = 3;
		public const Int32 MISSILE_SMOKE_NUM_FRAMES = 8;
		public const float MISSILE_TOTAL_TIME = 8.0f;


        public const Int32 MISSILE_WIDTH = 32;
		public const Int32 MISSILE_HEIGHT = 14;
		public const Int32 MISSILE_UV_X = 992;
		public const Int32 MISSILE_UV_Y = 50;
		public const Int32 MISSILE_SMOKE_WIDTH = 32;
		public const Int32 MISSILE_SMOKE_HEIGHT = 32;
		public const Int32 MISSILE_SMOKE_UV_X = 992;
		public const Int32 MISSILE_SMOKE_UV_Y = 92;
		/// <summary>
		/// Seconds between smoke puffs behind a missile. The same value times the smoke and
		/// ricochet animation frames and serves as the flamethrower cooldown.
		/// </summary>
		public const float MISSILE_SMOKE_PARTICLE_FREQUENCY = 0.05f;
		public const float MISSILE_SMOKE_PARTICLE_YSPEED = 1.0f;
		public const Int32 MAX_MISSILE_SMOKE_PARTICLE = 30;
		public const Int32 MAX_MISSILE = 3;
		public const float MISSILE_INITIAL_ROTATION = 0;
		public const float MISSILE_MAX_ROTATION = (float)Math.PI * 2.0f;
		/// <summary>
		/// Turn-rate cap in radians per update: π × 0.005 × 360 / 180 = 0.01π ≈ 0.0314, about 1.8°
		/// per update.
		/// </summary>
		public const float MISSILE_MAX_ROTATIONSPEED = (float)Math.PI * 0.005f * 360.0f / 180.0f;
		public const float MISSILE_MAX_SPEED = 14.0f;

		/// <summary>
		/// Fixed-size pools. A slot is free when its bActive is false, and launchers take the
		/// lowest free index.
		/// </summary>
		Rectangle[] m_MissileSmokeSrcRects = new Rectangle[MISSILE_SMOKE_NUM_FRAMES];
		SimpleParticle[] m_MissileSmokeParticle = new SimpleParticle[MAX_MISSILE_SMOKE_PARTICLE];
		TheMissile[] m_TheMissile = new TheMissile[MAX_MISSILE];
		SimpleTrail[] m_TheMissileTrail = new SimpleTrail[MAX_MISSILE];

		/// <summary>
		/// Up to six laser bolts live at once: three double-barrel volleys or six single shots.
		/// </summary>
		public const Int32 MAX_SIMPLELASER = 6;
		public const Int32 SIMPLELASER_WIDTH = 30;
		public const Int32 SIMPLELASER_HEIGHT = 12;
		public const Int32 SIMPLELASER_UV_X = 942;
		public const Int32 SIMPLELASER_UV_Y = 0;
		public const float SIMPLELASER_MAX_SPEED = 24.0f;
		public const float SIMPLELASER_DIE_TIME = 2.0f;
		/// <summary>
		/// Minimum seconds between laser volleys. The same 0.3 value is also used as a body-alpha
		/// floor in Draw, as the beam's start alpha, and as its vertical acceleration step.
		/// </summary>
		public const float SIMPLELASER_FREQUENCY = 0.3f;

		Rectangle[] m_SimpleLaserSrcRects = new Rectangle[2];
		TheMissile[] m_SimpleLaser = new TheMissile[MAX_SIMPLELASER];

		/// <summary>
		/// Big-round shells: at most three in flight, fired no more than once every 0.5 s, each
		/// living up to 3 s.
		/// </summary>
		public const Int32 MAX_BIGROUND = 3;
		public const Int32 BIGROUND_WIDTH = 18;
		public const Int32 BIGROUND_HEIGHT = 9;
		public const Int32 BIGROUND_UV_X = 923;
		public const Int32 BIGROUND_UV_Y = 192;
		public const float BIGROUND_MAX_SPEED = 6.0f;
		public const float BIGROUND_DIE_TIME = 3.0f;
		public const float BIGROUND_FREQUENCY = 0.5f;

		Rectangle	m_BigRoundSrcRect = new Rectangle();
		TheMissile[] m_BigRound = new TheMissile[MAX_BIGROUND];

		/// <summary>
		/// Ricochet sheet: 12 cells of 34×34 in one column, grouped into three four-frame bursts
		/// that start at indices 0, 4 and 8.
		/// </summary>
		public const Int32 RICOCHET_NUM = 3;
		public const Int32 RICOCHET_NUM_FRAMES = 4;
		public const Int32 RICOCHET_NUM_ALL_FRAMES = 12;
		public const Int32 RICOCHET_WIDTH = 34;
		public const Int32 RICOCHET_HEIGHT = 34;
		public const Int32 RICOCHET_UV_X = 990;
		public const Int32 RICOCHET_UV_Y = 386;
		public const Int32 RICOCHET_1_INDEX = 0;
		public const Int32 RICOCHET_2_INDEX = 4;
		public const Int32 RICOCHET_3_INDEX = 8;
		public const Int32 MAX_RICOCHETS = 2;

		Rectangle[] m_RicochetSrcRects = new Rectangle[RICOCHET_NUM_ALL_FRAMES];
		SimpleParticle[] m_RicochetParticle = new SimpleParticle[MAX_RICOCHETS];

		/// <summary>
		/// Airstrike: a bomber sprite crosses the screen and drops three bombs, one per slot in
		/// m_AirStrikeBombs.
		/// </summary>
		public const Int32 BOMBER_NUM_FRAMES = 2;
		public const Int32 AIRSTRIKE_NUM_BOMBS = 3;
		public const Int32 AIRSTRIKE_BOMB_X = 943;
		public const Int32 AIRSTRIKE_BOMB_Y = 40;
		public const Int32 AIRSTRIKE_BOMB_WIDTH = 15;
		public const Int32 AIRSTRIKE_BOMB_HEIGHT = 46;
		public const Int32 AIRSTRIKE_BOMBER_X = 0;
		public const Int32 AIRSTRIKE_BOMBER_Y = 978;
		public const Int32 AIRSTRIKE_BOMBER_WIDTH = 186;
		public const Int32 AIRSTRIKE_BOMBER_HEIGHT = 46;

		/// <summary>
		/// Bomber top-left in screen pixels. InitAirStrike parks it off-screen at X = −372.
		/// </summary>
		public Vector2 m_BomberPosition	= new Vector2();
		Rectangle[] m_BomberSrcRects = new Rectangle[BOMBER_NUM_FRAMES];
		SimpleParticle[] m_AirStrikeBombs = new SimpleParticle[AIRSTRIKE_NUM_BOMBS];

		/// <summary>
		/// Second smoke effect: 16 cells of 32×32 in one texture row starting at (186, 992).
		/// </summary>
		public const Int32 SMOKE_2_NUM_FRAMES = 16;
		public const Int32 SMOKE_2_X = 186;
		public const Int32 SMOKE_2_Y = 992;
		public const Int32 SMOKE_2_WIDTH = 32;
		public const Int32 SMOKE_2_HEIGHT = 32;
		public const Int32 MAX_SMOKE2_PARTICLE = 32;

		Rectangle[] m_Smoke2SrcRects = new Rectangle[SMOKE_2_NUM_FRAMES];
		SimpleParticle[] m_Smoke2Particle = new SimpleParticle[MAX_SMOKE2_PARTICLE];

		Rectangle[] m_StripeEffectSrcRect = new Rectangle[2];

		/// <summary>
		/// Machine-gun bullet pool. The gun fires only when a slot is free and charges no ammo
		/// here.
		/// </summary>
		public const Int32 MAX_MACHINEGUNBULLETTS = 10;
		public const Int32 MACHINEGUNBULLETTS_WIDTH = 14;
		public const Int32 MACHINEGUNBULLETTS_HEIGHT = 5;

		Rectangle m_MachinegunBulletSrcRect = new Rectangle();
		TheMissile[] m_MachinegunParticle = new TheMissile[MAX_MACHINEGUNBULLETTS];
		
		
		/// <summary>
		/// Flame sprite cell and pool: up to 32 puffs, each living one second.
		/// </summary>
		public const int FLAME_X = 916;
		public const int FLAME_Y = 88;
		public const int FLAME_WIDTH = 66;
		public const int FLAME_HEIGHT = 66;
		public const int MAX_FLAMES = 32;
		
		Rectangle m_FlameSrcRect = new Rectangle();
		TheMissile[] m_FlameParticle = new TheMissile[MAX_FLAMES];
		
		
		/// <summary>
		/// Three slices of the hammer beam: [0] is the beam body, [1] its tip, [2] the repeating
		/// segment drawn down the beam.
		/// </summary>
		Rectangle[] m_HammerOfFuckSrcRects = new Rectangle[3];
		
		/// <summary>
		/// Seconds the beam stays in state 2 before it fades.
		/// </summary>
		public const float HAMMEROFFUCK_TIME_ALIVE = 6.5f;
		
		/// <summary>
		/// X and Z are the beam's left edge and width. W is the beam's length from the top of the
		/// screen, so the tip sits at Y = W. Drawing always starts at Y = 0.
		/// </summary>
		Vector4 m_HammerOfFuckPosSize = new Vector4();
		/// <summary>
		/// Beam alpha, seconds left, and its eased X and Y speeds. The Y speed moves the tip (W),
		/// not Y.
		/// </summary>
		float m_fHammerOfFuckAlpha;
		float m_HammerOfFuckTime;
		float m_fHammerOfFuckXSpeed;
		float m_fHammerOfFuckYSpeed;
		/// <summary>
		/// Centre line the beam steers from before width and wobble adjustments. It slides left
		/// with the scroll each update.
		/// </summary>
		float m_fHammerOfFuckXPos;
		float m_fHammerOfFuckYPos;
		/// <summary>
		/// Scroll offset of the segment marks, stepping 0–30 px.
		/// </summary>
		float m_fHammerOfFuckYOffset;
		
		
		
		/// <summary>
		/// Updates since the last machine-gun shot. Draw shakes the head while it is below 6, and
		/// ResetVars sets 1000 so no shake shows at start.
		/// </summary>
		int		m_nRecoilCounter;
		
		
		/// <summary>
		/// Shield hit flash. DeductShield sets it to 1 and Draw lowers it by ALPHA_FREQUENCY per
		/// draw while shielding.
		/// </summary>
		float	m_fDoShieldHit;
		/// <summary>
		/// Multiplier on damage taken by the shield, fixed at 2.25 by ResetVars.
		/// </summary>
		float	m_fShieldDeductionScale;
		
		/// <summary>
		/// Shield tint opacity, from 0 to MAX_SHIELD_ALPHA, stepped by 0.04 per draw toward on or
		/// off.
		/// </summary>
		float	m_fShieldAlpha;
		
		
		public	const	float	SHIELD_INCREASE_SPEED_MIN	= 0.001f;
		public	const	float	SHIELD_INCREASE_SPEED_MAX	= 0.01f;
		
		/// <summary>
		/// Head opacity during the death fade. It stays 1 while alive; Update lowers it after
		/// death, and Draw uses it once it is below 1.
		/// </summary>
		float	m_fHeadAlphaForDeath;
		
		float m_fHeadWidth;
		float m_fHeadHeight;

		float m_fLegsWidth;
		float m_fLegsHeight;

		/// <summary>
		/// The legs advance one cell every N updates. N = 1 is full speed; tilt-to-walk raises it
		/// up to 4 for gentle tilts.
		/// </summary>
		uint m_UPDATE_LEG_EVERY_NTH_FRAME = 1;
		
		public const float HEAD_Y_OFFSET = 20.0f;
		/// <summary>
		/// Per-leg-frame lift of the head, in unscaled pixels until the constructor scales it. It
		/// is sized by the leg frame count because m_CurrentLegFrame indexes it.
		/// </summary>
		float[] m_HeadFrameYOffsets = new float[WALKER_LEG_NUM_ALL];

		Vector2 m_CursorPositionShouldBe = new Vector2();

		Game1 m_Game;

		/// <summary>
		/// Builds all source rectangles and scaled sizes once, then calls ResetVars for the
		/// changing state. ResetVars alone can therefore restart the player without rebuilding
		/// these tables.
		/// </summary>
		public MainPlayerEntity(Game1 game, Vector2 pos, float fScale)
			: base()
		{
			m_Game = game;
			m_fScale = fScale;
			m_UPDATE_LEG_EVERY_NTH_FRAME = 1;
			
			m_PosSize.X = pos.X;
			m_PosSize.Y = pos.Y;

			// Scaled draw sizes. The leg height drops 12 rows from each 130-px cell, so m_PosSize
			// becomes 130·scale wide and 118·scale high.
			m_fHeadWidth = WALKER_HEAD_FRAME_WIDTH * m_fScale;
			m_fHeadHeight = WALKER_HEAD_FRAME_HEIGHT * m_fScale;

			m_fLegsWidth = WALKER_LEG_FRAME_WIDTH * m_fScale;
			Int32 RemoveHeaderMeasurement = 12;
			m_fLegsHeight = (WALKER_LEG_FRAME_HEIGHT - RemoveHeaderMeasurement) * m_fScale;
			m_PosSize.Z = m_fLegsWidth;
			m_PosSize.W = m_fLegsHeight;

			// Walks the leg grid left to right, wrapping after seven cells. Rows advance by the
			// cell width, which equals the height (130). For example, cell 9 is at (260, 130).
			Int32 Xval = 0;
			Int32 Yval = 0;
			for (Int32 i = 0; i < WALKER_LEG_NUM_ALL; i++)
			{
				m_LegSrcRects[i] = new Rectangle(Xval, Yval, WALKER_LEG_FRAME_WIDTH, WALKER_LEG_FRAME_HEIGHT - RemoveHeaderMeasurement);

				Xval += WALKER_LEG_FRAME_WIDTH;
				if (Xval >= (WALKER_LEG_FRAME_WIDTH * 7))
				{
                    Xval = 0;
					Yval += WALKER_LEG_FRAME_WIDTH;
				}
			}

			// Same walk for the head grid, eleven cells per row starting at Y = 520. Cell 24 lands
			// at (176, 696).
			Xval = 0;
			Yval = 520;
			for (Int32 i = 0; i < WALKER_HEAD_NUM_ALL; i++)
			{
				m_HeadSrcRects[i] = new Rectangle(Xval, Yval, WALKER_HEAD_FRAME_WIDTH, WALKER_HEAD_FRAME_HEIGHT);

				Xval += WALKER_HEAD_FRAME_WIDTH;
				if (Xval >= (WALKER_HEAD_FRAME_WIDTH * 11))
				{
					Xval = 0;
					Yval += WALKER_HEAD_FRAME_HEIGHT;
				}
			}

			m_CursorSrcRect = new Rectangle(974, 0, WALKER_CURSOR_WIDTH, WALKER_CURSOR_HEIGHT);

			// Missile frames stack downward from (992, 50), 14 px apart. Smoke frames stack
			// downward from (992, 92), 32 px apart.
			for (Int32 i = 0; i < MISSILE_NUM_FRAMES; i++)
			{
				m_MissileSrcRects[i] = new Rectangle(MISSILE_UV_X, MISSILE_UV_Y + (i * MISSILE_HEIGHT), MISSILE_WIDTH, MISSILE_HEIGHT);
			}
			for (Int32 i = 0; i < MISSILE_SMOKE_NUM_FRAMES; i++)
			{
				m_MissileSmokeSrcRects[i] = new Rectangle(MISSILE_SMOKE_UV_X, MISSILE_SMOKE_UV_Y + (i * MISSILE_SMOKE_HEIGHT), MISSILE_SMOKE_WIDTH, MISSILE_SMOKE_HEIGHT);
			}
			// Trails are created once here and only Reset when a missile launches, so they survive
			// ResetVars.
			for (Int32 i = 0; i < MAX_MISSILE; i++)
			{
				m_TheMissileTrail[i] = new SimpleTrail(m_Game, 1, 1.0f, 0.2f);
			}



			// [0] is the double-laser bolt and [1] the single-laser bolt. LaunchSimpleLaser picks
			// between them by barrel count.
			m_SimpleLaserSrcRects[0] = new Rectangle(SIMPLELASER_UV_X, SIMPLELASER_UV_Y, SIMPLELASER_WIDTH, SIMPLELASER_HEIGHT);
			m_SimpleLaserSrcRects[1] = new Rectangle(SIMPLELASER_UV_X - 16, SIMPLELASER_UV_Y + 257, SIMPLELASER_WIDTH, SIMPLELASER_HEIGHT);


			m_BigRoundSrcRect = new Rectangle(BIGROUND_UV_X, BIGROUND_UV_Y, BIGROUND_WIDTH, BIGROUND_HEIGHT);


			// Filled bottom-up: loop step i writes slot 11 − i. Slot 11 is the top cell at Y =
			// 386, and slot 0 is the lowest at Y = 386 + 11·34 = 760.
			for (Int32 i = 0; i < RICOCHET_NUM_ALL_FRAMES; i++)
			{
				m_RicochetSrcRects[RICOCHET_NUM_ALL_FRAMES - 1 - i] = new Rectangle(RICOCHET_UV_X, RICOCHET_UV_Y + (((i))*RICOCHET_HEIGHT), RICOCHET_WIDTH, RICOCHET_HEIGHT);
			}

			
			// [0] is the bomber and [1] the falling bomb.
			m_BomberSrcRects[0] = new Rectangle(AIRSTRIKE_BOMBER_X, AIRSTRIKE_BOMBER_Y, AIRSTRIKE_BOMBER_WIDTH, AIRSTRIKE_BOMBER_HEIGHT);
			m_BomberSrcRects[1] = new Rectangle(AIRSTRIKE_BOMB_X, AIRSTRIKE_BOMB_Y, AIRSTRIKE_BOMB_WIDTH, AIRSTRIKE_BOMB_HEIGHT);
			for (Int32 i = 0; i < AIRSTRIKE_NUM_BOMBS; i++)
			{
				m_AirStrikeBombs[i] = new SimpleParticle();
			}

			m_MachinegunBulletSrcRect = new Rectangle(SIMPLELASER_UV_X - 18, 155, MACHINEGUNBULLETTS_WIDTH, MACHINEGUNBULLETTS_HEIGHT);
			
			m_FlameSrcRect	=	new	Rectangle( FLAME_X, FLAME_Y, FLAME_WIDTH, FLAME_HEIGHT );
			
			// The hammer slices are thin columns 12 px wide at X = 954. The drawing stretches them
			// to the beam's size.
			m_HammerOfFuckSrcRects[0] = new Rectangle(FLAME_X + 38, 168, 12, 1); 
			m_HammerOfFuckSrcRects[1] = new Rectangle(FLAME_X + 38, 184, 12, 6); 
			m_HammerOfFuckSrcRects[2] = new Rectangle(FLAME_X + 38, 191, 12, 6); 

						
			// Smoke2 frames step right 32 px per cell, so frame k is at X = 186 + 32k.
			Rectangle	mTmp = new Rectangle	( SMOKE_2_X, SMOKE_2_Y, SMOKE_2_WIDTH, SMOKE_2_HEIGHT );
			for( Int32 i = 0; i < SMOKE_2_NUM_FRAMES; ++i )
			{
				m_Smoke2SrcRects[i] = mTmp;
				mTmp.X += SMOKE_2_WIDTH;
			}



			// Head bob table: the head sits 20 px up at leg frame 0, is lowest (6 px) at frames 4
			// and 17, and is highest (24–25 px) at frames 12 and 26.
			m_HeadFrameYOffsets[0] = HEAD_Y_OFFSET;
			m_HeadFrameYOffsets[1] = 15;
			m_HeadFrameYOffsets[2] = 11;
			m_HeadFrameYOffsets[3] = 7;
			m_HeadFrameYOffsets[4] = 6;
			m_HeadFrameYOffsets[5] = 7;
			m_HeadFrameYOffsets[6] = 9;
			m_HeadFrameYOffsets[7] = 10;
			m_HeadFrameYOffsets[8] = 12;
			m_HeadFrameYOffsets[9] = 15;
			m_HeadFrameYOffsets[10] = 18;
			m_HeadFrameYOffsets[11] = 22;
			m_HeadFrameYOffsets[12] = 24;
			m_HeadFrameYOffsets[13] = 23;
			m_HeadFrameYOffsets[14] = 19;
			m_HeadFrameYOffsets[15] = 14;
			m_HeadFrameYOffsets[16] = 10;
			m_HeadFrameYOffsets[17] = 6;
			m_HeadFrameYOffsets[18] = 7;
			m_HeadFrameYOffsets[19] = 8;
			m_HeadFrameYOffsets[20] = 9;
			m_HeadFrameYOffsets[21] = 11;
			m_HeadFrameYOffsets[22] = 13;
			m_HeadFrameYOffsets[23] = 16;
			m_HeadFrameYOffsets[24] = 19;
			m_HeadFrameYOffsets[25] = 22;
			m_HeadFrameYOffsets[26] = 25;
			m_HeadFrameYOffsets[27] = 22;


			// Scaled once here, so later code can subtract the offsets directly from scaled screen
			// positions.
			for (Int32 i = 0; i < WALKER_LEG_NUM_ALL; i++)
			{
                m_HeadFrameYOffsets[i] *= m_fScale;
			}

			ResetVars();
		}

		/// <summary>
		/// Restores per-life state. Every particle and projectile pool is replaced with fresh
		/// objects, so anything in flight vanishes. Timers, shield, alpha and cursor return to
		/// their start values. Missile trails and the source rectangles are kept.
		/// </summary>
		public void ResetVars()
		{
			m_State = 0;

			m_CursorPosition = new Vector2(220, 120);
			m_CursorPositionShouldBe = m_CursorPosition;

			for (int i = 0; i < MAX_MISSILE_SMOKE_PARTICLE; i++)
			{
				m_MissileSmokeParticle[i] = new SimpleParticle();
			}

			for (int i = 0; i < MAX_SMOKE2_PARTICLE; i++)
			{
				m_Smoke2Particle[i] = new SimpleParticle();
			}

			for (int i = 0; i < MAX_MISSILE; i++)
			{
				m_TheMissile[i] = new TheMissile();
			}

			for (int i = 0; i < MAX_SIMPLELASER; i++)
			{
				m_SimpleLaser[i] = new TheMissile();
			}
			m_TimeSinceLastLaser = 0;

			for (int i = 0; i < MAX_BIGROUND; i++)
			{
				m_BigRound[i] = new TheMissile();
			}
			m_TimeSinceLastBigRound = 0f;


			for (int i = 0; i < MAX_RICOCHETS; i++)
			{
				m_RicochetParticle[i] = new SimpleParticle();
			}

			for (int i = 0; i < AIRSTRIKE_NUM_BOMBS; i++)
			{
				m_AirStrikeBombs[i] = new SimpleParticle();
			}

			for (int i = 0; i < MAX_MACHINEGUNBULLETTS; i++)
			{
				m_MachinegunParticle[i] = new TheMissile();
			}
			m_TimeSinceLastMachinegun = 0;
			m_HammerOfFuckState = 0;
			
			// Must run after the bomb pool is allocated above, because InitAirStrike writes into
			// m_AirStrikeBombs.
			InitAirStrike();

			for (int i = 0; i < MAX_FLAMES; i++)
			{
				m_FlameParticle[i] = new TheMissile();
			}
			m_TimeSinceLastFlame = 0;

			m_FrameCounter = 0;
			
			m_bShieldOn = false;
			m_CurrentAlpha = 0;
			m_AlphaState = ALPHA_STATE_FADE_OUT;
			m_fDoHitColor = 0.0f;
			m_fDoShieldHit		= 0.0f;
			m_fShieldDeductionScale	= 2.25f;
			// The cursor starts six times its size and RenderCursor shrinks it back down, so it
			// zooms in as play begins.
			m_fCursorScale	=	6.0f;
			m_fHeadAlphaForDeath	= 1;
			m_AnyMissilesActive = false;
			m_nRecoilCounter = 1000;
			m_fShieldAlpha		= 0.0f;
		}


		/// <summary>
		/// Returns the airstrike to idle: bomber off to the left, no bombs counted, and every
		/// bomb's frame set to 0, which RenderAirStrike reads as "not yet dropped".
		/// </summary>
		public	void InitAirStrike()
		{
			m_BomberPosition.X		= -(372f);
			
			m_BomberPosition.Y		=  0;
			m_bAirStrikeActive		= false;
			m_NumBombsExploded		= 0;
			for( int i = 0; i < AIRSTRIKE_NUM_BOMBS; ++i )
			{
				m_AirStrikeBombs[i].frame = 0;
			}
		}
		
		/// <summary>
		/// Does nothing during the get-ready countdown. Ammo is charged only when no airstrike is
		/// running, because &amp;&amp; stops before DecrementAmmo when one is active.
		/// </summary>
		public	void	StartAirStrike()
		{
			if( m_Game.m_HudManager.m_fGetReadyTime < HudManager.GETREADY_TIME )
				return;
			
			if( m_bAirStrikeActive == false && m_Game.m_GameStats.DecrementAmmo( GameStats.WEAPON_INDEX_AIRSTRIKE ) )
			{
				m_Game.m_SoundManager.SetAirStrikePan(-1f);
				m_Game.m_SoundManager.PlayAirstrike();	//	Toggles Airstrike sound

				m_bAirStrikeActive = true;
							
				// Once the weapon has been used, its instruction prompt stops flashing and
				// switches to fade-in.
				if(m_Game.m_HudManager.m_InstructionBtn[1].uState>=(uint)EVisibility.kControl_Flash0)
					m_Game.m_HudManager.m_InstructionBtn[1].uState=(ushort)EVisibility.kControl_FadeIn;
			}
		}
		
		/// <summary>
		/// Moves the bomber, releases bombs as it passes fixed X marks, drops and explodes them,
		/// and draws it all. Movement and falling run only when unpaused; the bomber and bombs are
		/// drawn either way.
		/// </summary>
		void	RenderAirStrike()
		{
			// The destination is taken before the move, so the bomber is drawn where it stood at
			// the start of this call.
			Rectangle	dstRate = new Rectangle(  (int)(m_BomberPosition.X), (int)(m_BomberPosition.Y), (int)( AIRSTRIKE_BOMBER_WIDTH * m_fScale ), (int)( AIRSTRIKE_BOMBER_HEIGHT * m_fScale ) );
			
			if(!m_Game.m_GameStats.m_bPaused)
			{
				// Pans the engine sound from −1 at the left edge to +1 at the right edge; X at
				// half the screen width gives 0.
				m_Game.m_SoundManager.SetAirStrikePan(MathHelper.Clamp( (m_BomberPosition.X/m_Game.m_GameStats.SCREEN_WIDTH)*2f-1f, -1f, 1f	));
				
				// Steps right by 7 px plus 3% of the distance left to the right edge, so it slows
				// as it crosses; for screen width W, the first step from X = −372 is 7 + 0.03·(W +
				// 372). Y then changes by −1% of X, so the bomber moves down while X < 0 and up
				// once X > 0.
				m_BomberPosition.X += (7.0f + 0.03f * (m_Game.m_GameStats.SCREEN_WIDTH-m_BomberPosition.X));
				m_BomberPosition.Y -= (0.01f * m_BomberPosition.X);
				
				for (int i = 0; i < AIRSTRIKE_NUM_BOMBS; i++)
				{
					if( m_AirStrikeBombs[i].bActive )
					{
						Rectangle	dstCpy = new Rectangle( (Int32)m_AirStrikeBombs[i].posSize.X, (Int32)m_AirStrikeBombs[i].posSize.Y, (Int32)m_AirStrikeBombs[i].posSize.Z, (Int32)m_AirStrikeBombs[i].posSize.W );

						// Each bomb spins 2° per update and is drawn about its centre.
						m_AirStrikeBombs[i].fRotation += (float)GlobalDefines.DEGREES_TO_RADIANS((2));
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstCpy, m_BomberSrcRects[1], Color.White, m_AirStrikeBombs[i].fRotation, new Vector2(AIRSTRIKE_BOMB_WIDTH * 0.5f, AIRSTRIKE_BOMB_HEIGHT * 0.5f), 0, 0);
						// Fall speed grows 0.5 px per update. Starting from 1.0, successive drops
						// are 1.5, 2.0, 2.5 px and so on.
						m_AirStrikeBombs[i].time += 0.5f;
						
						// The ground line is 30·scale above the bottom. X drifts right by 1.5% of
						// the height still to fall, so the drift shrinks to zero at impact.
						float	fGroundPosY	=	m_Game.m_GameStats.SCREEN_HEIGHT - ( 30f * m_fScale );
						
						m_AirStrikeBombs[i].posSize.X += 0.015f * ( fGroundPosY - m_AirStrikeBombs[i].posSize.Y );
						m_AirStrikeBombs[i].posSize.Y += m_AirStrikeBombs[i].time;

						if( m_AirStrikeBombs[i].posSize.Y >= fGroundPosY )
						{
							Vector4 ExpDstRect = new Vector4(m_AirStrikeBombs[i].posSize.X,
																m_AirStrikeBombs[i].posSize.Y,
																228f,
																228f);
																
							// Only the middle bomb sends a hit check; the other two explode only
							// visually.
							if( i == 1 )
							{
								m_Game.m_EnemyManager.AddCollisionCheck( new Vector2( m_AirStrikeBombs[i].posSize.X, m_AirStrikeBombs[i].posSize.Y ), (ushort)EnemyShotsManager.EEnemyShotType.kEnemyShotType_BigBomb, 0 );
							}

							m_Game.m_ExplosionManager.ActivateExplosion(ExpDstRect, (ushort)ExplosionManager.EExplosions.kExplosion_GranadeExplosion, false);

							m_AirStrikeBombs[i].bActive			= false;
							m_NumBombsExploded++;
							// The third explosion ends the run and re-arms the airstrike.
							if( m_NumBombsExploded >= AIRSTRIKE_NUM_BOMBS )
							{
								InitAirStrike();
							}
						}
					}
				}
			}
			// Bombs are released, and the bomber drawn, only while the bomber's left edge is on
			// screen.
			if( m_BomberPosition.X < m_Game.m_GameStats.SCREEN_WIDTH )
			{
				for (int i = 0; i < AIRSTRIKE_NUM_BOMBS; i++)
				{
					// Release marks are at 130, 220 and 310 times scale. The break releases at
					// most one bomb per update, and frame 1 marks a bomb as dropped so it can't
					// drop again this run.
					float BombX = (130.0f + (90.0f * i)) * m_fScale;

					if(( m_AirStrikeBombs[i].frame == 0) && (!m_AirStrikeBombs[i].bActive ) && ( m_BomberPosition.X > BombX ))
					{
						m_AirStrikeBombs[i].frame			= 1;
						m_AirStrikeBombs[i].time			= 1.0f;
						m_AirStrikeBombs[i].posSize.X		= BombX;
						m_AirStrikeBombs[i].posSize.Y		= m_AirStrikeBombs[i].posSize.W;
						m_AirStrikeBombs[i].bActive			= true;
						m_AirStrikeBombs[i].fRotation		= (float)GlobalDefines.DEGREES_TO_RADIANS(( 270 ));
						m_AirStrikeBombs[i].posSize.Z	= (int)(AIRSTRIKE_BOMB_WIDTH * m_fScale);
						m_AirStrikeBombs[i].posSize.W	= (int)( AIRSTRIKE_BOMB_HEIGHT * m_fScale );
						break;
					}
				}
			
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRate, m_BomberSrcRects[0], Color.White);
			}
		}
		private float GetHeadFrameOffset(int frame)
		{
			return m_HeadFrameYOffsets[frame];
		}

		public override void AlphaFadedCallBack(int msg)
		{
		}

		/// <summary>
		/// Runs once per game update. It advances the death fade, steps the gait and position, aims
		/// the head at the cursor and rebuilds the head rectangle, and finally starts the death
		/// sequence if health has run out. Health is checked last so the explosion uses this
		/// update's head position.
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			// While dying, all other flags are dropped and the head fades by 0.03 per update,
			// about 34 updates from 1 to 0. Then the walker is marked dead, a second explosion
			// fires at the head centre, and the game switches to game over.
			if ((m_State & State_Die) > 0)
			{
				m_State = State_Die;

            m_fHeadAlphaForDeath -= 0.03f;
				m_fHeadAlphaForDeath	=	MathHelper.Clamp( m_fHeadAlphaForDeath, 0f, 1f );
				if (m_fHeadAlphaForDeath <= 0f)
				{
					// Explode n gOver
                    m_State = State_Dead;

					int i = (int)ExplosionManager.EExplosions.kExplosion_GranadeExplosion;
					// The head rect is shifted to its centre for ActivateExplosion, then shifted
					// back so it stays a top-left rect for Draw.
					m_RenderRectHead.X += m_RenderRectHead.Z*0.5f;
					m_RenderRectHead.Y += m_RenderRectHead.W*0.5f;
					m_Game.m_ExplosionManager.ActivateExplosion(m_RenderRectHead, (ushort)i, true);
					m_RenderRectHead.X -= m_RenderRectHead.Z*0.5f;
					m_RenderRectHead.Y -= m_RenderRectHead.W*0.5f;
					
					m_Game.m_GameStats.SetCurrentState( GameState.kState_GameOver );
				}
			}

			m_FrameCounter++;
			// A halt request waits until the legs reach cell 4 or 16, then clears all walk flags
			// and stops the walk sound. The walker therefore stops only in one of those two poses.
			if ((m_State & State_Halt) > 0)
			{
				if ((m_CurrentLegFrame == 4) || (m_CurrentLegFrame == 16))
				{
					RemoveState(State_WalkLeft);
					RemoveState(State_WalkRight);
					RemoveState(State_Halt);
					
					m_Game.m_SoundManager.StopWalk();
				}
			}
			// Left wins when both walk flags are set. The legs play backwards, wrapping from 0 or
			// below to 27, with step sounds at cell 14 and on the wrap. The body moves 8 px left
			// per leg step while X > 0.
			if ((m_State & State_WalkLeft) > 0)
			{
				if (m_FrameCounter % m_UPDATE_LEG_EVERY_NTH_FRAME == 0)
				{
					m_CurrentLegFrame--;
					if (m_CurrentLegFrame == 14)
					{
						m_Game.m_SoundManager.PlayWalk();
					}
					if (m_CurrentLegFrame <= 0)
					{
						m_CurrentLegFrame = 27;
						m_Game.m_SoundManager.PlayWalk();
					}
					if (m_PosSize.X > 0)
					{
						m_PosSize.X -= 8f;
					}
				}
			}
			else if ((m_State & State_WalkRight) > 0)
			{
				// Forward gait with step sounds at cells 5 and 17, wrapping from 28 to 0. The body
				// moves 8 px right while its left edge is short of the screen width minus 1.5 leg
				// widths.
				if (m_FrameCounter % m_UPDATE_LEG_EVERY_NTH_FRAME == 0)
				{
					m_CurrentLegFrame++;
					if (m_CurrentLegFrame == 5 || m_CurrentLegFrame == 17)
					{
						m_Game.m_SoundManager.PlayWalk();
					}
					if (m_CurrentLegFrame >= WALKER_LEG_NUM_ALL)
					{
						m_CurrentLegFrame = 0;
					}
					if (m_PosSize.X < m_Game.m_GameStats.SCREEN_WIDTH - (m_fLegsWidth * 1.5f))
					{
						m_PosSize.X += 8f;
					}
				}
			}
			
			// Pivot for aiming: 120·scale right of the legs' left edge. Vertically it is the
			// scaled head height, less the bob lift and half of the previous update's head rect
			// height.
			Vector2 HeadPosition = new Vector2( m_PosSize.X + ( 120f*m_fScale ), 
												m_PosSize.Y + m_fHeadHeight - m_HeadFrameYOffsets[m_CurrentLegFrame] - (m_RenderRectHead.W*0.5f) );
			
			m_fCursorMinX	=	HeadPosition.X;
			
			UpdateCursorAndMovement( HeadPosition );

			// x and y form the vector from the pivot (shifted 30·scale right) to the cursor, with
			// y positive when the cursor is above. rat is the sine of the aim angle; dividing by
			// 0.25 and truncating gives a step from −3 to 3, e.g. rat 0.6 → 2.4 → 2.
			float x = (m_CursorPosition.X - HeadPosition.X - (30 * m_fScale));
			float y = (HeadPosition.Y - m_CursorPosition.Y);

			float len = (float)Math.Sqrt((x * x) + (y * y));
			float rat = y / len;

			float ratval = 0.25f;
			int frame = (Int32)MathHelper.Clamp(rat / ratval, -3, 3);

			// Each step moves 7 cells from the level cell 24: step 2 gives cell 10, step −3 gives
			// cell 45.
			m_CurrentHeadFrame = (UInt32)(24 - (((Double)frame) * 7));

			// Near the pivot (x < 120), the cell is nudged a further 3 − ⌊x/40⌋ toward the
			// extreme, e.g. x = 50 nudges by 2. Upward steps subtract and stop at 0; downward
			// steps add and stop at 48. Level aim (step 0) is not nudged.
			if (x < 120f)
			{
				float div = 40;
				UInt32 mod = 3 - (UInt32)(x / div);
				if (frame > 0)
				{
					if (m_CurrentHeadFrame >= mod)
					{
						m_CurrentHeadFrame -= mod;
					}
					else
					{
						m_CurrentHeadFrame = 0;
					}
				}
				else if (frame < 0)
				{
					m_CurrentHeadFrame += mod;
					if (m_CurrentHeadFrame > (WALKER_HEAD_NUM_ALL - 1))
					{
						m_CurrentHeadFrame = WALKER_HEAD_NUM_ALL - 1;
					}
				}
			}

			// The head rect starts from the legs rect, is 4 px smaller than a head cell, and sits
			// 37·scale right and raised by the bob lift.
			m_RenderRectHead = m_PosSize;
			m_RenderRectHead.Z = (WALKER_HEAD_FRAME_WIDTH - 4) * m_fScale;
			m_RenderRectHead.W = (WALKER_HEAD_FRAME_HEIGHT - 4) * m_fScale;
			
			m_RenderRectHead.X +=  (37.0f * m_fScale);
			m_RenderRectHead.Y -= m_HeadFrameYOffsets[m_CurrentLegFrame];

			// Fires once: the Die/Dead guard keeps later updates from re-triggering the walker
			// explosion.
			if( ( (m_State & State_Die) == 0) && ( (m_State & State_Dead) == 0) && m_Health <= 0f)
			{
				// Activate Explosion
				m_State = State_Die;

				// Change the overall alpha of the drawing
				m_CurrentAlpha = 1;

				int i = (int)ExplosionManager.EExplosions.kExplosion_WalkerExplosion;
				m_RenderRectHead.X += m_RenderRectHead.Z*0.5f;
				m_RenderRectHead.Y += m_RenderRectHead.W*0.5f;
				m_Game.m_ExplosionManager.ActivateExplosion(m_RenderRectHead, (ushort)i, true);
				m_RenderRectHead.X -= m_RenderRectHead.Z*0.5f;
				m_RenderRectHead.Y -= m_RenderRectHead.W*0.5f;
			}
		}

		/// <summary>
		/// Draws the legs, then the flames in an additive batch, then the head, layering in shield
		/// tint, hit flash and recoil shake. The stripe effect follows when the shield is on. The
		/// caller must have the SpriteBatch begun; Draw ends and restarts it and leaves a
		/// NonPremultiplied batch open.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			if(m_Game.m_ExplosionManager!=null)
			{
				// Debris is queued first, so the walker draws over it in the deferred batch.
				m_Game.m_ExplosionManager.RenderHalfDebrisParticles( true );
			}
			Vector4	newHeadVec4	= m_RenderRectHead;
			// For the draws after a shot, until the counter reaches 6, the head is pushed along
			// the unit vector from the gun point toward the cursor centre by scale·(counter mod
			// 4), i.e. 0, 1, 2, 3, 0, 1 times scale. The counter is incremented here, which is
			// what ends the shake.
			if (m_nRecoilCounter < 6)
			{
				float	fColPosX	= m_RenderRectCursor.X + (25.0f*m_fScale);
				float	fColPosY	= m_RenderRectCursor.Y + (25.0f*m_fScale);

				Vector2	fTopLeftGunEdge	= new Vector2(m_PosSize.X, m_PosSize.Y);
				fTopLeftGunEdge.X += 75.0f*m_fScale;
				fTopLeftGunEdge.Y += m_PosSize.W;
				

				float fDistXtoCol = fColPosX - fTopLeftGunEdge.X;
				float fDistYtoCol = fColPosY - fTopLeftGunEdge.Y;

				float fTotalDist = (float)Math.Sqrt((fDistXtoCol*fDistXtoCol) + (fDistYtoCol*fDistYtoCol));

				fDistXtoCol /= fTotalDist;
				fDistYtoCol /= fTotalDist;

				int recoil = m_nRecoilCounter++;
				float fRecoilMagnitude  = m_fScale * (recoil%4);
				fDistXtoCol *= fRecoilMagnitude;
				fDistYtoCol *= fRecoilMagnitude;

				
				newHeadVec4.X += fDistXtoCol;
				newHeadVec4.Y += fDistYtoCol;
			}
			// Check if we're shielding
			if ((m_State & State_Shield) != 0)
			{
				// Draw our legs
				float shieldAlphaRatio = m_fShieldAlpha/MAX_SHIELD_ALPHA;			
				
				// The tint lerps from white as the shield builds. At full shield the Color
				// arguments reach (115/255, 213/255, 1, 0.6) in R, G, B, A order.
				float shieldColorB = MathHelper.Lerp(1f, 115f/255f,	shieldAlphaRatio);
				float shieldColorG = MathHelper.Lerp(1f, 213f/255f,	shieldAlphaRatio );
				float shieldColorR = MathHelper.Lerp(1f, 255f/255f,	shieldAlphaRatio );
				Color ShieldingColor =  new Color(shieldColorB, shieldColorG, shieldColorR,m_fShieldAlpha);
				
				Rectangle	legDstRect = new Rectangle((Int32)m_PosSize.X, (Int32)m_PosSize.Y, (Int32)m_PosSize.Z, (Int32)m_PosSize.W);
				// The legs are drawn plain at the body alpha, then again with the tint on top.
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, legDstRect, m_LegSrcRects[m_CurrentLegFrame], new Color(1, 1, 1, m_CurrentAlpha), 0, new Vector2(0), 0, 0);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, legDstRect, m_LegSrcRects[m_CurrentLegFrame], ShieldingColor	, 0, new Vector2(0), 0, 0);
				// The hit overlay alpha is the sum of both flashes. A hit also drops the body
				// alpha to 0.15, which the fade below then moves again.
				float DoHitColor = m_fDoShieldHit + m_fDoHitColor;
				if( DoHitColor > 0.0f )
				{
					m_CurrentAlpha = 0.15f;
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, legDstRect, m_LegSrcRects[m_CurrentLegFrame], new Color(1, 1, 1, DoHitColor)	, 0, new Vector2(0), 0, 0);
				}

				// Draw our head
				m_Game.m_SpriteBatch.End();
				m_Game.m_SpriteBatch.Begin	(SpriteSortMode.Deferred,BlendState.Additive);
					RenderFlames();
				m_Game.m_SpriteBatch.End();
				
				m_Game.m_SpriteBatch.Begin	(SpriteSortMode.Deferred,BlendState.NonPremultiplied);

			
				Rectangle	headDstRect = new Rectangle((Int32)newHeadVec4.X, (Int32)newHeadVec4.Y, (Int32)newHeadVec4.Z, (Int32)newHeadVec4.W);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, headDstRect, m_HeadSrcRects[m_CurrentHeadFrame], new Color(1, 1, 1, m_CurrentAlpha), 0, new Vector2(0), 0, 0);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, headDstRect, m_HeadSrcRects[m_CurrentHeadFrame], ShieldingColor, 0, new Vector2(0), 0, 0);

				if(DoHitColor>0f)
				{
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, headDstRect, m_HeadSrcRects[m_CurrentHeadFrame], new Color(1, 1, 1, DoHitColor), 0, new Vector2(0), 0, 0);	
					// The shield flash decays by ALPHA_FREQUENCY per draw, clamped to 0–1.
					m_fDoShieldHit = MathHelper.Clamp(m_fDoShieldHit - ALPHA_FREQUENCY, 0, 1);
				}
				const	float SHIELD_FADE_SPEED	= 0.04f;
				// Shield on: the tint rises 0.04 per draw to 0.6 (15 draws from zero) while the
				// body fades to a floor of 0.3. Shield off: the reverse, and once the tint reaches
				// 0 the body returns to full alpha and State_Shield is cleared, ending this
				// branch.
				if( m_bShieldOn )
				{
					m_fShieldAlpha	+=	SHIELD_FADE_SPEED;
					
					if( m_fShieldAlpha >= MAX_SHIELD_ALPHA )	m_fShieldAlpha	=	MAX_SHIELD_ALPHA;

					m_CurrentAlpha	-= SHIELD_FADE_SPEED;
					if(m_CurrentAlpha < MainPlayerEntity.SIMPLELASER_FREQUENCY)	m_CurrentAlpha	= MainPlayerEntity.SIMPLELASER_FREQUENCY;
				}
				else
				{
					m_CurrentAlpha	+= SHIELD_FADE_SPEED;
					if(m_CurrentAlpha > 1)	m_CurrentAlpha	= 1;
					m_fShieldAlpha -= SHIELD_FADE_SPEED;
					if(m_fShieldAlpha <= 0.0f)
					{
						m_CurrentAlpha	= 1.0f;
						m_fShieldAlpha = 0.0f;
						RemoveState( State_Shield );
					}
				}
			}
			else
			{
				Rectangle	legDstRect = new Rectangle((Int32)m_PosSize.X, (Int32)m_PosSize.Y, (Int32)m_PosSize.Z, (Int32)m_PosSize.W);
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, legDstRect, m_LegSrcRects[m_CurrentLegFrame], new Color(1, 1, 1, m_CurrentAlpha));
			
				m_Game.m_SpriteBatch.End();
				
				m_Game.m_SpriteBatch.Begin	(SpriteSortMode.Deferred,BlendState.Additive);
					RenderFlames();
				m_Game.m_SpriteBatch.End();
				
				m_Game.m_SpriteBatch.Begin	(SpriteSortMode.Deferred,BlendState.NonPremultiplied);

				// Draw our head
				Rectangle	headDstRect = new Rectangle((Int32)newHeadVec4.X, (Int32)newHeadVec4.Y, (Int32)newHeadVec4.Z, (Int32)newHeadVec4.W);
				// The head follows the death fade once it drops below 1; otherwise it uses the
				// body alpha.
				float	alpha	= m_fHeadAlphaForDeath < 1 ? m_fHeadAlphaForDeath : m_CurrentAlpha;
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, headDstRect, m_HeadSrcRects[m_CurrentHeadFrame], new Color(1, 1, 1, alpha));
			}
			// Keeps the hit-flash and fade steps above from leaving alpha outside 0–1.
			m_CurrentAlpha = MathHelper.Clamp(m_CurrentAlpha, 0, 1);
			// Stripes are drawn only while the shield is on and the walker is alive.
			if( m_bShieldOn && (m_State & State_Die) == 0 && (m_State & State_Dead) == 0)
			{
				RenderStripeEffect();
			}
		}

		/// <summary>
		/// Moves the cursor by tilt, turns tilt into walk flags and gait speed, then clamps the
		/// cursor and rebuilds its render rect. HeadPosition.X is the cursor's left limit.
		/// </summary>
		public void UpdateCursorAndMovement(Vector2 HeadPosition)
		{
			if (!m_Game.m_GameStats.m_bUsingManualCursor)
			{
				// LandscapeLeft adds calibrated axis 1 to X and subtracts axis 0 from Y; other
				// orientations flip both signs. Each step is the axis value times
				// m_ACCELERATION_MULTIPLIER.
				if (TouchPanel.DisplayOrientation == DisplayOrientation.LandscapeLeft)
				{
					m_CursorPosition.X += (float)(m_Game.m_GameStats.m_ACCELERATION_MULTIPLIER * (m_Game.m_GameStats.GetAcceleroMeterValueCalibrated(1)));
					m_CursorPosition.Y -= (float)(m_Game.m_GameStats.m_ACCELERATION_MULTIPLIER * (m_Game.m_GameStats.GetAcceleroMeterValueCalibrated(0)));
				}
				else
				{
					float f = (float)(m_Game.m_GameStats.m_ACCELERATION_MULTIPLIER * (m_Game.m_GameStats.GetAcceleroMeterValueCalibrated(1)));
					m_CursorPosition.X -= f;
					m_CursorPosition.Y += (float)(m_Game.m_GameStats.m_ACCELERATION_MULTIPLIER * (m_Game.m_GameStats.GetAcceleroMeterValueCalibrated(0)));
				}
			}

			// Reset on every call, so without tilt-walking the legs step every update.
			m_UPDATE_LEG_EVERY_NTH_FRAME = 1;
			// Tilt walking works only during play, after the get-ready countdown.
			if( m_Game.m_GameStats.m_bUsingTiltToWalk && m_Game.m_HudManager.m_fGetReadyTime >= HudManager.GETREADY_TIME && m_Game.m_GameStats._CurrentState == GameState.kState_GameRunning)
			{
				const float ACCELA_GAP_CONST = 25;
				float fExtraGap	= m_Game.m_GameStats.m_ACCELERATION_MULTIPLIER * ACCELA_GAP_CONST;
				// The gain is 5 + 25·multiplier, negated for LandscapeLeft. For example,
				// multiplier 0.2 gives ±10, so a raw axis reading of 0.1 scores ±1.0.
				float fAccGap	= TouchPanel.DisplayOrientation == Microsoft.Xna.Framework.DisplayOrientation.LandscapeLeft? -5f - fExtraGap : 5f + fExtraGap;
				float AccelSensitivity = (float)m_Game.m_GameStats.GetAcceleroMeterValue(1) * fAccGap;
				// Beyond ±0.8 the walker walks left (−) or right (+); inside that band it halts.
				// nWalkDirection (1 left, 2 right, 0 halt) changes the flags only when the
				// direction changes, and a halt is a request that Update honours at the next
				// stopping pose.
				if (AccelSensitivity < -0.8f)
				{
					if (m_Game.m_GameStats.nWalkDirection != 1)
					{
						m_Game.m_GameStats.nWalkDirection = 1;
						RemoveState(State_WalkRight);
						RemoveState(State_Halt);
						AddState(State_WalkLeft);
					}
				}
				else if (AccelSensitivity > 0.8f)
				{
					if (m_Game.m_GameStats.nWalkDirection != 2)
					{
						m_Game.m_GameStats.nWalkDirection = 2;
						RemoveState(State_WalkLeft);
						RemoveState(State_Halt);
						AddState(State_WalkRight);
					}
				}
				else
				{
					if (m_Game.m_GameStats.nWalkDirection != 0)
					{
						m_Game.m_GameStats.nWalkDirection = 0;
						AddState(State_Halt);
					}
				}
				// Stronger tilt steps the legs more often: above 1.25 every update, above 1.1
				// every second, above 0.95 every third, otherwise every fourth. The score of 1.0
				// from the example above steps every third update.
				AccelSensitivity = (float)Math.Abs(AccelSensitivity);
				if (AccelSensitivity > 1.25f)
				{
					m_UPDATE_LEG_EVERY_NTH_FRAME = 1;
				}
				else if (AccelSensitivity > 1.1)
				{
					m_UPDATE_LEG_EVERY_NTH_FRAME = 2;
				}
				else if (AccelSensitivity > 0.95f)
				{
					m_UPDATE_LEG_EVERY_NTH_FRAME = 3;
				}
				else
				{
					m_UPDATE_LEG_EVERY_NTH_FRAME = 4;
				}
			}

			// Clamp the cursor in bounds
			m_CursorPosition.X = MathHelper.Clamp(m_CursorPosition.X, HeadPosition.X, m_Game.m_GameStats.SCREEN_WIDTH-25);
			// Without a live missile or beam, the cursor is also held within 440 px of the pivot.
			// With one, it can reach the screen edge.
			if (m_AnyMissilesActive == false && m_HammerOfFuckState == 0)
			{
				m_CursorPosition.X = MathHelper.Clamp(m_CursorPosition.X, HeadPosition.X, HeadPosition.X + MAX_CURSOR_X_OFFSET);
			}
			m_CursorPosition.Y = MathHelper.Clamp(m_CursorPosition.Y, 25, m_Game.m_GameStats.SCREEN_HEIGHT - 25);

			// The render rect is centred on the cursor: top-left 25·scale up and left, 50·scale
			// square.
			m_RenderRectCursor = new Vector4(m_CursorPosition.X - (25 * m_fScale), m_CursorPosition.Y - (25 * m_fScale), WALKER_CURSOR_WIDTH * m_fScale, WALKER_CURSOR_HEIGHT * m_fScale);

		}

		/// <summary>
		/// Advances and draws every player projectile and effect once per frame, in this order:
		/// enemy shots, hammer beam, bullets, airstrike, two smoke kinds, missiles, ricochets,
		/// lasers, shells. Moving shots register hit checks as they go. Needs an open SpriteBatch;
		/// the hammer pass swaps blend states and leaves NonPremultiplied open.
		/// </summary>
		public void UpdateAndRenderWeapons()
		{
			m_Game.m_EnemyShotsManager.UpdateEnemyShots();
			UpdateHammerOfFuck();
			RenderMachineGunFire();
			
			if(m_bAirStrikeActive)
			{
				RenderAirStrike();
			}
			
			RenderSmoke2Particles();
			// Smoke is walked from the highest index down, so lower slots draw last, on top.
			for (int i = MAX_MISSILE_SMOKE_PARTICLE - 1; i >= 0; i--)
			{
				if (m_MissileSmokeParticle[i].bActive)
				{
					RenderSmokeParticle(i);
				}
			}

			// Cleared and rebuilt from this frame's live missiles. The next cursor clamp reads it.
			m_AnyMissilesActive = false;

			// Render our weapons
			for (int i = 0; i < MAX_MISSILE; i++)
			{
				if (m_TheMissile[i].bActive)
				{
					RenderMissile(i);
					m_AnyMissilesActive = true;
				}
				else
				{
					// A dead missile's trail is told to finish.
					m_TheMissileTrail[i].FinishExistingTrail();
				}
			}
			
			RenderRicochets();
			RenderSimpleLaser();
			RenderBigRound();
			
			
		}
		
		/// <summary>
		/// Draws a bright scan line over the legs and another over the head, each sliding down a
		/// little every frame, in an additive batch. It finds the current cells' texture origin by
		/// stepping the same grids the constructor built, then takes a thin horizontal slice there.
		/// </summary>
		public	void	RenderStripeEffect()
		{
			m_Game.m_SpriteBatch.End();
			
            m_Game.m_SpriteBatch.Begin	(SpriteSortMode.Deferred,BlendState.Additive);
			
			
			int UV_X = 0;
			int UV_Y = 0;
			for (Int32 i = 0; i < m_CurrentLegFrame; i++)
			{
				UV_X += WALKER_LEG_FRAME_WIDTH;
				if (UV_X >= (WALKER_LEG_FRAME_WIDTH * 7))
				{
					UV_X = 0;
					UV_Y += WALKER_LEG_FRAME_WIDTH;
				}
			}
			
			// Leg slice row = (frameCounter·6 mod 130) + 130/21, where 130/21 is the integer 6.
			// Frame counter 30 gives 50 + 6 = 56. The slice is 4 px tall and drawn (row − 4)·scale
			// below the legs' top.
			int		EffectHeightPos	= (int)(m_Game.m_GameStats.m_FrameCounter*6 % WALKER_LEG_FRAME_WIDTH) + WALKER_LEG_FRAME_WIDTH/21;
			Rectangle	srcRect0	= new Rectangle	( UV_X , UV_Y + EffectHeightPos, WALKER_LEG_FRAME_WIDTH, 4 );
			
			
			Rectangle	dstRect0 = new Rectangle( (int)m_PosSize.X, (int)(m_PosSize.Y + ( (EffectHeightPos-4)*m_fScale)),
													(int)(srcRect0.Width*m_fScale), (int)(srcRect0.Height*m_fScale) ); 
			Color	colLstripe = new Color(1, 1, 1, 0.8f);

			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRect0, srcRect0, colLstripe );
			
			
			UV_X = 0;
			UV_Y = 520;
			for (Int32 i = 0; i < m_CurrentHeadFrame; i++)
			{
				UV_X += WALKER_HEAD_FRAME_WIDTH;
				if (UV_X >= (WALKER_HEAD_FRAME_WIDTH * 11))
				{
					UV_X = 0;
					UV_Y += WALKER_HEAD_FRAME_WIDTH;
				}
			}
		
			// Head slice row = (frameCounter·5 mod 88) + 5, 3 px tall. It is placed from
			// m_RenderRectHead, so it doesn't follow the recoil shake.
			EffectHeightPos		= (int)(m_Game.m_GameStats.m_FrameCounter*5 % WALKER_HEAD_FRAME_WIDTH) + 5;
			Rectangle	srcRect1	= new Rectangle	( UV_X , UV_Y + EffectHeightPos, WALKER_HEAD_FRAME_WIDTH, 3 );
			Rectangle	dstRect1 = new Rectangle( (int)(m_RenderRectHead.X), 
												(int)(m_RenderRectHead.Y + ((EffectHeightPos-3)*m_fScale)),
												(int)(srcRect1.Width*m_fScale), 
												(int)(srcRect1.Height*m_fScale) );

			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRect1, srcRect1, colLstripe );
			
			m_Game.m_SpriteBatch.End();
			m_Game.m_SpriteBatch.Begin	(SpriteSortMode.Deferred,BlendState.NonPremultiplied);
		}
		
		/// <summary>
		/// Hidden during get-ready. The cursor is drawn from its render rect's top-left at
		/// m_fCursorScale times its size, so an enlarged cursor extends right and down. Each call
		/// cuts the scale by 7.5% of its excess over 1 plus 0.02, e.g. 6 → 5.605, until it settles
		/// at 1.
		/// </summary>
		public	void RenderCursor()
		{
			if(m_Game.m_HudManager.m_fGetReadyTime>HudManager.GETREADY_TIME)
			{
				Rectangle	srcRect0 = new Rectangle	( (Int32)m_RenderRectCursor.X, (Int32)m_RenderRectCursor.Y, 
														(Int32)( m_RenderRectCursor.Z*m_fCursorScale ), (Int32)( m_RenderRectCursor.W*m_fCursorScale ) );
				
				if(m_fCursorScale > 1.0f)
				{
					m_fCursorScale -= 0.075f * ( m_fCursorScale-1.0f) + 0.02f;
					if(m_fCursorScale < 1.0f)
						m_fCursorScale = 1.0f;
				}
				
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, srcRect0, m_CursorSrcRect, Color.White);
			}
		}
		
		/// <summary>
		/// Steers, moves and draws one homing missile and lays its trail and smoke. It ends the
		/// missile with an explosion on arrival or once MISSILE_TOTAL_TIME has passed.
		/// </summary>
		public	void	RenderMissile(int index)
		{
			Vector4	posOffset = new Vector4(0, 0, 32, MainPlayerEntity.MISSILE_MAX_SPEED);
						
			// With no enemies, the target is the cursor centre. Otherwise it is the centre of the
			// nearest non-null enemy by squared distance. The 1e8 start limit ignores enemies more
			// than 10,000 px away and then keeps the previous target.
			int TotalTargets = m_Game.m_EnemyManager.m_pEnemyArray.Count;
			if (TotalTargets == 0)
			{
				m_TheMissile[index].TargetPosition.X = m_RenderRectCursor.X + (25.0f*m_fScale);
				m_TheMissile[index].TargetPosition.Y = m_RenderRectCursor.Y + (25.0f*m_fScale);
			}
			else
			{
				float	fLastDistSq	= 100000000f;
				for (int i = 0; i < TotalTargets; i++)
				{
					TankAEntity pTarget = m_Game.m_EnemyManager.m_pEnemyArray[i];
					if (pTarget !=null)
					{
						float fTargetX	= pTarget.m_PosSize.X + pTarget.m_PosSize.Z*0.5f;						
						float fTargetY	= pTarget.m_PosSize.Y + pTarget.m_PosSize.W*0.5f;

						float	fDistX		= m_TheMissile[index].posSize.X - fTargetX;
						float	fDistY		= m_TheMissile[index].posSize.Y - fTargetY;
						float	fDistSq		= fDistX*fDistX + fDistY*fDistY;

						if(fDistSq<fLastDistSq)
						{
							m_TheMissile[index].TargetPosition.X = fTargetX;
							m_TheMissile[index].TargetPosition.Y = fTargetY;
							fLastDistSq	=	fDistSq;
						}
					}
				}
			}

			// The wanted heading maps the sine of the target direction linearly to degrees. To the
			// right, sin 0.5 gives 45°; to the left, the heading is 180° − 90°·sin.
			float h = m_TheMissile[index].TargetPosition.X - m_TheMissile[index].posSize.X;
			float v = m_TheMissile[index].TargetPosition.Y - m_TheMissile[index].posSize.Y;

			float l = (float)Math.Sqrt((h * h) + (v * v));

			float sin = v / l;
			float desiredRotation = 0;
			if (h > 0)
			{
				desiredRotation = MathHelper.ToRadians(90 * sin);
			}
			else
			{
				desiredRotation = MathHelper.ToRadians(180 - (sin * 90));
			}

			// A speed factor from 1 when not turning down to 0.75 at the full turn rate, so a
			// missile slows in tight turns.
			float spd = 0.75f + (float)(0.25f * ((MainPlayerEntity.MISSILE_MAX_ROTATIONSPEED - Math.Abs(m_TheMissile[index].fRotationSpeed)) / MainPlayerEntity.MISSILE_MAX_ROTATIONSPEED));
			
			float posOffsetX = (float)Math.Cos(m_TheMissile[index].fRotation) * m_TheMissile[index].fSpeed * spd;
			float posOffsetY = (float)Math.Sin(m_TheMissile[index].fRotation) * m_TheMissile[index].fSpeed * spd;
			
			m_TheMissile[index].posSize.X += posOffsetX;
			m_TheMissile[index].posSize.Y += posOffsetY;

			// Speed eases toward 14 by 20% of the gap each update: from rest it goes 2.8, 5.04,
			// 6.83 and so on.
			m_TheMissile[index].fSpeed += 0.2f * (MainPlayerEntity.MISSILE_MAX_SPEED - m_TheMissile[index].fSpeed);


			// Turning: if the heading has passed the wanted angle while still turning the wrong
			// way, the turn speed resets to 0. Otherwise it grows by ALPHA_FREQUENCY times the
			// headroom left below the cap. The clamp and the heading update come after drawing.
			int diffRate = 1;

			// Calibrating Rotation
			if (m_TheMissile[index].fRotation > desiredRotation)
			{
				if (m_TheMissile[index].fRotationSpeed > 0)
				{
					m_TheMissile[index].fRotationSpeed = 0;
				}
				else
				{
					m_TheMissile[index].fRotationSpeed -= ALPHA_FREQUENCY * (MainPlayerEntity.MISSILE_MAX_ROTATIONSPEED - (float)Math.Abs(m_TheMissile[index].fRotationSpeed)) * diffRate;
				}
			}
			else if (m_TheMissile[index].fRotation < desiredRotation)
			{
				if (m_TheMissile[index].fRotationSpeed < 0)
				{
					m_TheMissile[index].fRotationSpeed = 0;
				}
				else
				{
					m_TheMissile[index].fRotationSpeed += ALPHA_FREQUENCY * (MainPlayerEntity.MISSILE_MAX_ROTATIONSPEED - (float)Math.Abs(m_TheMissile[index].fRotationSpeed)) * diffRate;
				}
			}

			//Draw missile trail			
			m_TheMissileTrail[index].UpdateTrail(new Vector2(m_TheMissile[index].posSize.X - posOffsetX,
						 m_TheMissile[index].posSize.Y - posOffsetY), 
						 new Vector2(posOffsetX, posOffsetY), 
						 8 + (2 * (float)(Math.Sin(GlobalDefines.DEGREES_TO_RADIANS((int)(( m_Game.m_GameStats.m_FrameCounter) * 20) % 360)))),false);


			// Drawn about its centre at the current heading, using the frame from the ping-pong
			// animation below.
			Rectangle	srcRect0 = new Rectangle	( (int)m_TheMissile[index].posSize.X, (int)m_TheMissile[index].posSize.Y, (int)m_TheMissile[index].posSize.Z, (int)m_TheMissile[index].posSize.W );
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, srcRect0, m_MissileSrcRects[m_TheMissile[index].frame], Color.White, m_TheMissile[index].fRotation, new Vector2(m_MissileSrcRects[0].Width * 0.5f, m_MissileSrcRects[0].Height * 0.5f), 0, 0);

			m_TheMissile[index].fRotationSpeed = MathHelper.Clamp(m_TheMissile[index].fRotationSpeed, -MainPlayerEntity.MISSILE_MAX_ROTATIONSPEED, MainPlayerEntity.MISSILE_MAX_ROTATIONSPEED);

			m_TheMissile[index].fRotation += m_TheMissile[index].fRotationSpeed;

			// Arrival within 16·scale of the target bursts the missile one step ahead and sends a
			// hit check.
			if (l < (16 * m_fScale))
			{
				m_TheMissile[index].bActive = false;
				Vector4	ExpDstRect = new Vector4(m_TheMissile[index].posSize.X + posOffsetX,
													m_TheMissile[index].posSize.Y + posOffsetY,
													128f, 128f);
				m_Game.m_EnemyManager.AddCollisionCheck(new Vector2(ExpDstRect.X, ExpDstRect.Y), (ushort)EnemyShotsManager.EEnemyShotType.kEnemyShotType_NormalBom, 0);

				m_Game.m_ExplosionManager.ActivateExplosion(ExpDstRect, (ushort)ExplosionManager.EExplosions.kExplosion_GranadeExplosion, false);
			}

			// Every 0.05 s of age the time is added to the lifetime. After 8 s the missile bursts,
			// visual only with no hit check. Otherwise it drops a smoke puff one speed-length
			// behind itself and steps its animation.
			m_TheMissile[index].time += (1/FRAMERATE);
			if (m_TheMissile[index].time >= MISSILE_SMOKE_PARTICLE_FREQUENCY)
			{
				m_TheMissile[index].timeTotal += m_TheMissile[index].time;
				if (m_TheMissile[index].timeTotal >= MISSILE_TOTAL_TIME)
				{
					m_TheMissile[index].bActive = false;
					Vector4	ExpDstRect = new Vector4(m_TheMissile[index].posSize.X + posOffsetX,
														m_TheMissile[index].posSize.Y + posOffsetY,
														128f, 128f);
					
					m_Game.m_ExplosionManager.ActivateExplosion(ExpDstRect, (ushort)ExplosionManager.EExplosions.kExplosion_GranadeExplosion, false);
				}
				else
				{
					m_TheMissile[index].time = 0f;

					posOffset.X = m_TheMissile[index].posSize.X;

					float cos = (float)Math.Cos(m_TheMissile[index].fRotation);
					float sinRot = (float)Math.Sin(m_TheMissile[index].fRotation);

					posOffset.X -= cos * m_TheMissile[index].fSpeed;

					posOffset.Y = m_TheMissile[index].posSize.Y;

					posOffset.Y -= sinRot * m_TheMissile[index].fSpeed;

					posOffset.Z = MISSILE_SMOKE_WIDTH * m_fScale;
					posOffset.W = MISSILE_SMOKE_HEIGHT * m_fScale;
					ActivateSmokeParticle(posOffset, m_TheMissile[index].fRotation);

					// Frames ping-pong 0, 1, 2, 1, 0, 1, 2… Counting up, 3 wraps back to 1 and
					// turns down; counting down, 0 turns to 1 and counts up.
					if (m_TheMissile[index].AnimDirectionPlus == true)
					{
						m_TheMissile[index].frame++;
						if (m_TheMissile[index].frame >= MainPlayerEntity.MISSILE_NUM_FRAMES)
						{
							m_TheMissile[index].frame = 1;
							m_TheMissile[index].AnimDirectionPlus = false;
						}
					}
					else
					{
						if (m_TheMissile[index].frame <= 0)
						{
							m_TheMissile[index].frame = 1;
							m_TheMissile[index].AnimDirectionPlus = true;
						}
						else
						{
							m_TheMissile[index].frame--;
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws one missile smoke puff. It spins 5 + index degrees per update, wobbles 2 px around
		/// its spot, and grows to three times its size by frame 2. Frames 0–2 last 0.05 s and later
		/// ones 0.1 s; after frame 7 the slot is freed. Y bobs by a sine of the puff's X.
		/// </summary>
		public void RenderSmokeParticle(int index)
		{
			m_MissileSmokeParticle[index].fRotation -= MathHelper.ToRadians(5 + index);
						
			float TimeToUpdate = MISSILE_SMOKE_PARTICLE_FREQUENCY;
			if (m_MissileSmokeParticle[index].frame > 2)
			{
				TimeToUpdate *= 2;
			}
			if (m_MissileSmokeParticle[index].time > TimeToUpdate)
			{
				m_MissileSmokeParticle[index].time = 0f;
				m_MissileSmokeParticle[index].frame++;
				if (m_MissileSmokeParticle[index].frame >= MainPlayerEntity.MISSILE_SMOKE_NUM_FRAMES)
				{
					m_MissileSmokeParticle[index].bActive = false;
					return;
				}
			}
			
			float scaleRatio = MathHelper.Clamp(m_MissileSmokeParticle[index].frame/2f, ALPHA_FREQUENCY, 1 );
			Rectangle	dstRect = new Rectangle( (Int32)(m_MissileSmokeParticle[index].posSize.X + (float)Math.Cos(m_MissileSmokeParticle[index].fRotation) * 2),
												(Int32)(m_MissileSmokeParticle[index].posSize.Y + (float)Math.Sin(m_MissileSmokeParticle[index].fRotation) * 2),
												(Int32)m_MissileSmokeParticle[index].posSize.Z , (Int32)m_MissileSmokeParticle[index].posSize.W);
			
			dstRect.Width	+= (Int32)( 2*scaleRatio * dstRect.Width);
			dstRect.Height	+= (Int32)( 2*scaleRatio * dstRect.Height);

			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRect, m_MissileSmokeSrcRects[m_MissileSmokeParticle[index].frame], new Color(1, 1, 1, 1), m_MissileSmokeParticle[index].fRotation, new Vector2(m_MissileSmokeSrcRects[0].Width * 0.5f, m_MissileSmokeSrcRects[0].Height * 0.5f), 0, 0);

			m_MissileSmokeParticle[index].posSize.Y += m_MissileSmokeParticle[index].frame * 0.3f * (float)Math.Sin(MathHelper.ToRadians(m_MissileSmokeParticle[index].posSize.X * 10));

			m_MissileSmokeParticle[index].time += (1/FRAMERATE);
		}

		/// <summary>
		/// Takes the lowest free smoke slot. When all 30 are busy, the puff is dropped.
		/// </summary>
		public void ActivateSmokeParticle(Vector4 v4, float fRotation)
		{
			for (int i = 0; i < MAX_MISSILE_SMOKE_PARTICLE; i++)
			{
				if (m_MissileSmokeParticle[i].bActive == false)
				{
					m_MissileSmokeParticle[i].bActive = true;
					m_MissileSmokeParticle[i].time = 0;
					m_MissileSmokeParticle[i].posSize = v4;
					m_MissileSmokeParticle[i].frame = 0;
					m_MissileSmokeParticle[i].fRotation = fRotation;
					break;
				}
			}
		}

		/// <summary>
		/// Fires a homing missile from the lowest free slot if missile ammo can be charged; with
		/// three missiles already live, nothing is charged. The slot's trail is reset as soon as
		/// the slot is found, before the ammo check. The missile starts at rest, heading right, at
		/// (80, 44)·scale from the legs' corner.
		/// </summary>
		public void LaunchMissile()
		{
			int index = -1;
			for (int i = 0; i < MAX_MISSILE; i++)
			{
				if (m_TheMissile[i].bActive == false)
				{
					index = i;
					m_TheMissileTrail[i].Reset();
					break;
				}
			}
			if ((index != -1) && (m_Game.m_GameStats.DecrementAmmo(GameStats.WEAPON_INDEX_MISSILE)))
			{
				if(m_Game.m_HudManager.m_InstructionBtn[0].uState>=(uint)EVisibility.kControl_Flash0)
					m_Game.m_HudManager.m_InstructionBtn[0].uState=(ushort)EVisibility.kControl_FadeIn;
				
				m_TheMissile[index].bActive = true;
				m_TheMissile[index].time = 0;
				m_TheMissile[index].timeTotal = 0;
				m_TheMissile[index].TargetPosition.X = m_RenderRectCursor.X+(25.0f*m_fScale);
				m_TheMissile[index].TargetPosition.Y = m_RenderRectCursor.Y+(25.0f*m_fScale);
				m_TheMissile[index].posSize.X = m_PosSize.X+(80.0f*m_fScale);
				m_TheMissile[index].posSize.Y = m_PosSize.Y+(44.0f*m_fScale);
				m_TheMissile[index].posSize.Z = (MISSILE_WIDTH*m_fScale);
				m_TheMissile[index].posSize.W = (MISSILE_MAX_SPEED*m_fScale);
				m_TheMissile[index].fSpeed = 0.0f;
				m_TheMissile[index].fRotation = 0.0f;
				m_TheMissile[index].fRotationSpeed = 0.0f;
				m_TheMissile[index].frame = 0;
				m_TheMissile[index].AnimDirectionPlus = true;

				m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Missile);
			}
		}
		
		/// <summary>
		/// Each puff's fRotation field carries its alpha. After its first update a puff advances
		/// one frame per update, fading by 1/16, growing 15% wider and 10% taller, and rising
		/// 0.2·frame px. It is freed after frame 15, about 17 updates in all.
		/// </summary>
		public	void	RenderSmoke2Particles()
		{
			for (int i = MAX_SMOKE2_PARTICLE - 1; i >= 0; i--)
			{
				if ( m_Smoke2Particle[i].bActive	)
				{
					int frame = MathHelper.Clamp(m_Smoke2Particle[i].frame, 0, SMOKE_2_NUM_FRAMES - 1);
					Rectangle	srcRect0 = new Rectangle	( (Int32)m_Smoke2Particle[i].posSize.X, (Int32)m_Smoke2Particle[i].posSize.Y, (Int32)m_Smoke2Particle[i].posSize.Z, (Int32)m_Smoke2Particle[i].posSize.W );
					// Drawn with the alpha as its colour and a spin of alpha·(120 + 20i) degrees,
					// so each slot turns a different amount as it fades.
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, srcRect0, m_Smoke2SrcRects[frame], new Color(1, 1, 1, m_Smoke2Particle[i].fRotation), MathHelper.ToRadians(m_Smoke2Particle[i].fRotation * (120 + (i * 20))), new Vector2(m_Smoke2SrcRects[0].Width * 0.5f, m_Smoke2SrcRects[0].Height * 0.5f), 0, 0);

					m_Smoke2Particle[i].posSize.Y -= 0.2f * m_Smoke2Particle[i].frame;

					if (m_Smoke2Particle[i].time >= 1/FRAMERATE)
					{
						m_Smoke2Particle[i].frame++;
						if (m_Smoke2Particle[i].frame == SMOKE_2_NUM_FRAMES)
						{
							m_Smoke2Particle[i].bActive = false;
						}
						else
						{
							m_Smoke2Particle[i].fRotation = MathHelper.Clamp(1f - (m_Smoke2Particle[i].frame / (float)SMOKE_2_NUM_FRAMES), 0, 1);
							m_Smoke2Particle[i].posSize.Z *= 1.15f;
							m_Smoke2Particle[i].posSize.W *= 1.1f;
							m_Smoke2Particle[i].time = 0;
						}
					}
					m_Smoke2Particle[i].time += (1/FRAMERATE);
				}
			}
		}

		/// <summary>
		/// Starts a puff at the given rectangle in the lowest free of 32 slots, at full alpha. It
		/// is dropped when no slot is free.
		/// </summary>
		public void ActivateSmoke2Particle(Rectangle rct)
		{
			for (int i = 0; i < MAX_SMOKE2_PARTICLE; i++)
			{
				if (m_Smoke2Particle[i].bActive == false)
				{
					m_Smoke2Particle[i].bActive = true;
					m_Smoke2Particle[i].time = 0;
					m_Smoke2Particle[i].posSize = new Vector4(rct.X, rct.Y, rct.Width, rct.Height);
					m_Smoke2Particle[i].frame = 0;
					m_Smoke2Particle[i].fRotation = 1;
					break;
				}
			}
		}

		/// <summary>
		/// Frees a bolt by the slot index its hit check carried.
		/// </summary>
		public void DeactivateSimpleLaser(UInt32 index)
		{
			m_SimpleLaser[index].bActive = false;
		}

		/// <summary>
		/// Moves each bolt along its heading at its speed, minus the layer scroll speed, and sends
		/// a hit check each update: orange for single-barrel bolts (frame 1), blue for double
		/// (frame 0). Bolts expire after 2 s.
		/// </summary>
		public void RenderSimpleLaser()
		{
			Rectangle	srcRect0	= new Rectangle(0, 0, SIMPLELASER_WIDTH, SIMPLELASER_HEIGHT);
			
			Vector2	rotatePoint = new Vector2(SIMPLELASER_WIDTH * 0.5f,SIMPLELASER_HEIGHT * 0.5f);

			m_TimeSinceLastLaser += 1/FRAMERATE;

			for (int i = 0; i < MAX_SIMPLELASER; i++)
			{
				if (m_SimpleLaser[i].bActive)
				{
					srcRect0	=	new Rectangle	( (Int32)m_SimpleLaser[i].posSize.X, (Int32)m_SimpleLaser[i].posSize.Y, (Int32)m_SimpleLaser[i].posSize.Z, (Int32)m_SimpleLaser[i].posSize.W );
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, srcRect0, m_SimpleLaserSrcRects[m_SimpleLaser[i].frame], Color.White, m_SimpleLaser[i].fRotation, rotatePoint, 0, 0);


					m_SimpleLaser[i].posSize.X += ((float)Math.Cos(m_SimpleLaser[i].fRotation) * m_SimpleLaser[i].fSpeed - m_Game.m_ScrollLayersManager.m_fCurrentSpeed);
					m_SimpleLaser[i].posSize.Y += ((float)Math.Sin(m_SimpleLaser[i].fRotation) * m_SimpleLaser[i].fSpeed);

					m_SimpleLaser[i].timeTotal += 1/FRAMERATE;
					if(m_SimpleLaser[i].frame == 1)
					{
						m_Game.m_EnemyManager.AddCollisionCheck(new Vector2(m_SimpleLaser[i].posSize.X, m_SimpleLaser[i].posSize.Y), (ushort)EnemyShotsManager.EEnemyShotType.kEnemyShotType_LaserOrange, (ushort)i);
					}
					else
					{
						m_Game.m_EnemyManager.AddCollisionCheck(new Vector2(m_SimpleLaser[i].posSize.X, m_SimpleLaser[i].posSize.Y), (ushort)EnemyShotsManager.EEnemyShotType.kEnemyShotType_LaserBlue, (ushort)i);
					}
					if (m_SimpleLaser[i].timeTotal > SIMPLELASER_DIE_TIME)
					{
						m_SimpleLaser[i].bActive = false;
					}
				}
			}
		}

		/// <summary>
		/// At most one volley per 0.3 s. Double-laser ammo is tried first, for two bolts; failing
		/// that, single-laser ammo, for one; with neither, nothing fires. The charge is taken
		/// before free slots are sought, and the cooldown reset and sound follow only if a slot was
		/// found.
		/// </summary>
		public void LaunchSimpleLaser()
		{
			if (m_TimeSinceLastLaser > SIMPLELASER_FREQUENCY)
			{
				int TotalBarrels = 2;
				if( !m_Game.m_GameStats.DecrementAmmo(GameStats.WEAPON_INDEX_DOUBLELASER) )
				{
					TotalBarrels	=	0;
					if( m_Game.m_GameStats.DecrementAmmo(GameStats.WEAPON_INDEX_SIMPLELASER) )
					{
						TotalBarrels	 =	1;
					}
				}
				bool bRes	=	false;
				for (int j = 0; j < TotalBarrels; j++)
				{
					int index = -1;
					for (int i = 0; i < MAX_SIMPLELASER; i++)
					{
						if (m_SimpleLaser[i].bActive == false)
						{
							index = i;
							bRes	=	true;
							break;
						}
					}
					
					if (index > -1)
					{
						m_TimeSinceLastLaser = 0;
	
						m_SimpleLaser[index].TargetPosition.X = m_RenderRectCursor.X+(25.0f*m_fScale);
						m_SimpleLaser[index].TargetPosition.Y = m_RenderRectCursor.Y+(25.0f*m_fScale);
						m_SimpleLaser[index].posSize.X = m_PosSize.X+(95.0f*m_fScale);
						m_SimpleLaser[index].posSize.Y = m_PosSize.Y+(44.0f*m_fScale);
	
						float GapX = m_SimpleLaser[index].TargetPosition.X - m_SimpleLaser[index].posSize.X;
						float GapY = m_SimpleLaser[index].TargetPosition.Y - m_SimpleLaser[index].posSize.Y;
	
						float AbsGapY = Math.Abs(GapY);
	
						// The heading is atan(|dy|/dx), signed by dy. The cursor clamp keeps the
						// aim point at least 25·scale right of this spawn point, so dx is
						// positive.
						float fRotation = (float)Math.Atan(AbsGapY / GapX);
						if (GapY < 0)
						{
							fRotation = -fRotation;
						}
	
	
						m_SimpleLaser[index].bActive = true;
						m_SimpleLaser[index].time = 0;
						m_SimpleLaser[index].timeTotal = 0.0f;
						m_SimpleLaser[index].fRotation = fRotation;
						// Frame 1 marks a single-barrel bolt and frame 0 a double.
						m_SimpleLaser[index].frame = (UInt32)(( TotalBarrels == 1 ) ? 1 : 0);
						m_SimpleLaser[index].AnimDirectionPlus = true;
						m_SimpleLaser[index].fSpeed = SIMPLELASER_MAX_SPEED;
	
	
						if( TotalBarrels == 2 )
						{
							m_SimpleLaser[index].posSize.Z = SIMPLELASER_WIDTH;
							m_SimpleLaser[index].posSize.W = SIMPLELASER_HEIGHT;
							// The second barrel's bolt is moved 20 px perpendicular to the
							// heading, toward heading − 90°, so the pair fly side by side.
							if (j == 1)
							{
								float	MoveAmmt	= 20.0f;
								
								float relativeAngle = MathHelper.ToRadians(90.0f);
								m_SimpleLaser[index].posSize.X += (float)Math.Cos(m_SimpleLaser[index].fRotation - relativeAngle) * MoveAmmt;
								m_SimpleLaser[index].posSize.Y += (float)Math.Sin(m_SimpleLaser[index].fRotation - relativeAngle) * MoveAmmt;
							}
						}
						else
						{
							// Single bolts are three-quarter size, 22.5 × 9 before the cast to
							// whole pixels.
							m_SimpleLaser[index].posSize.Z = SIMPLELASER_WIDTH*0.75f;
							m_SimpleLaser[index].posSize.W = SIMPLELASER_HEIGHT*0.75f;
						}
					}
				}
				if( bRes )
				{
					m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Laser1);
				}
			}
		}

		/// <summary>
		/// Called on a hit. Frees the shell and bursts a big explosion 45 plus a random number
		/// times ALPHA_FREQUENCY across.
		/// </summary>
		public void DeactivateBigRound(UInt32 index)
		{
			m_BigRound[index].bActive = false;

			float rnd = m_Game.RandomNumber(100) * ALPHA_FREQUENCY;
			Vector4	ExpDstRect = new Vector4(m_BigRound[index].posSize.X,
												m_BigRound[index].posSize.Y,
												45 + rnd, 45 + rnd);
			m_Game.m_ExplosionManager.ActivateExplosion(ExpDstRect, (ushort)ExplosionManager.EExplosions.kExplosion_BigExplosion, false);
		}

		/// <summary>
		/// Shells fly an arc in a y-up convention: Y decreases by sin(heading)·speed and increases
		/// by fRotationSpeed, which acts as gravity and grows 0.25 per update. Each update the
		/// heading also drops 1.75° and the speed 0.01, tipping the shell down. The shell is drawn
		/// with the negated heading to match the screen's y-down axis.
		/// </summary>
		public void RenderBigRound()
		{
			float _TIME_TO_UPDATE = 1 / FRAMERATE;
			m_TimeSinceLastBigRound += _TIME_TO_UPDATE;
			Rectangle	srcRect0;
			for (int i = 0; i < MAX_BIGROUND; i++)
			{
				if (m_BigRound[i].bActive == true)
				{
					m_BigRound[i].posSize.X += ((float)Math.Cos(m_BigRound[i].fRotation) * m_BigRound[i].fSpeed - m_Game.m_ScrollLayersManager.m_fCurrentSpeed);
					m_BigRound[i].posSize.Y -= ((float)Math.Sin(m_BigRound[i].fRotation) * m_BigRound[i].fSpeed - m_BigRound[i].fRotationSpeed);
					
				
					m_BigRound[i].timeTotal += _TIME_TO_UPDATE;

					
					m_Game.m_EnemyManager.AddCollisionCheck(new Vector2(m_BigRound[i].posSize.X, m_BigRound[i].posSize.Y), (ushort)EnemyShotsManager.EEnemyShotType.kEnemyShotType_BigRoudn, (ushort)i);

					srcRect0 =	new Rectangle	( (Int32)m_BigRound[i].posSize.X, (Int32)m_BigRound[i].posSize.Y, BIGROUND_WIDTH, BIGROUND_HEIGHT );
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, srcRect0, m_BigRoundSrcRect, Color.White, -m_BigRound[i].fRotation, new Vector2(srcRect0.Width * 0.5f, srcRect0.Height * 0.5f), 0, 0);

					// A shell ends silently after 3 s, or with a ground burst at SCREEN_HEIGHT −
					// 12 once it reaches the bottom.
					if (m_BigRound[i].timeTotal > BIGROUND_DIE_TIME)
					{
						m_BigRound[i].bActive = false;
					}
					else if (m_BigRound[i].posSize.Y >= m_Game.m_GameStats.SCREEN_HEIGHT)
					{
						Vector4	ExpDstRect = m_BigRound[i].posSize;
						ExpDstRect.Y = m_Game.m_GameStats.SCREEN_HEIGHT	-	12f;
						ExpDstRect.Z = 64 + m_Game.RandomNumber(7);
						ExpDstRect.W = ExpDstRect.Z;
						m_Game.m_ExplosionManager.ActivateExplosion(ExpDstRect, (ushort)ExplosionManager.EExplosions.kExplosion_BigExplosion, false);

						m_BigRound[i].bActive = false;
					}
					else
					{
						m_BigRound[i].fRotationSpeed += 0.25f;
						m_BigRound[i].fRotation -= MathHelper.ToRadians(1.75f);
						m_BigRound[i].fSpeed -= 0.01f;
					}
				}
			}
		}

		public void LaunchBigRound()
		{
			if (m_TimeSinceLastBigRound > BIGROUND_FREQUENCY)
			{
				bool	bRes			=	false;
				int index = -1;
				for (int i = 0; i < MAX_BIGROUND; i++)
				{
					if (m_BigRound[i].bActive == false)
					{
						index = i;
						break;
					}
				}
				// Ammo slot 6 is charged only once a free slot is found, so with all three shells
				// live no shot is fired and none is charged.
				if( index == -1 || !m_Game.m_GameStats.DecrementAmmo(GameStats.WEAPON_INDEX_BIGROUNDS))
					return;
				if (index > -1)
				{
					bRes	=	true;
					m_TimeSinceLastBigRound = 0;
					m_BigRound[index].TargetPosition.X = m_RenderRectCursor.X+(25.0f*m_fScale);
					m_BigRound[index].TargetPosition.Y = m_RenderRectCursor.Y+(25.0f*m_fScale);
					m_BigRound[index].posSize.X = m_PosSize.X+(95.0f*m_fScale);
					m_BigRound[index].posSize.Y = m_PosSize.Y+(44.0f*m_fScale);

					float GapX = m_BigRound[index].TargetPosition.X - m_BigRound[index].posSize.X;
					// GapY is measured upward (spawn minus target) to match RenderBigRound's y-up
					// motion.
					float GapY = m_BigRound[index].posSize.Y - m_BigRound[index].TargetPosition.Y;

					float AbsGapY = Math.Abs(GapY);

					float fRotation = (float)Math.Atan(AbsGapY / GapX);
					if (GapY < 0)
					{
						fRotation = -fRotation;
					}


					m_BigRound[index].bActive = true;
					m_BigRound[index].time = 0;
					m_BigRound[index].timeTotal = 0;
					m_BigRound[index].fRotation = fRotation;
					m_BigRound[index].frame = 0;
					m_BigRound[index].AnimDirectionPlus = true;
					m_BigRound[index].fSpeed = (BIGROUND_MAX_SPEED*m_fScale);

					// The shell starts 10 px off the aim line toward heading − 90°, at 6·scale
					// speed with no gravity yet.
					float	relativeAngle = 10;

					float relativeAngle180 = MathHelper.ToRadians(90);
					m_BigRound[index].posSize.X += (float)Math.Cos(m_BigRound[index].fRotation - relativeAngle180) * relativeAngle;
					m_BigRound[index].posSize.Y += (float)Math.Sin(m_BigRound[index].fRotation - relativeAngle180) * relativeAngle;
					m_BigRound[index].fRotationSpeed = 0;
				}
				if(bRes)
				{
					m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Howitzer);
				}
			}
		}

		/// <summary>
		/// Plays each spark through four frames 0.05 s apart, from its start frame up to endFrame,
		/// drifting left with the scroll.
		/// </summary>
		public void RenderRicochets()
		{
			Rectangle	dstRect0;
			for (int i = 0; i < MAX_RICOCHETS; i++)
			{
				if (m_RicochetParticle[i].bActive)
				{
					dstRect0 = new Rectangle( (Int32)m_RicochetParticle[i].posSize.X, (Int32)m_RicochetParticle[i].posSize.Y, (Int32)m_RicochetParticle[i].posSize.Z, (Int32)m_RicochetParticle[i].posSize.W );

					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRect0, m_RicochetSrcRects[m_RicochetParticle[i].frame], Color.White);
					m_RicochetParticle[i].time += (1/FRAMERATE);
					if (m_RicochetParticle[i].time > MISSILE_SMOKE_PARTICLE_FREQUENCY)
					{
						m_RicochetParticle[i].time = 0;
						m_RicochetParticle[i].frame++;
						if (m_RicochetParticle[i].frame >= m_RicochetParticle[i].endFrame)
						{
							m_RicochetParticle[i].bActive = false;
						}
					}
					m_RicochetParticle[i].posSize.X -= m_Game.m_ScrollLayersManager.m_fCurrentSpeed;
				}
			}
		}

		/// <summary>
		/// Centres a spark on pos at the cursor's size, in the lowest free of two slots; when both
		/// are busy the spark is dropped. The start frame is 4 × RandomNumber(3) and endFrame is
		/// four past it, so a result of 0, 1 or 2 plays one of the three bursts.
		/// </summary>
		public void AddRicochet(Vector2 pos)
		{
			for (int i = 0; i < MAX_RICOCHETS; i++)
			{
				if (m_RicochetParticle[i].bActive == false)
				{
					m_RicochetParticle[i].bActive = true;
					m_RicochetParticle[i].time = 0;
					m_RicochetParticle[i].posSize = new Vector4(pos.X-(m_RenderRectCursor.Z*0.5f), pos.Y-(m_RenderRectCursor.W*0.5f), m_RenderRectCursor.Z, m_RenderRectCursor.W);
					m_RicochetParticle[i].frame = (UInt16)(m_Game.RandomNumber(3) * 4);
					m_RicochetParticle[i].endFrame = (UInt16)(m_RicochetParticle[i].frame + 4);
					break;
				}
			}
		}
		
		// Hammer of fuck, GUN
		public	void	StartHammerOfFuck()
		{
			// Ammo slot 3 is charged only once the get-ready countdown has ended.
			if( m_HammerOfFuckState > 0 || m_Game.m_HudManager.m_fGetReadyTime < HudManager.GETREADY_TIME || !m_Game.m_GameStats.DecrementAmmo(GameStats.WEAPON_INDEX_HAMMEROFFUCK) )	//Invalid click
				return;
			
			if(m_Game.m_HudManager.m_InstructionBtn[2].uState>=(uint)EVisibility.kControl_Flash0)
				m_Game.m_HudManager.m_InstructionBtn[2].uState=(ushort)EVisibility.kControl_FadeIn;
			
			
			m_Game.m_SoundManager.PlayHammer();
			
			// The beam starts at the cursor rect's left edge, 3·scale long, at 0.3 alpha, with 6.5
			// s on the clock and no speed.
			m_HammerOfFuckState = 1;
			m_HammerOfFuckPosSize = new Vector4(m_RenderRectCursor.X , 0, 12*m_fScale, 3*m_fScale);
			m_fHammerOfFuckAlpha = SIMPLELASER_FREQUENCY;
			m_HammerOfFuckTime = HAMMEROFFUCK_TIME_ALIVE;
			m_fHammerOfFuckXSpeed = m_fHammerOfFuckYSpeed = 0f;
			m_fHammerOfFuckXPos = m_RenderRectCursor.X;
			m_fHammerOfFuckYOffset = 0f;
			m_Game.m_GameStats.bFiring = false;
		}
		
		
		/// <summary>
		/// Runs the beam's state machine and draws it in an additive batch. Each update the beam's
		/// X accelerates 0.4 px toward the cursor centre, capped at ±8, and its width pulses with
		/// the frame counter. State 3 draws a shrinking, fading beam and returns early; states 1
		/// and 2 fall through to the full drawing below.
		/// </summary>
		public	void	UpdateHammerOfFuck()
		{
			if( m_HammerOfFuckState > 0 )
			{				
				m_Game.m_SpriteBatch.End();
				m_Game.m_SpriteBatch.Begin	( SpriteSortMode.Deferred, BlendState.Additive );
				
				float	targX = m_RenderRectCursor.X + 0.5f * m_RenderRectCursor.Z;
				
				if( m_fHammerOfFuckXPos < targX )
					m_fHammerOfFuckXSpeed += 0.4f;
				else
				if( m_fHammerOfFuckXPos > targX )
					m_fHammerOfFuckXSpeed -= 0.4f;
				
				m_fHammerOfFuckXSpeed = MathHelper.Clamp( m_fHammerOfFuckXSpeed, -8f, 8f );
				
				m_HammerOfFuckPosSize.X = m_fHammerOfFuckXPos;
				
				// sin of (frameCounter·20 mod 360) degrees repeats every 18 frames. It drives the
				// width pulse, the alpha shimmer and the second beam's wobble.
				float	fRotateValue = (float)Math.Sin( GlobalDefines.DEGREES_TO_RADIANS( ( m_Game.m_GameStats.m_FrameCounter * 20 ) % 360 ) );
				
				m_HammerOfFuckPosSize.Z = 18 + ( fRotateValue * 6 * m_fScale );
				m_HammerOfFuckPosSize.X -= 0.5f * m_HammerOfFuckPosSize.Z;
						
				switch( m_HammerOfFuckState )
				{

				// State 1: the beam grows 25 px per update until it passes the floor line
				// (SCREEN_HEIGHT − m_VISUAL_FLOOR_HEIGHT + 20), then is pinned there and state 2
				// begins.
				case 1:
					{
						m_fHammerOfFuckXPos += m_fHammerOfFuckXSpeed;
						
						m_fHammerOfFuckAlpha = 0.75f + 0.20f * Math.Abs( fRotateValue );
						
						m_HammerOfFuckPosSize.W += 25;
						
						if( m_HammerOfFuckPosSize.W > m_Game.m_GameStats.SCREEN_HEIGHT - m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT + HEAD_Y_OFFSET )
						{
							m_HammerOfFuckState = 2;
							m_HammerOfFuckPosSize.W = m_Game.m_GameStats.SCREEN_HEIGHT - m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT + HEAD_Y_OFFSET;
						}
					}
					break;
					
				// State 2 runs only while unpaused. The clock runs down, and each update a hit
				// check goes to the centre of the tip. When time or health runs out, the sound
				// stops and state 3 begins at full alpha.
				case 2:
					{
						if(!m_Game.m_GameStats.m_bPaused)
						{
							m_fHammerOfFuckXPos += m_fHammerOfFuckXSpeed;
							
							m_fHammerOfFuckAlpha = 0.75f + 0.20f * Math.Abs( fRotateValue );
							
							// targX is reused for the cursor centre's Y. The tip eases toward it
							// by 0.3 per update, capped at ±4, inside the band from the floor line
							// down to 6·scale above the bottom.
							targX = m_RenderRectCursor.Y + 0.5f * m_RenderRectCursor.W;
							
							if( m_HammerOfFuckPosSize.W < targX )
								m_fHammerOfFuckYSpeed += SIMPLELASER_FREQUENCY;
							else
							if( m_HammerOfFuckPosSize.W > targX )
								m_fHammerOfFuckYSpeed -= SIMPLELASER_FREQUENCY;
							
							m_fHammerOfFuckYSpeed = MathHelper.Clamp( m_fHammerOfFuckYSpeed, -4, 4 );
							
							m_HammerOfFuckPosSize.W += m_fHammerOfFuckYSpeed;
							
							m_HammerOfFuckPosSize.W = MathHelper.Clamp( m_HammerOfFuckPosSize.W,	m_Game.m_GameStats.SCREEN_HEIGHT - m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT, 
																	m_Game.m_GameStats.SCREEN_HEIGHT - 6f * m_fScale);
							m_HammerOfFuckTime -= 1/FRAMERATE;
							
							if( m_HammerOfFuckTime <= 0 || m_Health <= 0 )
							{
								m_Game.m_SoundManager.StopHammer();
								m_HammerOfFuckState = 3;
								m_fHammerOfFuckAlpha = 1f;
							}
							
							Vector2	CollisionPos = new Vector2( m_HammerOfFuckPosSize.X + (m_HammerOfFuckPosSize.Z * 0.5f), m_HammerOfFuckPosSize.W );
							
							m_Game.m_EnemyManager.AddCollisionCheck( CollisionPos, (ushort)EnemyShotsManager.EEnemyShotType.kEnemyShotType_FuckHammer, 0 );
						}
					}
					break;
					
				// State 3: the beam shrinks 10% and fades 0.075 per update, so from alpha 1 it
				// takes 14 updates to reach state 0.
				case 3:
					{
						m_HammerOfFuckPosSize.W *= 0.9f;
						Rectangle	dstCpy = new Rectangle(	(Int32)m_HammerOfFuckPosSize.X, 0,
														(Int32)m_HammerOfFuckPosSize.Z, (Int32)m_HammerOfFuckPosSize.W);
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstCpy, m_HammerOfFuckSrcRects[0],  new Color(1, 1, 1, m_fHammerOfFuckAlpha));
						
						dstCpy.Y += dstCpy.Height;
						dstCpy.Height = (Int32)( 6 * m_fScale );
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstCpy, m_HammerOfFuckSrcRects[1],  new Color(1, 1, 1, m_fHammerOfFuckAlpha));

						m_fHammerOfFuckAlpha -= 0.075f;
						if( m_fHammerOfFuckAlpha <= 0 )
						{
							m_HammerOfFuckState = 0;
						}
						m_Game.m_SpriteBatch.End();
					
						m_Game.m_SpriteBatch.Begin	( SpriteSortMode.Deferred, BlendState.NonPremultiplied );
						return;
					}
				}

				// Render in present position
				Rectangle	dstRect0 = new Rectangle	(	(Int32)m_HammerOfFuckPosSize.X, 0,
														(Int32)m_HammerOfFuckPosSize.Z, (Int32)( m_HammerOfFuckPosSize.W  ) );
														
				// The main beam runs from the top of the screen to the tip, with the 6·scale tip
				// piece drawn just below it.
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRect0, m_HammerOfFuckSrcRects[0],  new Color(1, 1, 1, m_fHammerOfFuckAlpha));

				dstRect0.Y += (Int32)m_HammerOfFuckPosSize.W;
				dstRect0.Height = (Int32)( 6 * m_fScale );
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRect0, m_HammerOfFuckSrcRects[1],  new Color(1, 1, 1, m_fHammerOfFuckAlpha));


				// A narrower 9·scale beam is drawn again, offset right by (5·sin + 5)·scale,
				// anywhere from 0 to 10·scale.
				m_HammerOfFuckPosSize.Z = 9 * m_fScale;
				dstRect0.Width = (Int32)m_HammerOfFuckPosSize.Z;
				float	moveAmmt = ( fRotateValue * 5 + 5 ) * m_fScale;
				m_HammerOfFuckPosSize.X	+=	moveAmmt;
				dstRect0.X += (Int32)moveAmmt;
				Rectangle	dstFinal = new Rectangle	(	(Int32)m_HammerOfFuckPosSize.X, 0,
														(Int32)m_HammerOfFuckPosSize.Z, (Int32)( m_HammerOfFuckPosSize.W ) );
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstFinal, m_HammerOfFuckSrcRects[0],  new Color(1, 1, 1, m_fHammerOfFuckAlpha));
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRect0, m_HammerOfFuckSrcRects[1],  new Color(1, 1, 1, m_fHammerOfFuckAlpha));

				dstRect0.Height = (Int32)( 6 * m_fScale );
				// Segment marks go every 30 px from the scroll offset down to 20 px above the tip,
				// drawn at both the offset and unshifted X. The offset steps 6 per unpaused update
				// through 0–30 and then wraps to 0, so the marks run down the beam.
				for( Int32 i = (Int32)m_fHammerOfFuckYOffset; i < (Int32)m_HammerOfFuckPosSize.W - 20; i += 30 )
				{
					dstRect0.Y = i;
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRect0, m_HammerOfFuckSrcRects[2],  new Color(1, 1, 1, m_fHammerOfFuckAlpha));
					dstRect0.X -= (Int32)moveAmmt;
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, dstRect0, m_HammerOfFuckSrcRects[2],  new Color(1, 1, 1, m_fHammerOfFuckAlpha));
					dstRect0.X += (Int32)moveAmmt;
				}
				if(!m_Game.m_GameStats.m_bPaused)
				{
					m_fHammerOfFuckYOffset += 6;
				}
				if( m_fHammerOfFuckYOffset > 30 )
				{
					m_fHammerOfFuckYOffset = 0;
				}
				// The beam's anchor slides left with the scrolling layers.
				m_fHammerOfFuckXPos -= m_Game.m_ScrollLayersManager.m_fCurrentSpeed;
				
				m_Game.m_SpriteBatch.End();
				m_Game.m_SpriteBatch.Begin	( SpriteSortMode.Deferred, BlendState.NonPremultiplied );
			}
		}
		
		/// <summary>
		/// Zeroing the clock makes a state-2 beam end on its next unpaused update.
		/// </summary>
		public	void	ResetHammerOfFuckTime()
		{
			if( m_HammerOfFuckTime > 0 )
			{
				m_HammerOfFuckTime = 0;
			}
		}
		
		/// <summary>
		/// On unpause the beam sound restarts only if more than 0.25 s remain.
		/// </summary>
		public	void ResumeHammerOfFuckSFX()
		{
			if( m_HammerOfFuckTime > 0.25f )
			{
				m_Game.m_SoundManager.PlayHammer();
			}
		}
		
		/// <summary>
		/// Frees a bullet by the slot index its hit check carried.
		/// </summary>
		public void DeactivateMachineGun(UInt32 index)
		{
			m_MachinegunParticle[index].bActive = false;
		}
		
		/// <summary>
		/// Fires one bullet when the interval has passed and a slot is free. The interval is 0.12 +
		/// 0.07·(3 − GetAmmoSelection(0)) seconds: selection 3 gives 0.12 s and selection 0 gives
		/// 0.33 s. Each shot also restarts the recoil shake and sets State_Shoot.
		/// </summary>
		public	void	AddMachineGunFire()
		{
			int	iAmmoSelection	= 3 - m_Game.m_GameStats.GetAmmoSelection(0);
			if( m_TimeSinceLastMachinegun >= 0.12f + 0.07f* iAmmoSelection)
			{
				for (int i = 0; i < MAX_MACHINEGUNBULLETTS; i++)
				{
					if (m_MachinegunParticle[i].bActive == false)
					{
						m_nRecoilCounter = 0;
						AddState(State_Shoot);

						m_Game.m_SoundManager.PlayMachineGun();

						m_MachinegunParticle[i].bActive = true;
						m_MachinegunParticle[i].fSpeed = 20;
						m_MachinegunParticle[i].TargetPosition.X = m_RenderRectCursor.X+(25.0f*m_fScale);
						m_MachinegunParticle[i].TargetPosition.Y = m_RenderRectCursor.Y+(25.0f*m_fScale);
						m_MachinegunParticle[i].posSize = m_PosSize;
						m_MachinegunParticle[i].posSize.X += 95.0f*m_fScale;
						m_MachinegunParticle[i].posSize.Y += 44.0f*m_fScale;
						m_MachinegunParticle[i].posSize.Z = MainPlayerEntity.MISSILE_MAX_SPEED;	// just to reuse
						m_MachinegunParticle[i].posSize.W = 5;	// just to reuse

						// The aim angle is worked in degrees and converted back to radians. The
						// bullet is then advanced three steps (60 px) along it, so it first
						// appears ahead of the barrel.
						float GapX = m_MachinegunParticle[i].TargetPosition.X - m_MachinegunParticle[i].posSize.X;
						float GapY = m_MachinegunParticle[i].TargetPosition.Y - m_MachinegunParticle[i].posSize.Y;

						float AbsGapY = Math.Abs(GapY);

						double fDegree = GlobalDefines.RADIANS_TO_DEGREES(Math.Atan(AbsGapY / GapX));
						if (GapY < 0)
						{
							fDegree = -fDegree;
						}
						m_MachinegunParticle[i].fRotation = (float)GlobalDefines.DEGREES_TO_RADIANS((fDegree));

						m_TimeSinceLastMachinegun = 0;

						m_MachinegunParticle[i].posSize.X += (float)Math.Cos(m_MachinegunParticle[i].fRotation) * m_MachinegunParticle[i].fSpeed * 3;
						m_MachinegunParticle[i].posSize.Y += (float)Math.Sin(m_MachinegunParticle[i].fRotation) * m_MachinegunParticle[i].fSpeed * 3;

						break;
					}
				}
			}
		}

		/// <summary>
		/// Bullets move 20 px per update along their heading, minus the scroll speed, and are freed
		/// once past the right, top or bottom edge. Otherwise each is drawn from its top-left and
		/// sends a hit check with its slot index.
		/// </summary>
		public void RenderMachineGunFire()
		{
			m_TimeSinceLastMachinegun += 1/FRAMERATE;
			for (int i = 0; i < MAX_MACHINEGUNBULLETTS; i++)
			{
				if (m_MachinegunParticle[i].bActive)
				{
					float cos = (float)Math.Cos(m_MachinegunParticle[i].fRotation) * m_MachinegunParticle[i].fSpeed;
					float sin = (float)Math.Sin(m_MachinegunParticle[i].fRotation) * m_MachinegunParticle[i].fSpeed;
					
					m_MachinegunParticle[i].posSize.X += cos - m_Game.m_ScrollLayersManager.m_fCurrentSpeed;
					m_MachinegunParticle[i].posSize.Y += sin;
					
					if ((m_MachinegunParticle[i].posSize.X > m_Game.m_GameStats.SCREEN_WIDTH) || (m_MachinegunParticle[i].posSize.Y < 0) || (m_MachinegunParticle[i].posSize.Y > m_Game.m_GameStats.SCREEN_HEIGHT))
					{
						m_MachinegunParticle[i].bActive = false;
					}
					else
					{
						Rectangle	srcRect0	= new Rectangle	( (Int32)m_MachinegunParticle[i].posSize.X, (Int32)m_MachinegunParticle[i].posSize.Y, (Int32)m_MachinegunParticle[i].posSize.Z, (Int32)m_MachinegunParticle[i].posSize.W );
						
						m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, srcRect0, m_MachinegunBulletSrcRect, Color.White, m_MachinegunParticle[i].fRotation, new Vector2(0, 0), 0, 1);

						Vector2	CollisionPos	=	new Vector2( m_MachinegunParticle[i].posSize.X, m_MachinegunParticle[i].posSize.Y );

						m_Game.m_EnemyManager.AddCollisionCheck(CollisionPos, (ushort)EnemyShotsManager.EEnemyShotType.kEnemyShotType_MachineGun, (ushort)i);
					}
				}
			}
		}

		// FLAME

		public void RenderFlames()
		{
			// Called from Draw inside the additive batch. Each puff grows 10% per update from
			// 5·scale to a cap of 77·scale (about 29 updates) and slows by 1.25% per update. Only
			// while its alpha is above 0.9, its first 0.82 s, does it send a hit check carrying
			// its current size. It is freed after 1 s.
			m_TimeSinceLastFlame += 1/FRAMERATE;
			
			for (int i = MAX_FLAMES - 1; i >= 0; i--)
			{
				if (m_FlameParticle[i].bActive)
				{
					m_FlameParticle[i].time+=1/FRAMERATE;
					{
						m_FlameParticle[i].posSize.Z *= 1.1f;
						if( m_FlameParticle[i].posSize.Z > 77.0f * m_fScale)
						{
							m_FlameParticle[i].posSize.Z = 77.0f * m_fScale;
						}
					}
					
					
					
					
						m_FlameParticle[i].posSize.W	= m_FlameParticle[i].posSize.Z;	//	dimensions are same for the flame sprite
					

					m_FlameParticle[i].posSize.X += ((float)(Math.Cos(m_FlameParticle[i].fRotation) * m_FlameParticle[i].fSpeed) - m_Game.m_ScrollLayersManager.m_fCurrentSpeed);
					m_FlameParticle[i].posSize.Y += ((float)Math.Sin(m_FlameParticle[i].fRotation) * m_FlameParticle[i].fSpeed + 0);
					
					m_FlameParticle[i].fSpeed	*= 0.9875f;
					
					
					float	myAlpha = 1 - MathHelper.Clamp( m_FlameParticle[i].time - 0.8f, 0, 0.2f) / 0.2f;	//	1 sec  alive, 0.8 sec unchanged, 0.2 sec for fadeout

					Rectangle	srcRect0	 = new Rectangle	((Int32)m_FlameParticle[i].posSize.X, (Int32)m_FlameParticle[i].posSize.Y, (Int32)m_FlameParticle[i].posSize.Z, (Int32)m_FlameParticle[i].posSize.W );
					
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureWalker, srcRect0, m_FlameSrcRect, new Color(1, 1, 1, myAlpha), m_FlameParticle[i].fRotation, new Vector2(m_FlameSrcRect.Width * 0.5f, m_FlameSrcRect.Height * 0.5f), 0, 0);

					if (m_FlameParticle[i].time > 1)
					{
						m_FlameParticle[i].bActive = false;
					}
					else if(myAlpha > 0.9f)
					{
						m_Game.m_EnemyManager.AddCollisionCheck(new Vector2(m_FlameParticle[i].posSize.X, m_FlameParticle[i].posSize.Y), (ushort)EnemyShotsManager.EEnemyShotType.kEnemyShotType_Flame, (ushort)m_FlameParticle[i].posSize.Z);
					}
				}
			}
		}
		
		public void AddFlame()
		{
			// Ammo slot 5 is charged only on calls the 0.05 s cooldown lets through.
			if (m_TimeSinceLastFlame < MISSILE_SMOKE_PARTICLE_FREQUENCY)
				return;

			if( !m_Game.m_GameStats.DecrementAmmo(GameStats.WEAPON_INDEX_FLAMETHROWER))
				return;

			// The charge is taken before a slot is sought; with all 32 puffs live, it buys no
			// flame.
			for (int i = 0; i < MAX_FLAMES; i++)
			{
				if (m_FlameParticle[i].bActive == false)
				{
					m_FlameParticle[i].bActive = true;
					m_FlameParticle[i].time = 0;
					m_FlameParticle[i].fSpeed = 10;
					m_FlameParticle[i].TargetPosition.X = m_RenderRectCursor.X + (25.0f*m_fScale);
					m_FlameParticle[i].TargetPosition.Y = m_RenderRectCursor.Y + (25.0f*m_fScale);
					m_FlameParticle[i].posSize = m_PosSize;
					m_FlameParticle[i].posSize.X += 70.0f*m_fScale;
					m_FlameParticle[i].posSize.Y += 35.2f*m_fScale;
					
					m_FlameParticle[i].posSize.Z = m_FlameParticle[i].posSize.W = 5*m_fScale;

					float GapX = m_FlameParticle[i].TargetPosition.X - m_FlameParticle[i].posSize.X;
					float GapY = m_FlameParticle[i].TargetPosition.Y - m_FlameParticle[i].posSize.Y;

					float AbsGapY = Math.Abs(GapY);

					// fDegree holds radians here, signed by the vertical gap. The cooldown
					// restarts only when a puff spawns.
					float fDegree =  (float)Math.Atan(AbsGapY / GapX);
					if (GapY < 0)
					{
						fDegree = -fDegree;
					}
					m_FlameParticle[i].fRotation = fDegree;

					m_TimeSinceLastFlame = 0;
					break;
				}
			}
		}








		/// <summary>
		/// While the shield is on, all damage goes to the shield instead of health. Otherwise
		/// health drops and the body hit flash is set.
		/// </summary>
		public void DeductHealth(float ammount)
		{
			if(m_bShieldOn) DeductShield(ammount);
				else
			{
				m_Health -= ammount;
				m_fDoHitColor = 1.0f;
			}
		}

		/// <summary>
		/// Shield loss is damage × 2.25 × (1.5 − 0.35·GetAmmoSelection(8)). Selection 0 gives
		/// ×3.375 and selection 2 gives ×1.8, so 10 damage at selection 2 costs 18 shield. Each hit
		/// counts a shield kill. At zero the shield switches off, and Draw then fades it out.
		/// </summary>
		public void DeductShield(float ammount)
		{
			ammount *= m_fShieldDeductionScale;
			m_fDoShieldHit		= 1.0f;
			int	iAmmoSelection	= m_Game.m_GameStats.GetAmmoSelection(8);
			float	fUpgradeScale	=	1.5f - (0.35f*iAmmoSelection);
			m_Game.m_GameStats.m_fShield	-= ammount*fUpgradeScale;
			m_Game.m_GameStats.IncrementWpnKills(GlobalDefines.COLLISIONTYPE_SHIELD);
			if(m_Game.m_GameStats.m_fShield <= 0.0f)
			{
				m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Shield);
				m_Game.m_GameStats.m_fShield	= 0.0f;
				m_bShieldOn	= false;
			}
		}

		public void SetXPos(float x)
		{
			m_PosSize.X = x;
		}

		public void SetCursorPos(Vector2 pt)
		{
			m_CursorPosition = pt;
		}

		public void SetCursorPosShouldBe(Vector2 pt)
		{
		}

		public void UpdateCursorPosition()
		{
		}

		/// <summary>
		/// Resumes the beam sound (only if enough time remains) and the airstrike sound that
		/// OnPause stopped.
		/// </summary>
		public void OnUnPause()
		{
			ResumeHammerOfFuckSFX();
			m_Game.m_SoundManager.ResumeAirstrike();
		}

		/// <summary>
		/// Stops the beam sound and pauses the airstrike sound. The beam and bomb motion also hold
		/// still while GameStats reports a pause.
		/// </summary>
		public void OnPause()
		{
			m_Game.m_SoundManager.StopHammer();
			m_Game.m_SoundManager.PauseAirstrike();
		}
	}
}
