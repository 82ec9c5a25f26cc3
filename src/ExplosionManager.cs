/*
 * Pools, animates and draws sprite explosions and bouncing debris pieces, all taken from one
 * shared effects texture and drawn through the game's sprite batch. ActivateExplosion claims the
 * first free of twenty explosion slots, plays a sound and sizes the effect by type. For the first
 * two types it also scatters debris through ActivateDebris. Each render call both advances and
 * draws: RenderExplosion and RenderDebris step per-object timers by 1/30, scroll objects left with
 * the scroll layers' current speed, and free a slot once its effect ends. Debris slots are split
 * into two halves by whether the spawn point lies above the robot's bottom edge, so each half can
 * be drawn at a different point in the frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Damaged
{
	/// <summary>
	/// One pooled explosion slot. For types 1 and 2, fRotation holds fade progress from 0 to 1 and
	/// posSize.X and Y are the top-left corner. For types 3 to 6, fRotation is the sprite's
	/// rotation and posSize.X and Y are its centre.
	/// </summary>
	public class Explosion
	{
		public float			time;
		public float			fRotation;
		public Vector4			posSize;
		public ushort			type;
		public ushort			frame; //This is here just to keep track of the actual explosion frame
		public bool				bActive;
	}
	
	/// <summary>
	/// One pooled debris piece. posSize holds its centre and square size, and Direction.Y is
	/// positive upward. time counts down toward removal and also sets the fade. fFloorY is the
	/// height at which the piece bounces.
	/// </summary>
	public class DebrisParticle
	{
		public float			time;
		public Vector2			Direction;
		public Vector4			posSize;
		public float			fRotationSpeed;
		public float			fRotation;
		public float			fMass;
		public uint				frameDebris;
		public bool				bActive;
		public float			fFloorY;
	}
		
	public class ExplosionManager
	{
		/// <summary>
		/// Slots are reused, so at most twenty explosions show at once; a further request is
		/// dropped without effect.
		/// </summary>
		public const int		MAX_EXPLOSIONS = 20;
		/// <summary>
		/// The debris pool is split into two halves of 13 slots each; ActivateDebris chooses the
		/// half and RenderHalfDebrisParticles draws each half separately.
		/// </summary>
		const int		MAX_DEBRISPARTICLES = 26;
		const int		MAX_DEBRISPARTICLES_SMOKE = 10;
		const float		DEBRIS_MINSIZE = 6.0f;
		const float		DEBRIS_MAXSIZE = 13.0f;
		
		//Different explosions
		public const int		EXPLOSION_TYPE_1 = 0;
		public const int		EXPLOSION_TYPE_2 = 1;
		public const int		EXPLOSION_TYPE_3 = 2;
		public const int		EXPLOSION_TYPE_4 = 3;
		public const int		EXPLOSION_TYPE_5 = 4;
		public const int		EXPLOSION_TYPE_6 = 5;

		// Explosion looks as the enemies and the robot ask for them; XTRA_BIG + 1 and
		// HELICOPTER_A + 1 are valid types too.
		public const int		XTRA_BIG = EXPLOSION_TYPE_1;
		public const int		HELICOPTER_A = EXPLOSION_TYPE_3;
		public const int		SMALLER = EXPLOSION_TYPE_5;

		public enum EExplosions
		{
			kExplosion_GranadeExplosion = EXPLOSION_TYPE_1,
			kExplosion_WalkerExplosion = EXPLOSION_TYPE_2,
			kExplosion_BigExplosion = EXPLOSION_TYPE_3
		}
		
		//Update frequency
		const float		EXPLOSION_TYPE_1_UPDATEFREQUENCY = 1.0f / 20.0f;
		const float		EXPLOSION_TYPE_2_UPDATEFREQUENCY = 1.0f / 20.0f;
		const float		EXPLOSION_TYPE_3_UPDATEFREQUENCY = 1.0f / 20.0f;
		const float		EXPLOSION_TYPE_4_UPDATEFREQUENCY = 1.0f / 20.0f;
		const float		EXPLOSION_TYPE_5_UPDATEFREQUENCY = 1.0f / 20.0f;
		const float		EXPLOSION_TYPE_6_UPDATEFREQUENCY = 1.0f / 20.0f;
		/// <summary>
		/// Fade step for types 1 and 2 after their last frame; eight steps sum to 1.00008, passing
		/// 1.0, so the slot is freed.
		/// </summary>
		const float		EXPLOSION_ALPHA_FRAMESTEP = 0.12501f;
		/// <summary>
		/// Per-render growth for types 1 and 2: width is re-centred, while height grows downward
		/// only.
		/// </summary>
		const float		EXPLOSION12_SIZE_MULTIPLIER_X = 1.0175f;
		const float		EXPLOSION12_SIZE_MULTIPLIER_Y = 1.02f;
		
		//Frames and SIZES of everything
		const int		EXPLOSION1_NUMFRAMES = 8;
		const int		EXPLOSION1_UV_X = 0;
		const int		EXPLOSION1_UV_Y = 0;
		const int		EXPLOSION1_WIDTH = 64;
		const int		EXPLOSION1_HEIGHT = 64;
		const int		EXPLOSION2_NUMFRAMES = 10;
		const int		EXPLOSION2_UV_X = 0;
		const int		EXPLOSION2_UV_Y = 64;
		const int		EXPLOSION2_WIDTH = 64;
		const int		EXPLOSION2_HEIGHT = 64;
		const int		EXPLOSION3_NUMFRAMES = 14;
		const int		EXPLOSION3_UV_X = 128;
		const int		EXPLOSION3_UV_Y = 128;
		const int		EXPLOSION3_WIDTH = 64;
		const int		EXPLOSION3_HEIGHT = 64;
		const int		EXPLOSION4_NUMFRAMES = 14;
		const int		EXPLOSION4_UV_X = 0;
		const int		EXPLOSION4_UV_Y = 256;
		const int		EXPLOSION4_WIDTH = 64;
		const int		EXPLOSION4_HEIGHT = 64;
		const int		EXPLOSION5_NUMFRAMES = 1;
		const int		EXPLOSION5_UV_X = 257;
		const int		EXPLOSION5_UV_Y = 770;
		const int		EXPLOSION5_WIDTH = 64;
		const int		EXPLOSION5_HEIGHT = 64;
		const int		EXPLOSION6_NUMFRAMES = 1;
		const int		EXPLOSION6_UV_X = 260;
		const int		EXPLOSION6_UV_Y = 834;
		const int		EXPLOSION6_WIDTH = 58;
		const int		EXPLOSION6_HEIGHT = 54;
		const int		DEBRIS_NUMFRAMES = 5;
		const int		DEBRIS_SMOKE_NUMFRAMES = 5;
		
		/// <summary>
		/// Raised by ActivateExplosion and lowered by RenderExplosion each time a slot is freed.
		/// </summary>
		public uint					m_NumActiveExplosions;
		
		Game1						m_Game;
		Explosion[]					m_Explosions = new Explosion[MAX_EXPLOSIONS];
		DebrisParticle[]			m_DebrisParticles = new DebrisParticle[MAX_DEBRISPARTICLES];
		Rectangle[]					m_Explosion1SrcRects = new Rectangle[EXPLOSION1_NUMFRAMES]; // animated explosion 64 x 64
		Rectangle[]					m_Explosion2SrcRects = new Rectangle[EXPLOSION2_NUMFRAMES]; // animated explosion 64 x 64
		Rectangle[]					m_Explosion3SrcRects = new Rectangle[EXPLOSION3_NUMFRAMES]; // animated explosion 64 x 64
		Rectangle[]					m_Explosion4SrcRects = new Rectangle[EXPLOSION4_NUMFRAMES]; // animated explosion 64 x 64
		Rectangle[]					m_Explosion5SrcRects = new Rectangle[EXPLOSION5_NUMFRAMES]; // static explosion 64 x 64
		Rectangle[]					m_Explosion6SrcRects = new Rectangle[EXPLOSION6_NUMFRAMES]; // static explosion 64 x 64
		Rectangle[]					m_DebrisSrcRects = new Rectangle[DEBRIS_NUMFRAMES * DEBRIS_NUMFRAMES]; // debris pieces 16 x 16
		
		public ExplosionManager(Game1 game)
		{
			m_Game = game;
			m_NumActiveExplosions = 0;
			
			for (int i = 0; i < MAX_EXPLOSIONS; i++)
			{
				m_Explosions[i] = new Explosion();
			}
			for (int i = 0; i < MAX_DEBRISPARTICLES; i++)
			{
				m_DebrisParticles[i] = new DebrisParticle();
			}
			
			//set coords for animated explosions
			for (int i = 0; i < EXPLOSION1_NUMFRAMES; i++)
			{
				// Type 1 frames lie in a single row at y 0, with x running from 0 to 448.
				m_Explosion1SrcRects[i] = new Rectangle(i * EXPLOSION1_WIDTH, EXPLOSION1_UV_Y, EXPLOSION1_WIDTH, EXPLOSION1_HEIGHT);
			}
			
			// Frames run left to right and wrap to the next row at x 512; type 2 takes eight
			// frames on row 64 and two on row 128.
			int nextX = EXPLOSION2_UV_X, nextY = EXPLOSION2_UV_Y;
			for (int i = 0; i < EXPLOSION2_NUMFRAMES; i++)
			{
				m_Explosion2SrcRects[i] = new Rectangle(nextX, nextY, EXPLOSION2_WIDTH, EXPLOSION2_HEIGHT);
				nextX += EXPLOSION2_WIDTH;
				if (nextX >= 512)
				{
					nextX = 0;
					nextY += EXPLOSION2_HEIGHT;
				}
			}
			
			// Type 3 starts mid-row: six frames at y 128 from x 128, then eight at y 192.
			nextX = EXPLOSION3_UV_X;
			nextY = EXPLOSION3_UV_Y;
			for (int i = 0; i < EXPLOSION3_NUMFRAMES; i++)
			{
				m_Explosion3SrcRects[i] = new Rectangle(nextX, nextY, EXPLOSION3_WIDTH, EXPLOSION3_HEIGHT);
				nextX += EXPLOSION3_WIDTH;
				if (nextX >= 512)
				{
					nextX = 0;
					nextY += EXPLOSION3_HEIGHT;
				}
			}
			
			// Type 4 takes eight frames at y 256 and six at y 320.
			nextX = EXPLOSION4_UV_X;
			nextY = EXPLOSION4_UV_Y;
			for (int i = 0; i < EXPLOSION4_NUMFRAMES; i++)
			{
				m_Explosion4SrcRects[i] = new Rectangle(nextX, nextY, EXPLOSION4_WIDTH, EXPLOSION4_HEIGHT);
				nextX += EXPLOSION4_WIDTH;
				if (nextX >= 512)
				{
					nextX = 0;
					nextY += EXPLOSION4_HEIGHT;
				}
			}
			
			//Set coords for static explosions
			m_Explosion5SrcRects[0] = new Rectangle(EXPLOSION5_UV_X, EXPLOSION5_UV_Y, EXPLOSION5_WIDTH, EXPLOSION5_HEIGHT);
			m_Explosion6SrcRects[0] = new Rectangle(EXPLOSION6_UV_X, EXPLOSION6_UV_Y, EXPLOSION6_WIDTH, EXPLOSION6_HEIGHT);
			
			// Debris cells are 16 by 16 in a row at y 1008, starting at x 256 because
			// EXPLOSION4_UV_Y is 256; ten cells are laid out side by side.
			Rectangle rct = new Rectangle(EXPLOSION4_UV_Y, 1008, 16, 16);
			for (int i = 0; i < DEBRIS_NUMFRAMES*2; i++)
			{
				m_DebrisSrcRects[i] = rct;
				rct.X += rct.Width;
			}
		}
		
		/// <summary>
		/// Draws only the second debris half (slots 13 to 25), then every active explosion. The
		/// first half is drawn only when RenderHalfDebrisParticles(true) is called. Because
		/// rendering also advances the effects, each should be rendered once per frame.
		/// </summary>
		public void Render()
		{
			RenderHalfDebrisParticles(false);
			
			for (int i = 0; i < MAX_EXPLOSIONS; i++)
			{
				if (m_Explosions[i].bActive)
					RenderExplosion(i);
			}
		}
		
		/// <summary>
		/// True covers slots 0 to 12 and false covers 13 to 25 (26 &gt;&gt; 1 = 13 is the split),
		/// matching how ActivateDebris assigns halves.
		/// </summary>
		public void RenderHalfDebrisParticles(bool bFirstHalf)
		{
			int i = 0;
			int nEnd = MAX_DEBRISPARTICLES;
			if (bFirstHalf)
			{
				nEnd = nEnd >> 1;
			}
			else
				i = nEnd >> 1;
			for (; i < nEnd; i++)
			{
				if (m_DebrisParticles[i].bActive)
					RenderDebris(i);
			}
		}
		
		/// <summary>
		/// Steps one debris piece's physics, draws it, then counts down its life; every call
		/// advances the piece by one step.
		/// </summary>
		public void RenderDebris(int index)
		{
			float speed = m_Game.m_ScrollLayersManager.m_fCurrentSpeed;
			
			// Subtracting the scroll speed keeps the piece fixed relative to the scrolling ground.
			// Y is reduced by Direction.Y because positive vertical speed means upward.
			m_DebrisParticles[index].posSize.X -= speed;
			m_DebrisParticles[index].posSize.X += m_DebrisParticles[index].Direction.X;
			m_DebrisParticles[index].posSize.Y -= m_DebrisParticles[index].Direction.Y;
			
			if (m_DebrisParticles[index].Direction.X != 0)
			{
				if (m_DebrisParticles[index].Direction.X > 0)
				{
					// Horizontal drag grows with mass: a mass of 1 loses about 0.000025 per call.
					// A rightward speed is stopped at zero rather than reversed.
					m_DebrisParticles[index].Direction.X -= m_DebrisParticles[index].fMass * 0.000025f + 0.000000357f;
					if (m_DebrisParticles[index].Direction.X < 0)
					{
						m_DebrisParticles[index].Direction.X = 0;
					}
				}
				else
				{
					m_DebrisParticles[index].Direction.X += m_DebrisParticles[index].fMass * 0.000025f + 0.000000375f;
				}
			}
			
			// Gravity of 0.625 per call applies only while the piece is above its floor.
			if (m_DebrisParticles[index].posSize.Y < m_DebrisParticles[index].fFloorY)
				m_DebrisParticles[index].Direction.Y -= 0.625f;
			m_DebrisParticles[index].fRotation += MathHelper.ToRadians(m_DebrisParticles[index].fRotationSpeed);
			// The spin damping factor works out to 0.9 + 0.05 * mass, so a weightless piece keeps
			// 90% of its spin each call and the heaviest keeps 95%.
			m_DebrisParticles[index].fRotationSpeed = (1.0f - (0.05f * (1.0f - m_DebrisParticles[index].fMass) + 0.05f)) * m_DebrisParticles[index].fRotationSpeed;
			
			// The piece stays fully opaque until its last unit of life, then fades linearly to
			// zero.
			float alpha = MathHelper.Clamp(m_DebrisParticles[index].time, 0, 1);
			Rectangle rct = new Rectangle((int)m_DebrisParticles[index].posSize.X, (int)m_DebrisParticles[index].posSize.Y, (int)m_DebrisParticles[index].posSize.Z, (int)m_DebrisParticles[index].posSize.W);
			// Origin (8, 8) is the centre of the 16-pixel source cell, so posSize.X and Y mark the
			// piece's centre and it spins in place.
			m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rct, m_DebrisSrcRects[m_DebrisParticles[index].frameDebris], new Color(1, 1, 1, alpha),
				                          m_DebrisParticles[index].fRotation, new Vector2(8.0f, 8.0f), SpriteEffects.None, 0);
			
			// On a bounce, vertical speed keeps 32% and turns upward. For example, falling at 10
			// gives 3.2: the piece is placed 1.6 below the floor and rises above it on the next
			// call. Falling at 3.125 or less gives 1.0 or less, which stops the piece entirely.
			if (m_DebrisParticles[index].posSize.Y > m_DebrisParticles[index].fFloorY)
			{
				m_DebrisParticles[index].Direction.X *= 0.5f;
				float val = Math.Abs(m_DebrisParticles[index].Direction.Y) * 0.32f;
				if (val > 1.0f)
				{
					m_DebrisParticles[index].Direction.Y = val;
					m_DebrisParticles[index].fRotationSpeed *= 0.3f;
					m_DebrisParticles[index].posSize.Y = m_DebrisParticles[index].fFloorY + m_DebrisParticles[index].Direction.Y * 0.5f;
				}
				else
				{
					m_DebrisParticles[index].Direction.Y = 0;
					m_DebrisParticles[index].fRotationSpeed = 0;
					m_DebrisParticles[index].Direction.X = 0;
				}
			}
			
			// Life falls by 1/30 per call, so a starting life of 2 to 3 lasts about 60 to 90
			// calls.
			m_DebrisParticles[index].time -= 1.0f / 30.0f;
			
			if (m_DebrisParticles[index].time <= 0)
				m_DebrisParticles[index].bActive = false;
		}
		
		/// <summary>
		/// Scatters 7 + RandomNumber(5) debris pieces from an explosion rectangle (X, Y, width,
		/// height) into free slots of one half of the pool. If that half runs out of free slots,
		/// fewer pieces appear and the other half is not used.
		/// </summary>
		public void ActivateDebris(Vector4 rct)
		{
			int count = 7 + m_Game.RandomNumber(5);
			int i = 0;
			int nEnd = MAX_DEBRISPARTICLES;
			// Spawn points above the robot's bottom edge go to slots 0 to 12 and all others to 13
			// to 25, so each group is drawn by its own RenderHalfDebrisParticles call.
			if (rct.Y < m_Game.m_Robot.m_PosSize.Y + m_Game.m_Robot.m_PosSize.W)
			{
				nEnd = nEnd >> 1;
			}
			else
				i = nEnd >> 1;
			for (; i < nEnd; i++)
			{
				DebrisParticle dp = m_DebrisParticles[i];
				if (!dp.bActive)
				{
					dp.bActive = true;
					// Mass, in steps of 0.001, sets speed, size and life together: lighter pieces
					// fly faster, are smaller and live shorter.
					dp.fMass = 0.001f * m_Game.RandomNumber(1000);
					// Mass 0 gives 3.1 pixels per call sideways and mass 1 gives 0.1; pieces in
					// odd slots fly left, even ones right.
					dp.Direction.X = 3f * (1.0f - dp.fMass) + 0.1f;
					if (i % 2 > 0)
					{
						dp.Direction.X = -dp.Direction.X;
					}
					// Upward launch speed is 3 plus 0.4 per random step.
					dp.Direction.Y = 3 + 0.4f * m_Game.RandomNumber(7);
					dp.fRotation = MathHelper.ToRadians(m_Game.RandomNumber(360));
					dp.fRotationSpeed = 0.1f * m_Game.RandomNumber(400);
					// The slot index cycles the debris picture among five cells.
					dp.frameDebris = (uint)(i % DEBRIS_NUMFRAMES);
					// Pieces start at the horizontal centre. Vertically they sit 10% of the width
					// below the top, plus 0.3 times the width times RandomNumber(100)/100; this
					// offset is scaled by width (Z), not height.
					dp.posSize.X = rct.X + rct.Z * 0.5f;
					dp.posSize.Y = rct.Y + rct.Z * 0.1f + rct.Z * 0.3f * (m_Game.RandomNumber(100) * 0.01f);
					// Pieces are square, sized from 6 at mass 0 toward 13 at mass 1.
					dp.posSize.Z = DEBRIS_MINSIZE + (dp.fMass * (DEBRIS_MAXSIZE - DEBRIS_MINSIZE));
					dp.posSize.W = dp.posSize.Z;
	                // The floor is the explosion's bottom edge, kept at least 5 pixels below the
	                // top of the visual floor band and at most 3 pixels above the screen bottom.
	                dp.fFloorY = MathHelper.Clamp(rct.Y + rct.W, m_Game.m_GameStats.SCREEN_HEIGHT - (m_Game.m_ScrollLayersManager.m_VISUAL_FLOOR_HEIGHT - 5), m_Game.m_GameStats.SCREEN_HEIGHT - 3);
					dp.time = 2.0f + (dp.fMass * 1.0f);
					count--;
					if (count <= 0)
						break;
				}
			}
		}
		
		/// <summary>
		/// Advances and draws one explosion according to its type, scrolling it left with the
		/// ground. A type that finishes frees its slot, decrements m_NumActiveExplosions and
		/// returns before the timer step.
		/// </summary>
		public void RenderExplosion(int index)
		{
			m_Explosions[index].posSize.X -= m_Game.m_ScrollLayersManager.m_fCurrentSpeed;
			
			Rectangle rct;
			
			if (m_Explosions[index].type == EXPLOSION_TYPE_1)
			{
				// Frames advance only before fading begins. Once the last frame (7) is reached it
				// is held and the fade starts; each later call adds 0.12501 to fRotation until it
				// reaches 1.0 and the slot is freed.
				if (m_Explosions[index].time > EXPLOSION_TYPE_1_UPDATEFREQUENCY && m_Explosions[index].fRotation == 0)
				{
					m_Explosions[index].time = 0;
					m_Explosions[index].frame++;
					if (m_Explosions[index].frame >= EXPLOSION1_NUMFRAMES-1)
					{
						m_Explosions[index].frame = EXPLOSION1_NUMFRAMES-1;
						m_Explosions[index].fRotation += EXPLOSION_ALPHA_FRAMESTEP;
					}
				}
				else if (m_Explosions[index].fRotation > 0)
				{
					m_Explosions[index].fRotation += EXPLOSION_ALPHA_FRAMESTEP;
					if (m_Explosions[index].fRotation >= 1.0f)
					{
            m_Explosions[index].bActive = false;
						
						m_NumActiveExplosions--;
						
						return;
					}
				}
				
				// Alpha is 1 minus fade progress, so the held last frame dims to about 0.125
				// before the slot is freed.
				float alpha = MathHelper.Clamp(1.0f - m_Explosions[index].fRotation, 0, 1);
				// For types 1 and 2 no origin is passed, so posSize.X and Y are drawn as the
				// top-left corner.
				rct = new Rectangle((int)(m_Explosions[index].posSize.X), (int)(m_Explosions[index].posSize.Y), (int)(m_Explosions[index].posSize.Z), (int)(m_Explosions[index].posSize.W));
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rct, m_Explosion1SrcRects[m_Explosions[index].frame], new Color(1, 1, 1, alpha));
				
				// Width grows by 1.75% per call and X moves left by half the growth, keeping the
				// explosion centred. For example, a 64-wide explosion becomes 65.12 wide with X
				// shifted 0.56 left. Height grows 2% per call, downward only.
				float offset = m_Explosions[index].posSize.Z;
				m_Explosions[index].posSize.Z *= EXPLOSION12_SIZE_MULTIPLIER_X;
				offset = m_Explosions[index].posSize.Z - offset;
				m_Explosions[index].posSize.X -= offset * 0.5f;
				m_Explosions[index].posSize.W *= EXPLOSION12_SIZE_MULTIPLIER_Y;
			}
			else if (m_Explosions[index].type == EXPLOSION_TYPE_2)
			{
				// Type 2 follows the same cycle as type 1 with last frame 9. The difference is
				// that reaching the last frame returns at once, skipping that call's draw and
				// timer step.
				if (m_Explosions[index].time > EXPLOSION_TYPE_2_UPDATEFREQUENCY && m_Explosions[index].fRotation == 0)
				{
					m_Explosions[index].time = 0;
					m_Explosions[index].frame++;
					if (m_Explosions[index].frame >= EXPLOSION2_NUMFRAMES-1)
					{
						m_Explosions[index].frame = EXPLOSION2_NUMFRAMES-1;
						m_Explosions[index].fRotation += EXPLOSION_ALPHA_FRAMESTEP;
						return;
					}
				}
				else if (m_Explosions[index].fRotation > 0)
				{
					m_Explosions[index].fRotation += EXPLOSION_ALPHA_FRAMESTEP;
					if (m_Explosions[index].fRotation >= 1.0f)
					{
            m_Explosions[index].bActive = false;
						
						m_NumActiveExplosions--;
						
						return;
					}
				}
				
				float alpha = MathHelper.Clamp(1.0f - m_Explosions[index].fRotation, 0, 1);
				rct = new Rectangle((int)(m_Explosions[index].posSize.X), (int)(m_Explosions[index].posSize.Y), (int)(m_Explosions[index].posSize.Z), (int)(m_Explosions[index].posSize.W));
				m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rct, m_Explosion2SrcRects[m_Explosions[index].frame], new Color(1, 1, 1, alpha));
				
				float offset = m_Explosions[index].posSize.Z;
				m_Explosions[index].posSize.Z *= EXPLOSION12_SIZE_MULTIPLIER_X;
				offset = m_Explosions[index].posSize.Z - offset;
				m_Explosions[index].posSize.X -= offset * 0.5f;
				m_Explosions[index].posSize.W *= EXPLOSION12_SIZE_MULTIPLIER_Y;
			}
			else if (m_Explosions[index].type == EXPLOSION_TYPE_3 || m_Explosions[index].type == EXPLOSION_TYPE_4)
			{
				// Types 3 and 4 share one timer and end after frame 13, since both have 14 frames.
				// They have no fade and are drawn at full opacity.
				if (m_Explosions[index].time > EXPLOSION_TYPE_3_UPDATEFREQUENCY)
				{
					m_Explosions[index].time = 0;
					m_Explosions[index].frame++;
					if (m_Explosions[index].frame >= EXPLOSION3_NUMFRAMES)
					{
            m_Explosions[index].bActive = false;
						
						m_NumActiveExplosions--;
						
						return;
					}
				}
				
				// The rise grows with the frame number, from 0.3 pixels per call at frame 1 up to
				// 3.9 at frame 13.
				m_Explosions[index].posSize.Y -= 0.3f * m_Explosions[index].frame;
				rct = new Rectangle((int)(m_Explosions[index].posSize.X), (int)(m_Explosions[index].posSize.Y), (int)(m_Explosions[index].posSize.Z), (int)(m_Explosions[index].posSize.W));
				if (m_Explosions[index].type == EXPLOSION_TYPE_3)
				{
					// An origin at the centre of the 64-pixel source cell places posSize.X and Y
					// at the sprite's centre. The sprite rotates about that point by fRotation,
					// which is set at activation.
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rct, m_Explosion3SrcRects[m_Explosions[index].frame], Color.White,
						                          m_Explosions[index].fRotation, new Vector2(0.5f * m_Explosion3SrcRects[m_Explosions[index].frame].Width, 0.5f * m_Explosion3SrcRects[m_Explosions[index].frame].Height), SpriteEffects.None, 0);
				}
				else
				{
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rct, m_Explosion4SrcRects[m_Explosions[index].frame], Color.White,
						                          m_Explosions[index].fRotation, new Vector2(0.5f * m_Explosion4SrcRects[m_Explosions[index].frame].Width, 0.5f * m_Explosion4SrcRects[m_Explosions[index].frame].Height), SpriteEffects.None, 0);
				}
				
			}
			else if (m_Explosions[index].type == EXPLOSION_TYPE_5 || m_Explosions[index].type == EXPLOSION_TYPE_6)
			{
				// Alpha starts at 1.3, clamped to 1, and drops by 2 per unit of time. At 1/30 per
				// call it goes negative on the 21st call (time 0.667), so the slot is freed after
				// 20 draws.
				float alpha = MathHelper.Clamp(1.3f - m_Explosions[index].time * 2f, -1, 1);
				if (alpha < 0.0f)
				{
          m_Explosions[index].bActive = false;
					
					m_NumActiveExplosions--;
					
					return;
				}
				
				if (m_Explosions[index].type == EXPLOSION_TYPE_6)
				{
					rct = new Rectangle((int)(m_Explosions[index].posSize.X), (int)(m_Explosions[index].posSize.Y), (int)(m_Explosions[index].posSize.Z), (int)(m_Explosions[index].posSize.W));
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rct, m_Explosion6SrcRects[0], new Color(1, 1, 1, alpha),
						                          m_Explosions[index].fRotation, new Vector2(m_Explosion6SrcRects[0].Width * 0.5f, m_Explosion6SrcRects[0].Height * 0.5f), SpriteEffects.None, 0);
					// Type 6 spins faster while it is brighter, by ToRadians(alpha * 0.5) per
					// call.
					m_Explosions[index].fRotation += MathHelper.ToRadians(alpha * 0.5f);
				}
				else
				{
					rct = new Rectangle((int)(m_Explosions[index].posSize.X), (int)(m_Explosions[index].posSize.Y), (int)(m_Explosions[index].posSize.Z), (int)(m_Explosions[index].posSize.W));
					m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rct, m_Explosion5SrcRects[0], new Color(1, 1, 1, alpha),
						                          m_Explosions[index].fRotation, new Vector2(m_Explosion5SrcRects[0].Width * 0.5f, m_Explosion5SrcRects[0].Height * 0.5f), SpriteEffects.None, 0);
					// On odd renders, five small type-6 sprites with a random spread around the
					// explosion are drawn at 5 to 7 pixels across.
					if (m_Explosions[index].frame % 2 > 0)
					{
						for (int i = 0; i < 5; i++)
						{
							// Each offset is RandomNumber of half the size minus a quarter of the
							// size, centring the spread on the explosion.
							float WW = m_Game.RandomNumber((int)(m_Explosions[index].posSize.Z * 0.5f)) - m_Explosions[index].posSize.Z * 0.25f;
							float WH = m_Game.RandomNumber((int)(m_Explosions[index].posSize.W * 0.5f)) - m_Explosions[index].posSize.W * 0.25f;
							rct = new Rectangle((int)(m_Explosions[index].posSize.X + WW), (int)(m_Explosions[index].posSize.Y + WH), (int)(i * 0.5f) + 5, (int)(i * 0.5f) + 5);
							m_Game.m_SpriteBatch.Draw(m_Game.m_TextureEffects, rct, m_Explosion6SrcRects[0], new Color(1, 1, 1, alpha * 0.8f),
								                          m_Explosions[index].fRotation, new Vector2(m_Explosion6SrcRects[0].Width * 0.5f, m_Explosion6SrcRects[0].Height * 0.5f), SpriteEffects.None, 0);
						}
					}
				}
				
				// Types 5 and 6 grow by 0.5 wide and 0.3 high per call. Here frame serves only as
				// a call counter, and on the second call the size also jumps by half.
				m_Explosions[index].posSize.Z += 0.5f;
				m_Explosions[index].posSize.W += 0.3f;
				if (m_Explosions[index].frame++ == 1)
				{
					m_Explosions[index].posSize.Z *= 1.5f;
					m_Explosions[index].posSize.W *= 1.5f;
				}
			}
			
			// This timer advance drives frame changes and fades; finished explosions return before
			// reaching it.
			m_Explosions[index].time += 1.0f / 30.0f;
		}
		
		/// <summary>
		/// Takes the first inactive slot and starts an explosion there; if all twenty slots are
		/// busy nothing happens, not even the sound. rct is X, Y, width, height, and types 3 to 6
		/// then scale it.
		/// </summary>
		public void ActivateExplosion(Vector4 rct, ushort type, bool bUseDebris = true)
		{
			for (int i = 0; i < MAX_EXPLOSIONS; i++)
			{
				if (!m_Explosions[i].bActive)
				{
					// The counter is raised only here; RenderExplosion lowers it when the slot is
					// freed.
					m_NumActiveExplosions++;
					m_Explosions[i].bActive = true;
					m_Explosions[i].time = 0.0f;
					m_Explosions[i].posSize = rct;
					m_Explosions[i].type = type;
					m_Explosions[i].frame = 0;
					m_Explosions[i].fRotation = 0;
					m_Game.m_SoundManager.PlaySound(SoundEnum.kSound_Explosion1);
					switch (type)
					{
						case EXPLOSION_TYPE_1:
							// Debris comes only from types 1 and 2 and uses the rectangle before
							// any scaling.
							if (bUseDebris)
							{
								ActivateDebris(m_Explosions[i].posSize);
							}
							break;
						case EXPLOSION_TYPE_2:
							if (bUseDebris)
							{
								ActivateDebris(m_Explosions[i].posSize);
							}
							break;
						case EXPLOSION_TYPE_3:
							// Type 3 becomes type 4 when RandomNumber(100) returns 50 or more.
							// Both are then scaled by 0.8 plus RandomNumber(400)/1000 and given a
							// random starting rotation.
							if (m_Game.RandomNumber(100) >= 50) m_Explosions[i].type = EXPLOSION_TYPE_4;
							float size = (800 + m_Game.RandomNumber(400)) * 0.001f;
							m_Explosions[i].posSize.Z *= size;
							m_Explosions[i].posSize.W *= size;
							m_Explosions[i].fRotation = m_Game.RandomNumber(360);
							break;
						case EXPLOSION_TYPE_4:
							float size2 = (800 + m_Game.RandomNumber(400)) * 0.001f;
							m_Explosions[i].posSize.Z *= size2;
							m_Explosions[i].posSize.W *= size2;
							m_Explosions[i].fRotation = m_Game.RandomNumber(360);
							break;
						case EXPLOSION_TYPE_5:
						case EXPLOSION_TYPE_6:
							// Types 5 and 6 scale by 0.8 plus RandomNumber(200)/1000, and their
							// random rotation is passed straight to Draw.
							float size3 = (800 + m_Game.RandomNumber(200)) * 0.001f;
							m_Explosions[i].posSize.Z *= size3;
							m_Explosions[i].posSize.W *= size3;
							m_Explosions[i].fRotation = m_Game.RandomNumber(300);
							break;
					}
					break;
				}
			}
		}
	}
}
