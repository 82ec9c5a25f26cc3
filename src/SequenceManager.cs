/*
 * Runs a level's script by stepping through a table of packed 32-bit instruction words, one Update
 * call at a time. InitSequence picks the table for the current level and resets the cursor, clocks
 * and loop state. Update then reads the word at the cursor and tests its flag bits in a fixed
 * order: level end, weather, enemy spawn, mine spawn, then the high-byte opcode. It calls into the
 * game's weather, enemy and scroll managers. Spawns wait on a section clock that gains 1/30 second
 * per call and is compared against millisecond fields. Random, repeat and difficulty words move
 * the cursor by sizes from GetInstructionSize, and a pending jump offset lets a random pick skip
 * the choices after it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Damaged
{  
	/// <summary>
	/// Keeps one cursor into a static instruction table; every spawn and scroll decision for the
	/// running level is made in Update from that cursor and the clocks beside it.
	/// </summary>
	public class SequenceManager
	{
		/// <summary>
		/// InitSequence reads m_Game.m_GameStats.Level, so the game reference must be stored before
		/// it is called.
		/// </summary>
		public SequenceManager( Game1 game )
		{
			m_Game = game;
			InitSequence();
		}
		
		/// <summary>
		/// Resets every cursor, clock and loop field and selects the table for the current level;
		/// it must be called again whenever the level changes, since Update keeps no other link to
		/// the level number.
		/// </summary>
		public void InitSequence()
		{
			// Starts at index 3, so the first three words of every table are never executed as
			// instructions.
			m_CurrentInstruction = 3;
			m_SequenceTimeInSeconds = 0;
			m_fPixelsScrolled = 0;
			m_bGotoRepeat = false;
			m_GotoRepeatNum = 0;
			m_JumpOffset = 0;
			
			// Levels 0 to 5 map to SEQUENCE_1 to SEQUENCE_6; any other value falls back to
			// SEQUENCE_1.
			switch ( m_Game.m_GameStats.Level )
			{
				case 0:
			m_pINSTRUCTION_DATA = SEQUENCE_1;
			break;
				case 1:
			m_pINSTRUCTION_DATA = SEQUENCE_2;
			break;
				case 2:
			m_pINSTRUCTION_DATA = SEQUENCE_3;
			break;
				case 3:
			m_pINSTRUCTION_DATA = SEQUENCE_4;
			break;
				case 4:
			m_pINSTRUCTION_DATA = SEQUENCE_5;
			break;
				case 5:
			m_pINSTRUCTION_DATA = SEQUENCE_6;
			break;
				default:
			m_pINSTRUCTION_DATA = SEQUENCE_1;
			    break;
	
			}
		}
		
		/// <summary>
		/// Handles the instruction at the cursor, and more than one when a mine or difficulty word
		/// recurses. It returns false only when the cursor sits on LEVEL_END and no enemies are
		/// active; every other path returns true, so false marks the end of the level's script.
		/// </summary>
		public bool Update()
		{
			
			// A missing or empty table turns every call into a no-op that reports the level as
			// still running.
			if ( m_pINSTRUCTION_DATA == null || m_pINSTRUCTION_DATA.Count() == 0 )
			{
				return true;
			}

			// The word at the cursor; its flag bits decide which branch below handles it.
			uint executeInstruction = m_pINSTRUCTION_DATA[m_CurrentInstruction];
			
			// The sequence clock runs only after the get-ready time has passed, except that
			// weather words are still processed during get-ready. Each passing call adds a fixed
			// 1/30 second regardless of real elapsed time, so a 500 ms spawn waits about 15 calls.
			if ( m_Game.m_HudManager.m_fGetReadyTime > HudManager.GETREADY_TIME || ( SequenceManager.DATAMASK_WEATHER & executeInstruction ) != 0 )
            {
                m_SequenceTimeInSeconds += 1.0f / 30.0f;
            }
			else
			{
				return true;
			}
			
			// LEVEL_END has every bit set, so it would also match the weather, enemy and mine
			// tests and must be checked first. The cursor stays on it until the enemy manager
			// reports no active enemies.
			if ( executeInstruction == SequenceManager.DATAMASK_LEVEL_END )
			{
				if ( m_Game.m_EnemyManager.GetNumActiveEnemies() == 0 )
					return false;
				return true;
			}
			
			// A weather word is one word long: bits 24-27 select the weather type and the low byte
			// gives the density, so 0x42000010 means type 2 with density 16. Type 0 changes only
			// the target density of the current weather.
			if ( ( SequenceManager.DATAMASK_WEATHER & executeInstruction ) != 0 )
			{
				uint type = executeInstruction & SequenceManager.DATAMASK_WEATHER_TYPE;
				ushort density = (ushort)( executeInstruction & SequenceManager.DATAMASK_WEATHER_DENSITY );
				
				if ( type == 0 )
					m_Game.m_WeatherManager.m_TargetDensity = density;
				else
					m_Game.m_WeatherManager.SetActiveWeather( type, density );
				
				// Advancing through AdjustInstructionWithJumpOffset lets a weather word picked by
				// a random choice still skip the remaining choices.
				m_CurrentInstruction++;
				AdjustInstructionWithJumpOffset();
				
				return true;
			}
			
			// An enemy spawn takes three words. The first is passed whole to SpawnEnemy as the
			// type. The second holds the spawn time in milliseconds in the low 16 bits and the
			// weapon in bits 16-23. The third holds the position.
			if ( ( SequenceManager.DATAMASK_ENEMY_SPAWN & executeInstruction ) != 0 )
			{
				// Times count from the last reset of m_SequenceTimeInSeconds, not from the
				// previous spawn, so a later spawn with a smaller time than its predecessor fires
				// on the very next call. Example: 0x000301F4 waits until 500 ms and spawns with
				// weapon 3.
				uint EnemyTimeInFuture = m_pINSTRUCTION_DATA[m_CurrentInstruction+1] & SequenceManager.DATAMASK_TIME;
				if ( m_SequenceTimeInSeconds*1000 >= EnemyTimeInFuture )
				{
					uint EnemyType = executeInstruction;
					uint Weapon = ( m_pINSTRUCTION_DATA[m_CurrentInstruction+1] & SequenceManager.DATAMASK_WPN_TYPE ) >> 16;
					uint EnemyPosition = m_pINSTRUCTION_DATA[m_CurrentInstruction+2];
	
					// At most one enemy is spawned per call; the next spawn word is examined on
					// the following call.
					m_Game.m_EnemyManager.SpawnEnemy( EnemyType, Weapon, EnemyPosition );
					
					m_CurrentInstruction += NUM_INTEGERS_PER_ENEMY_INSTRUCTION;
					AdjustInstructionWithJumpOffset();
				}
				
				return true;
			}
			
			// A mine spawn also takes three words, but its second word is compared whole as
			// milliseconds, with no time or weapon mask.
			if ( ( SequenceManager.DATAMASK_MINE_SPAWN & executeInstruction ) != 0 )
			{
				uint MineTimeInFuture = m_pINSTRUCTION_DATA[m_CurrentInstruction+1];
				if ( m_SequenceTimeInSeconds*1000 >= MineTimeInFuture )
				{
					uint MineType = executeInstruction;
					uint MinePosition = m_pINSTRUCTION_DATA[m_CurrentInstruction+2];
					
					// Y is stored in bits 12-23 on a 0-320 scale that counts up from the bottom. A
					// stored 160 becomes 0.5 and then SCREEN_HEIGHT/2; 0 becomes the bottom edge
					// and 320 the top.
					float y = SequenceManager.MAP_POS_Y( MinePosition) / 320.0f;
					y = m_Game.m_GameStats.SCREEN_HEIGHT-y*m_Game.m_GameStats.SCREEN_HEIGHT;
					// X is shifted by the screen width so the mine starts past the right edge.
					// With position word 0x000A0010, X is 16 plus the width and Y is half the
					// height.
					Vector2 xy =new Vector2( SequenceManager.MAP_POS_X(MinePosition)+m_Game.m_GameStats.SCREEN_WIDTH, y);
					
					m_Game.m_EnemyManager.ActivateMine( MineType, xy );
					
					m_CurrentInstruction += NUM_INTEGERS_PER_ENEMY_INSTRUCTION;
					AdjustInstructionWithJumpOffset();
					
					// Runs the next instruction in the same call so that several due mines appear
					// together; the nested call also adds another 1/30 second to the clock.
					Update();
				}
				return true;
			}
			
			// All remaining words carry an opcode in the high byte; those bytes never include the
			// enemy, weather or mine flag bits, which is why they reach this switch. A high byte
			// with no case here leaves the cursor where it is.
			switch ( executeInstruction & SequenceManager.DATAMASK_INSTRUCTION )
			{
				// Allows scrolling and waits until the scroll layers have moved the pixel count
				// held in the low 24 bits, counting only while m_FastLayerState is 10. Example:
				// 0x04000100 with a speed of 4 per call advances after 64 counted calls, and it
				// resets the clock so the following spawn times start from zero.
				case SequenceManager.DATAMASK_NEW_SCROLLPART_PIXEL:	
			
				m_Game.m_GameStats.bCanScroll = true;
				if ( m_Game.m_ScrollLayersManager.m_FastLayerState == 10 )
				{
					m_fPixelsScrolled += m_Game.m_ScrollLayersManager.m_fCurrentSpeed;
					float pixelsToScroll = executeInstruction & SequenceManager.DATAMASK_NEW_SCROLLPART_PARAM_MASK;
					if ( m_fPixelsScrolled >= pixelsToScroll )
					{
						m_fPixelsScrolled = 0;
						m_SequenceTimeInSeconds = 0;
						m_CurrentInstruction++;
						AdjustInstructionWithJumpOffset();
					}
				}
				break;
				// Waits at this word until every enemy is gone, then enables scrolling, restarts
				// the clock and moves on. The cursor does not pass this word, so the next group of
				// spawns cannot start while earlier enemies are alive.
				case SequenceManager.DATAMASK_NEW_SEQUENCE_CAN_SCROLL:
				if ( m_Game.m_EnemyManager.GetNumActiveEnemies() <= 0 )
				{
					m_Game.m_GameStats.bCanScroll = true;
					m_SequenceTimeInSeconds = 0;
					m_CurrentInstruction++;
					AdjustInstructionWithJumpOffset();
				}
				break;
				// The same barrier as above, but it leaves scrolling disabled.
				case SequenceManager.DATAMASK_NEW_SEQUENCE_CANT_SCROLL:
				if ( m_Game.m_EnemyManager.GetNumActiveEnemies() <= 0 )
				{
					m_Game.m_GameStats.bCanScroll = false;
					m_SequenceTimeInSeconds = 0;
					m_CurrentInstruction++;
					AdjustInstructionWithJumpOffset();
				}
				break;
				
				// Only advances one word; no pending random jump offset is applied here.
				case SequenceManager.DATAMASK_EXTRA_SAVEPOINT:
				m_CurrentInstruction++;
				break;
				
				// A two-word loop. The first word's low 24 bits give the repeat count N, and the
				// second word's high 16 bits give the jump length in three-word units, counted
				// back from this word. The first arrival arms the loop and jumps back. Each later
				// arrival decrements N and jumps again until N drops below zero, then steps past
				// both words. With N = 2 the body runs four times in total, and it lands on an
				// instruction start only if its words total a multiple of three.
				case SequenceManager.DATAMASK_EXTRA_GOTO_REPEAT:
				uint JumpLength = ( ( m_pINSTRUCTION_DATA[m_CurrentInstruction+1] & 0xFFFF0000 ) >> 16 );
				// Every pass restarts the sequence clock, so spawn times inside the body repeat
				// relative to each pass.
				m_SequenceTimeInSeconds = 0;
				
				// One flag and one counter serve every repeat word in the table, so a repeat word
				// met while a loop is armed continues that loop's count.
				if ( m_bGotoRepeat )
				{
					m_GotoRepeatNum--;
					if ( m_GotoRepeatNum < 0 )
					{
						m_bGotoRepeat = false;
						m_CurrentInstruction += 2;
					}
					else
					{
					m_CurrentInstruction -= JumpLength * NUM_INTEGERS_PER_ENEMY_INSTRUCTION;
					}
				}
				else
				{
					m_bGotoRepeat = true;
					m_GotoRepeatNum = (int)( m_pINSTRUCTION_DATA[m_CurrentInstruction] & SequenceManager.DATAMASK_ALL );	
					m_CurrentInstruction -= JumpLength * NUM_INTEGERS_PER_ENEMY_INSTRUCTION;
				}
				break;
				
				// Picks one of the next N instructions, with N taken from the low 24 bits, and
				// runs only that one. Instructions before the pick are skipped now; the sizes of
				// those after it go into m_JumpOffset and are skipped once the picked instruction
				// advances. Example: N = 3 with sizes 3, 1 and 3 and a pick of 1 moves the cursor
				// 1 + 3 = 4 words onto the one-word choice and sets a jump offset of 3.
				case SequenceManager.DATAMASK_EXTRA_RANDOM:
				uint TotalElements = m_pINSTRUCTION_DATA[m_CurrentInstruction] & SequenceManager.DATAMASK_ALL;
				uint randomElement = 0;
				if ( TotalElements > 1 )
				{
					randomElement = (uint)m_Game.RandomNumber( (int)TotalElements );
				}
				else
				{
					// With zero or one choice the loop below is skipped and the cursor simply
					// moves past this word, so a single choice always runs.
					TotalElements = 0;
				}
				
				// SkipSizeAhead starts at this word's own size and grows by each choice before the
				// pick; IncrementPtr walks the choices to read their sizes.
				uint SkipSizeAhead = GetInstructionSize( m_pINSTRUCTION_DATA[m_CurrentInstruction] );
				uint IncrementPtr = m_CurrentInstruction+SkipSizeAhead;
				// A new pick discards any offset still pending from an earlier random word.
				m_JumpOffset = 0;
				for ( int i = 0; i < TotalElements; ++i )
				{
					uint newSize = GetInstructionSize(m_pINSTRUCTION_DATA[IncrementPtr]);
					IncrementPtr += newSize;
					if ( i > randomElement )
						m_JumpOffset += newSize;
					else if ( i < randomElement )
						SkipSizeAhead += newSize;
				}
				m_CurrentInstruction += SkipSizeAhead;
				
				break;
				
				// Guards exactly one following instruction, which runs only when the game's
				// difficulty is at least the low four bits; 0x18000002 needs difficulty 2 or more.
				case SequenceManager.DATAMASK_EXTRA_DIFFICULTY:
				
				if ( m_Game.m_GameStats.m_Difficulty >= (executeInstruction & SequenceManager.DATAMASK_DIFFICULTY) )
				{
					// Passing the guard steps onto the guarded instruction and runs it in the same
					// call.
					m_CurrentInstruction++;
					return Update();
				}
	
				// A failed guard never skips LEVEL_END; the cursor moves onto it instead.
				if ( m_pINSTRUCTION_DATA[m_CurrentInstruction+1] == SequenceManager.DATAMASK_LEVEL_END )
				{
					m_CurrentInstruction++;
					return Update();
				}

				// Otherwise the guard word and the whole next instruction are skipped; before a
				// three-word enemy this moves the cursor 1 + 3 = 4 words. Each nested Update call
				// also advances the clock by another 1/30 second.
				m_CurrentInstruction += GetInstructionSize(m_pINSTRUCTION_DATA[m_CurrentInstruction+1]) + SequenceManager.NUM_INTEGERS_PER_SINGLE_INSTRUCTION;

				return Update();
			}
			
			// Reached after a switch case that waited or advanced; the level is still running.
			return true;
		}
		
		/// <summary>
		/// Applies and clears the offset left by a random pick, so the choices after the picked
		/// instruction are jumped over exactly once.
		/// </summary>
		private void AdjustInstructionWithJumpOffset()
		{
			if ( m_JumpOffset > 0 )
			{
				m_CurrentInstruction += m_JumpOffset;
				m_JumpOffset = 0;
			}
		}
		
		/// <summary>
		/// Returns how many words the instruction starting with this word occupies. It tests flags
		/// in the same order as Update so each word is classified the same way, and LEVEL_END comes
		/// first because its all-ones value matches every flag.
		/// </summary>
		private uint GetInstructionSize( uint uInstruction )
		{
			if ( uInstruction == DATAMASK_LEVEL_END )
			{
				return 1;
			}
			if ( ( SequenceManager.DATAMASK_WEATHER & uInstruction ) != 0 )
            {
                return 1;
            }
		    if ( ( SequenceManager.DATAMASK_ENEMY_SPAWN & uInstruction ) != 0 )
			{
				return NUM_INTEGERS_PER_ENEMY_INSTRUCTION;
			}

			if ( ( SequenceManager.DATAMASK_MINE_SPAWN & uInstruction ) != 0 )
			{
				return NUM_INTEGERS_PER_ENEMY_INSTRUCTION;
			}

			
			switch ( uInstruction  & SequenceManager.DATAMASK_INSTRUCTION )
			{
				// A repeat word is followed by its jump-length word, so it occupies two words.
				case SequenceManager.DATAMASK_EXTRA_GOTO_REPEAT:
					return NUM_INTEGERS_PER_SINGLE_INSTRUCTION + 1;
				default:
					return NUM_INTEGERS_PER_SINGLE_INSTRUCTION;	
			}
			
		}
		
		/// <summary>
		/// Packs a weapon number into bits 16-23, where Update reads it back with DATAMASK_WPN_TYPE
		/// and a 16-bit shift. 3 becomes 0x00030000, and values above 255 lose their high bits.
		/// </summary>
		public static uint WPN_TYPE( uint type )
		{
			return ( ( type & 255 ) << 16 );
		}
		
		/// <summary>
		/// The low 12 bits, 0 to 4095; mine spawns use it as the pixel offset past the right screen
		/// edge.
		/// </summary>
		public static uint MAP_POS_X( uint data )
		{
			return( data & SequenceManager.DATAMASK_POS_X );
		}
		
		/// <summary>
		/// Bits 12-23 shifted down and read on the SEQUENCE_HEIGHT scale; 0x000A0010 yields 160.
		/// </summary>
		public static uint MAP_POS_Y( uint data )
		{
			return( ( data & SequenceManager.DATAMASK_POS_Y ) >> 12 );
		}
		
		/// <summary>
		/// Reads the same field as MAP_POS_X.
		/// </summary>
		public static uint ENEMY_POS_X( uint data )
		{
			return( data & SequenceManager.DATAMASK_POS_X );
		}
		
		/// <summary>
		/// Works the other way from MAP_POS_Y: it takes the low 12 bits of a value and moves them
		/// up into the DATAMASK_POS_Y field, so 160 becomes 0x000A0000.
		/// </summary>
		public static uint ENEMY_POS_Y( uint data )
		{
			return( ( data & SequenceManager.DATAMASK_POS_X ) << 12 );
		}
		
		
		/// <summary>
		/// Height of the sequence's Y coordinates, which count up from the bottom of the screen.
		/// </summary>
		public const uint SEQUENCE_HEIGHT=						320;
		/// <summary>
		/// The low 24 bits hold an opcode word's parameter, read as the repeat count of a loop and
		/// the choice count of a random word.
		/// </summary>
		public const uint DATAMASK_ALL=					0x00FFFFFF;
		/// <summary>
		/// All bits are set, so it matches the weather, enemy and mine flag tests; Update and
		/// GetInstructionSize compare it for equality before any flag test.
		/// </summary>
		public const uint DATAMASK_LEVEL_END=			0xFFFFFFFF;
		/// <summary>
		/// The high byte selects the opcode in Update's switch.
		/// </summary>
		public const uint DATAMASK_INSTRUCTION=			0xFF000000;

		/// <summary>
		/// Section opcodes; the scroll-part word carries its pixel count in
		/// DATAMASK_NEW_SCROLLPART_PARAM_MASK.
		/// </summary>
		public const uint DATAMASK_NEW_SEQUENCE_CAN_SCROLL=		0x01000000;
		public const uint DATAMASK_NEW_SEQUENCE_CANT_SCROLL=	0x02000000;
		public const uint DATAMASK_NEW_SCROLLPART_PIXEL=		0x04000000;
		public const uint DATAMASK_NEW_SCROLLPART_TIME=			0x08000000;
		public const uint DATAMASK_NEW_SCROLLPART_PARAM_MASK=	0x00FFFFFF;

		/// <summary>
		/// Control opcodes whose high bytes, 0x11 to 0x18, avoid the 0x20, 0x40 and 0x80 bits, so
		/// they are never mistaken for spawn or weather words.
		/// </summary>
		public const uint DATAMASK_EXTRA_SAVEPOINT=		0x11000000;
		public const uint DATAMASK_EXTRA_GOTO_REPEAT=	0x12000000;	
		public const uint DATAMASK_EXTRA_RANDOM=		0x14000000;
		public const uint DATAMASK_EXTRA_DIFFICULTY=	0x18000000;
		
		/// <summary>
		/// Bit 29 marks a three-word enemy spawn.
		/// </summary>
		public const uint DATAMASK_ENEMY_SPAWN=			0x20000000;
		
		/// <summary>
		/// Bit 30 marks a one-word weather instruction; the type sits in bits 24-27 and the density
		/// in the low byte, 0 to 255.
		/// </summary>
		public const uint DATAMASK_WEATHER=				0x40000000;
		public const uint DATAMASK_WEATHER_TYPE=		0x0F000000;
        public const uint DATAMASK_WEATHER_DENSITY=	    0x000000FF;
        
      
		/// <summary>
		/// The difficulty threshold sits in the low four bits of a difficulty guard word.
		/// </summary>
		public const uint DATAMASK_DIFFICULTY=			0x0000000F;
		
		/// <summary>
		/// Bit 31 marks a three-word mine spawn; it is tested after the weather and enemy bits.
		/// </summary>
		public const uint DATAMASK_MINE_SPAWN=			0x80000000;
		
		/// <summary>
		/// The type number sits in the low byte; DATAMASK_ENEMY_POWERUP_1 covers bits 20-23, the
		/// same bits the PARAM_PWRP values use.
		/// </summary>
		public const uint DATAMASK_ENEMY_TYPE=			0x000000FF;
		public const uint DATAMASK_ENEMY_POWERUP_1=		0x00F00000;
		
		public const uint DATAMASK_MINE_TYPE=			0x000000FF;
		
		/// <summary>
		/// Complete difficulty guard words with thresholds 1 and 2.
		/// </summary>
		public const uint MIN_DIFFICULTY_MEDIUM=		0x18000001;
		public const uint MIN_DIFFICULTY_HARD=			0x18000002;
				
		/// <summary>
		/// A four-bit field in bits 8-11 holding one of the LOGIC_ values below, 0 to 9.
		/// </summary>
		public const uint DATAMASK_BEHAVIOR=					0x00000F00;
		public const uint LOGIC_JUSTDRIVE=					0x00000000;
		public const uint LOGIC_DRIVE_PARK=					0x00000100;
		public const uint LOGIC_DRIVE_TURN=					0x00000200;
		public const uint LOGIC_DRIVE_TURN_CIRCLE=				0x00000300;
		public const uint LOGIC_DRIVE_TARGET=					0x00000400;
		
		public const uint LOGIC_STATIC=						0x00000500;
		public const uint LOGIC_JET=						0x00000600;
		public const uint LOGIC_HELICOPTER=					0x00000700;
		public const uint LOGIC_HELICOPTER2=					0x00000800;
		public const uint LOGIC_DRONE=						0x00000900;

		
		/// <summary>
		/// Bit 12, with DIR_LEFT as 0 and DIR_RIGHT as set.
		/// </summary>
		public const uint DATAMASK_DIRECTION=					0x00001000;
		public const uint DIR_LEFT=							0x00000000;
		public const uint DIR_RIGHT=							0x00001000;
		
		/// <summary>
		/// Bit 13, with COLLIDING_NO as 0 and COLLIDING_YES as set.
		/// </summary>
		public const uint DATAMASK_COLLIDING=					0x00002000;
		public const uint COLLIDING_NO=						0x00000000;
		public const uint COLLIDING_YES=						0x00002000;
		
		/// <summary>
		/// Position word layout: X in bits 0-11, Y in bits 12-23 and DATAMASK_POS_TARGET in the top
		/// byte.
		/// </summary>
		public const uint DATAMASK_POS_X=						0x00000FFF;
		public const uint DATAMASK_POS_Y=						0x00FFF000;
		public const uint DATAMASK_POS_TARGET=					0xFF000000;
		
		/// <summary>
		/// The spawn time in milliseconds occupies the low 16 bits of an enemy's second word, so a
		/// spawn can be at most 65535 ms after the last clock reset.
		/// </summary>
		public const uint DATAMASK_TIME=						0x0000FFFF;
		
		/// <summary>
		/// The weapon number sits in bits 16-23 of that same word and is extracted with
		/// WPN_TYPE_SHIFT; NONE and DEFAULT are both zero.
		/// </summary>
		public const uint DATAMASK_WPN_TYPE=					0x00FF0000;
		public const byte WPN_TYPE_SHIFT=						16;
		public const uint WPN_TYPE_NONE=						0x00000000;
		public const uint WPN_TYPE_DEFAULT=					0x00000000;
		
		/// <summary>
		/// Values for bits 20-23 in steps of 0x00100000; FIRST equals RANDOM, and LAST lies one
		/// step past SHIELD_MEDIUM, bounding the list.
		/// </summary>
		public const uint PARAM_PWRP_FIRST=					0x00100000;
		public const uint PARAM_PWRP_RANDOM=					0x00100000;
		public const uint PARAM_PWRP_LASER=					0x00200000;
		public const uint PARAM_PWRP_MISSILE=					0x00300000;
		public const uint PARAM_PWRP_AIRSTRIKE=				0x00400000;
		public const uint PARAM_PWRP_HAMMER=					0x00500000;
		public const uint PARAM_PWRP_DOUBLELASER=				0x00600000;
		public const uint PARAM_PWRP_HEALTH=					0x00700000;
		public const uint PARAM_PWRP_SHIELD=					0x00800000;
		public const uint PARAM_PWRP_FLAMETHROWER=				0x00900000;
		public const uint PARAM_PWRP_BIGROUNDS=				0x00A00000;
		public const uint PARAM_PWRP_DOLLARS=					0x00B00000;
		public const uint PARAM_PWRP_SHIELD_MEDIUM=			0x00C00000;
		public const uint PARAM_PWRP_LAST=					0x00D00000;
		
		/// <summary>
		/// Each mine type word is the mine flag plus a type number 0 to 7 in the low byte, matching
		/// MAX_MINE_TYPES.
		/// </summary>
		public const uint MAX_MINE_TYPES=						8;
		public const uint MINE_TYPE_0=						0x80000000;
		public const uint MINE_TYPE_1=						0x80000001;
		public const uint MINE_TYPE_2=						0x80000002;
		public const uint MINE_TYPE_3=						0x80000003;
		public const uint MINE_TYPE_4=						0x80000004;
		public const uint MINE_TYPE_5=						0x80000005;
		public const uint MINE_TYPE_6=						0x80000006;
		public const uint MINE_TYPE_7=						0x80000007;
		
		/// <summary>
		/// Each enemy type word is the enemy flag plus a type number 0 to 49 in the low byte.
		/// </summary>
		public const uint ENEMY_TYPE_0=						0x20000000;
		public const uint ENEMY_TYPE_1=						0x20000001;
		public const uint ENEMY_TYPE_2=						0x20000002;
		public const uint ENEMY_TYPE_3=						0x20000003;
		public const uint ENEMY_TYPE_4=						0x20000004;
		public const uint ENEMY_TYPE_5=						0x20000005;
		public const uint ENEMY_TYPE_6=						0x20000006;
		public const uint ENEMY_TYPE_7=						0x20000007;
		public const uint ENEMY_TYPE_8=						0x20000008;
		public const uint ENEMY_TYPE_9=						0x20000009;
		public const uint ENEMY_TYPE_10=						0x2000000A;
		public const uint ENEMY_TYPE_11=						0x2000000B;
		public const uint ENEMY_TYPE_12=						0x2000000C;
		public const uint ENEMY_TYPE_13=						0x2000000D;
		public const uint ENEMY_TYPE_14=						0x2000000E;
		public const uint ENEMY_TYPE_15=						0x2000000F;
		public const uint ENEMY_TYPE_16=						0x20000010;
		public const uint ENEMY_TYPE_17=						0x20000011;
		public const uint ENEMY_TYPE_18=						0x20000012;
		public const uint ENEMY_TYPE_19=						0x20000013;
		public const uint ENEMY_TYPE_20=						0x20000014;
		public const uint ENEMY_TYPE_21=						0x20000015;
		public const uint ENEMY_TYPE_22=						0x20000016;
		public const uint ENEMY_TYPE_23=						0x20000017;
		public const uint ENEMY_TYPE_24=						0x20000018;
		public const uint ENEMY_TYPE_25=						0x20000019;
		public const uint ENEMY_TYPE_26=						0x2000001A;
		public const uint ENEMY_TYPE_27=						0x2000001B;
		public const uint ENEMY_TYPE_28=						0x2000001C;
		public const uint ENEMY_TYPE_29=						0x2000001D;
		public const uint ENEMY_TYPE_30=						0x2000001E;
		public const uint ENEMY_TYPE_31=						0x2000001F;
		public const uint ENEMY_TYPE_32=						0x20000020;
		public const uint ENEMY_TYPE_33=						0x20000021;
		public const uint ENEMY_TYPE_34=						0x20000022;
		public const uint ENEMY_TYPE_35=						0x20000023;
		public const uint ENEMY_TYPE_36=						0x20000024;
		public const uint ENEMY_TYPE_37=						0x20000025;
		public const uint ENEMY_TYPE_38=						0x20000026;
		public const uint ENEMY_TYPE_39=						0x20000027;
		public const uint ENEMY_TYPE_40=						0x20000028;
		public const uint ENEMY_TYPE_41=						0x20000029;
		public const uint ENEMY_TYPE_42=						0x2000002A;
		public const uint ENEMY_TYPE_43=						0x2000002B;
		public const uint ENEMY_TYPE_44=						0x2000002C;
		public const uint ENEMY_TYPE_45=						0x2000002D;
		public const uint ENEMY_TYPE_46=						0x2000002E;
		public const uint ENEMY_TYPE_47=						0x2000002F;
		public const uint ENEMY_TYPE_48=						0x20000030;
		public const uint ENEMY_TYPE_49=						0x20000031;
		
		public const int ENEMYTYPE_2NDSHEET=					60;
		
		
		/// <summary>
		/// Index of the current word in m_pINSTRUCTION_DATA; it is unsigned, and every move is made
		/// relative to its current value.
		/// </summary>
		private uint m_CurrentInstruction;
		/// <summary>
		/// Seconds since the last section, scroll-part or loop reset; spawn times are compared
		/// against it in milliseconds.
		/// </summary>
		private float m_SequenceTimeInSeconds;
		private uint[] m_pINSTRUCTION_DATA;
		/// <summary>
		/// Pixels scrolled during the current scroll-part word, reset to zero when that word
		/// completes.
		/// </summary>
		private float m_fPixelsScrolled;
		
		/// <summary>
		/// Loop state for the repeat opcode: whether a loop is armed and how many more jumps
		/// remain.
		/// </summary>
		private bool m_bGotoRepeat;
		private int m_GotoRepeatNum;
		/// <summary>
		/// Words to skip after the instruction picked by a random word; cleared once applied.
		/// </summary>
		private uint m_JumpOffset;
		
		private Game1 m_Game;
		
		/// <summary>
		/// Word counts per instruction kind, used by Update and GetInstructionSize to step the
		/// cursor; mine spawns use the enemy count too.
		/// </summary>
		public const uint NUM_INTEGERS_PER_ENEMY_INSTRUCTION = 3;
		public const uint NUM_INTEGERS_PER_WEATHER_INSTRUCTION = 1;
		public const uint NUM_INTEGERS_PER_SINGLE_INSTRUCTION = 1;
		
		/// <summary>
		/// Level 0 script. The words from index 3 on form the instruction stream, which ends in the
		/// LEVEL_END word.
		/// </summary>
		static readonly uint[] SEQUENCE_1 = {	0x73970001,	0,	1,
												0x0400012C,
												0x02000000,
												0x14000002,
												0x20200100,	0x00000000,	0x0003A191,
												0x20200109,	0x00000000,	0x0003A191,
												0x02000000,
												0x04000096,
												0x02000000,
												0x14000003,
												0x20700105,	0x00000000,	0x0003C1BB,
												0x20700107,	0x00000000,	0x0003C1BB,
												0x2070010C,	0x00000000,	0x0003C1BB,
												0x02000000,
												0x04000032,
												0x01000000,
												0x04000064,
												0x2020254C,	0x00000000,	0x0001B003,
												0x18000001,
												0x2000254C,	0x00000000,	0x00018046,
												0x2080254C,	0x00000000,	0x0001C064,
												0x0400012C,
												0x02000000,
												0x20001300,	0x00000000,	0x00033191,
												0x20000002,	0x000001F4,	0x00001132,
												0x20B00300,	0x00000000,	0x0003119F,
												0x02000000,
												0x2060010A,	0x00000000,	0x000371A0,
												0x2070010B,	0x00000000,	0x00000134,
												0x01000000,
												0x18000001,
												0x80000000,	0x00000000,	0x00017000,
												0x2000254C,	0x00000000,	0x00018088,
												0x18000002,
												0x80000000,	0x00000000,	0x00017054,
												0x2000254C,	0x00000000,	0x00017022,
												0x04000064,
												0x20000104,	0x00000000,	0x00001143,
												0x20100104,	0x000001F4,	0x0003A160,
												0x01000000,
												0x04000032,
												0x02000000,
												0x20800105,	0x00000000,	0x0000011F,
												0x20400108,	0x00000190,	0x0003416C,
												0x01000000,
												0x20700107,	0x00000000,	0x000001BC,
												0x20000108,	0x00000190,	0x000341BC,
												0x04000064,
												0x02000000,
												0x41000040,
												0x20000003,	0x00000000,	0x0000416E,
												0x20001300,	0x00000000,	0x0002D16E,
												0x20201309,	0x000003E8,	0x000341A3,
												0x20000003,	0x00000000,	0x0000016E,
												0x20001300,	0x000007D0,	0x000301A3,
												0x20700003,	0x00000000,	0x0000216E,
												0x02000000,
												0x41000080,
												0x20000000,	0x00000000,	0x00000146,
												0x20200001,	0x00000514,	0x0004215E,
												0x20000003,	0x000007D0,	0x00002114,
												0x01000000,
												0x18000001,
												0x80000000,	0x00000000,	0x00027000,
												0x2000254C,	0x00000000,	0x00017028,
												0x0400012C,
												0x01000000,
												0x20100004,	0x00000000,	0x0004112A,
												0x20000107,	0x000003E8,	0x0003A140,
												0x20000105,	0x000005DC,	0x0003C17D,
												0x2000000B,	0x000007D0,	0x00003141,
												0x02000000,
												0x20001001,	0x00000000,	0x0000508E,
												0x20000105,	0x00000000,	0x0003A0A2,
												0x20000106,	0x000003E8,	0x0003B147,
												0x20901001,	0x00000000,	0x0000508E,
												0x01000000,
												0x04000096,
												0x40000000,
												0x02000000,
												0x20201300,	0x00000000,	0x0002A17C,
												0x20700300,	0x00000000,	0x00031005,
												0x18000001,
												0x2000011E,	0x000007D0,	0x00040157,
												0x18000002,
												0x2000011E,	0x00000000,	0x000030FF,
												0x01000000,
												0x20600028,	0x00000000,	0x000FB1A7,
												0x20000028,	0x000006A4,	0x000E61A7,
												0x20000028,	0x00000DAC,	0x000F71A7,
												0x2070004B,	0x0000157C,	0x00000000,
												0x04000096,
												0x02000000,
												0x2000011E,	0x00000000,	0x00040139,
												0x18000001,
												0x2000011E,	0x00000320,	0x000030FF,
												0x18000002,
												0x2000011E,	0x0000060E,	0x0000517C,
												0x18000002,
												0x2080011E,	0x00000960,	0x0003C1A9,
												0xFFFFFFFF											// END
		};
												
		/// <summary>
		/// Level 1 script, in the same format.
		/// </summary>
		static readonly uint[] SEQUENCE_2 = {	0x73970001,	0,	2,
												0x02000000,
												0x0400012C,
												0x02000000,
												0x18000001,
												0x80600000,	0x00000000,	0x00016000,
												0x2000254C,	0x00000000,	0x0000F020,
												0x04000064,
												0x20000105,	0x00000000,	0x0003A156,
												0x20700106,	0x00000000,	0x00005117,
												0x02000000,
												0x04000064,
												0x02000000,
												0x20001309,	0x00000000,	0x0003A191,
												0x20000009,	0x000001F4,	0x00005191,
												0x20400004,	0x000007D0,	0x000031BE,
												0x02000000,
												0x040000A0,
												0x02000000,
												0x20000105,	0x00000000,	0x0003C12C,
												0x20000106,	0x00000000,	0x0000312C,
												0x20000107,	0x000005DC,	0x0003C1BE,
												0x20000108,	0x000007D0,	0x000031BE,
												0x02000000,
												0x04000064,
												0x02000000,
												0x20800728,	0x00000000,	0x00028000,
												0x04000064,
												0x02000000,
												0x2010030D,	0x00000000,	0x0002E17C,
												0x2000010E,	0x000001F4,	0x00038119,
												0x2000010F,	0x000005DC,	0x0000712F,
												0x80400000,	0x00000000,	0x0001401E,
												0x18000001,
												0x80000000,	0x00000000,	0x0001403C,
												0x18000001,
												0x80000000,	0x00000000,	0x0001405A,
												0x18000002,
												0x80200000,	0x00000000,	0x00014078,
												0x18000002,
												0x80000001,	0x00000000,	0x00014096,
												0x040000C8,
												0x20000028,	0x00000000,	0x000FB1A7,
												0x20300029,	0x000006A4,	0x000E61A7,
												0x20B00028,	0x00000DAC,	0x000F71A7,
												0x2070004A,	0x0000157C,	0x00000000,
												0x0400015E,
												0x80000001,	0x00000000,	0x0001401E,
												0x18000001,
												0x80000001,	0x00000000,	0x0001405A,
												0x18000002,
												0x80000001,	0x00000000,	0x00014096,
												0x04000190,
												0x20A00729,	0x00000000,	0x0001E12C,
												0x80000000,	0x00000000,	0x00016000,
												0x18000001,
												0x80000001,	0x00000000,	0x0001401E,
												0x18000001,
												0x80000000,	0x00000000,	0x0001603C,
												0x18000002,
												0x80000001,	0x00000000,	0x0001405A,
												0x18000002,
												0x80000000,	0x00000000,	0x00016078,
												0x18000001,
												0x80000001,	0x00000000,	0x00014096,
												0x18000001,
												0x80000000,	0x00000000,	0x000160B4,
												0x18000002,
												0x80000001,	0x00000000,	0x000140D2,
												0x18000002,
												0x80000000,	0x00000000,	0x000160F0,
												0x040001F4,
												0x02000000,
												0x20500107,	0x00000000,	0x0003D172,
												0x20000108,	0x00000000,	0x0000413D,
												0x04000078,
												0x02000000,
												0x2030011E,	0x000003E8,	0x0004B000,
												0x2000011E,	0x00000000,	0x0000A000,
												0x20100649,	0x00000000,	0x000C80F0,
												0x20800300,	0x00000000,	0x000370F0,
												0x20700300,	0x000003E8,	0x0000F0A0,
												0xFFFFFFFF											// END
		};

		/// <summary>
		/// Level 2 script, in the same format.
		/// </summary>
		static readonly uint[] SEQUENCE_3 = {	0x73970001,	0,	3,
												0x02000000,
												0x0400012C,
												0x02000000,
												0x20600110,	0x00000000,	0x0000A158,
												0x0400012C,
												0x02000000,
												0x20000300,	0x00000000,	0x0002D009,
												0x20000309,	0x000005DC,	0x0003801E,
												0x20000310,	0x000007D0,	0x0002B024,
												0x20000310,	0x00000DAC,	0x0002A011,
												0x02000000,
												0x20000112,	0x00000000,	0x000020FB,
												0x20000111,	0x00000000,	0x0003A121,
												0x02000000,
												0x04000064,
												0x02000000,
												0x20000114,	0x00000000,	0x000050EC,
												0x20700113,	0x00000000,	0x0003515B,
												0x02000000,
												0x42000020,
												0x040000C8,
												0x42000060,
												0x02000000,
												0x20600001,	0x00000000,	0x0000716D,
												0x20800002,	0x00000320,	0x00008179,
												0x20A00110,	0x00000000,	0x00036187,
												0x040000C8,
												0x02000000,
												0x20000111,	0x00000000,	0x000330F8,
												0x20000009,	0x00000000,	0x00000000,
												0x2000010E,	0x000005DC,	0x00004161,
												0x02000000,
												0x42000040,
												0x040000C8,
												0x01000000,
												0x20000028,	0x00000000,	0x000E215F,
												0x20000028,	0x0000076C,	0x0011715A,
												0x20000029,	0x000012C0,	0x000F3160,
												0x20300728,	0x00000ED8,	0x00060007,
												0x02000000,
												0x20000112,	0x00000000,	0x000300B5,
												0x20000113,	0x00000514,	0x00035144,
												0x20B00025,	0x00000000,	0x0000E167,
												0x20000002,	0x00000BB8,	0x0000E170,
												0xFFFFFFFF											// END
		};

		/// <summary>
		/// Level 3 script, in the same format.
		/// </summary>
		static readonly uint[] SEQUENCE_4 = {	0x73970001,	0,	4,
												0x0400012C,
												0x2000011F,	0x00000000,	0x00000114,
												0x20000001,	0x00000514,	0x0004215E,
												0x20000120,	0x000007D0,	0x00002146,
												0x0400012C,
												0x80000000,	0x00000000,	0x000271E0,
												0x01000000,
												0x20100004,	0x00000000,	0x0004112A,
												0x20000105,	0x000005DC,	0x0003C17D,
												0x20000107,	0x00000640,	0x00000140,
												0x2000000B,	0x00000514,	0x00036141,
												0x01000000,
												0x18000001,
												0x80000000,	0x00000000,	0x00017000,
												0x2000254C,	0x00000000,	0x00018088,
												0x18000002,
												0x80000000,	0x00000000,	0x00017054,
												0x2000254C,	0x00000000,	0x00017022,
												0x04000064,
												0x02000000,
												0x20101300,	0x00000000,	0x0002A17C,
												0x20100300,	0x00000000,	0x00031005,
												0x2000011E,	0x000007D0,	0x00040157,
												0x2000011E,	0x00000000,	0x000030FF,
												0x80400000,	0x00000000,	0x0001401E,
												0x18000001,
												0x80000000,	0x00000000,	0x0001403C,
												0x18000001,
												0x80000000,	0x00000000,	0x0001405A,
												0x18000002,
												0x80200000,	0x00000000,	0x00014078,
												0x18000002,
												0x80000001,	0x00000000,	0x00014096,
												0x040000C8,
												0x80000001,	0x00000000,	0x0001401E,
												0x18000001,
												0x80000001,	0x00000000,	0x0001405A,
												0x18000002,
												0x80000001,	0x00000000,	0x00014096,
												0x04000190,
												0x02000000,
												0x20000116,	0x000003E8,	0x0003A12C,
												0x20000117,	0x000007D0,	0x0000314B,
												0x02000000,
												0x040000FA,
												0x02000000,
												0x20000118,	0x000003E8,	0x0003A12C,
												0x20000119,	0x000005DC,	0x0003917D,
												0x2000011A,	0x000007D0,	0x0000314B,
												0x0400012C,
												0xFFFFFFFF											// END
		};

		/// <summary>
		/// Level 4 script, in the same format.
		/// </summary>
		static readonly uint[] SEQUENCE_5 = {	0x73970001,	0,	5,
												0x0400012C,
												0x20000000,	0x00000000,	0x00000146,
												0x20000001,	0x00000514,	0x0004215E,
												0x20000003,	0x000007D0,	0x00002114,
												0x0400012C,
												0x80000000,	0x00000000,	0x000271E0,
												0x01000000,
												0x20100004,	0x00000000,	0x0004112A,
												0x20000105,	0x000005DC,	0x0003C17D,
												0x20000107,	0x00000640,	0x00000140,
												0x2000000B,	0x00000514,	0x00036141,
												0x02000000,
												0x20101300,	0x00000000,	0x0002A17C,
												0x20100300,	0x00000000,	0x00031005,
												0x2000011E,	0x000007D0,	0x00040157,
												0x2000011E,	0x00000000,	0x000030FF,
												0xFFFFFFFF											// END
		};

		/// <summary>
		/// Level 5 script; from index 3 on it holds the same words as SEQUENCE_5.
		/// </summary>
		static readonly uint[] SEQUENCE_6 = {	0x73970001,	0,	6,
												0x0400012C,
												0x20000000,	0x00000000,	0x00000146,
												0x20000001,	0x00000514,	0x0004215E,
												0x20000003,	0x000007D0,	0x00002114,
												0x0400012C,
												0x80000000,	0x00000000,	0x000271E0,
												0x01000000,
												0x20100004,	0x00000000,	0x0004112A,
												0x20000105,	0x000005DC,	0x0003C17D,
												0x20000107,	0x00000640,	0x00000140,
												0x2000000B,	0x00000514,	0x00036141,
												0x02000000,
												0x20101300,	0x00000000,	0x0002A17C,
												0x20100300,	0x00000000,	0x00031005,
												0x2000011E,	0x000007D0,	0x00040157,
												0x2000011E,	0x00000000,	0x000030FF,
												0xFFFFFFFF											// END
		};
	}
}
