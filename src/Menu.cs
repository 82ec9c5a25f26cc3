/*
 * Defines shared numbering for sound effects, enemy shot kinds, options-screen button frames and
 * options pages, plus a plain value type holding one missile's state; none of it carries behavior.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Damaged
{
	public enum SoundEnum
	{
		kSound_MenuSelect = 0,
		kSound_Walk,
		kSound_Fire,
		kSound_Overheat,
		kSound_Explosion1,
		kSound_Missile,
		kSound_Laser1,
		kSound_PowerupCollect,
		kSound_Shield,
		kSound_Howitzer,
		kSound_ButtonBeep,
		/// <summary>
		/// Members count up from zero, so this last one equals the number of sounds (11) and can
		/// size arrays or bound loops.
		/// </summary>
		kNumSounds
	}

	public enum ShotTypeEnum
	{
		ENEMYSHOTTYPE_SIMPLETRAJECTORY,
		ENEMYSHOTTYPE_STRAIGHTSMOKE,
		ENEMYSHOTTYPE_STRAIGHT,
		ENEMYSHOTTYPE_ROCKETVEHICLE,
		ENEMYSHOTTYPE_FIRSTUPTHENDOWN_A,
		ENEMYSHOTTYPE_GREENLASER,
		ENEMYSHOTTYPE_SIMPLELASER
	}


	public enum OptionFrames
	{
		BTN_FRAME_SLIDER_BTN, 
		BTN_FRAME_SLIDER_BAR_LEFT, 
		BTN_FRAME_SLIDER_BAR_RIGHT, 
		BTN_FRAME_SLIDER_BAR_UNFILLED, 
		BTN_FRAME_SLIDER_BAR_FILLED,
		BTN_FRAME_CROSS_OFF, 
		BTN_FRAME_CROSS_ON, 
		BTN_FRAME_CALIBRATE_LEFT, 
		BTN_FRAME_CALIBRATE_CENTER, 
		BTN_FRAME_CALIBRATE_RIGHT, 
		BTN_FRAME_NEXTPAGE, 
		BTN_FRAME_PREVPAGE,
		/// <summary>
		/// Frame count sentinel, equal to 12 by the same zero-based counting.
		/// </summary>
		BTN_FRAME_OPTIONS_NUMFRAMES
	}

	public enum OptionsPage
	{
		OPTIONSPAGE_SOUND, 
		OPTIONSPAGE_CONTROLS, 
		OPTIONSPAGE_ADDITIONAL,
		/// <summary>
		/// Page count sentinel, equal to 3.
		/// </summary>
		OPTIONSPAGE_NUM
	}


	/// <summary>
	/// As a struct, assigning or passing it copies every field, so edits to a copy never reach the
	/// original.
	/// </summary>
	public struct TheMissile
	{
		public float time;
		public float timeTotal;
		public float timeEnd;
		public Vector2 TargetPosition;
		public Vector4 posSize;
		public float fSpeed;
		public float fRotationSpeed;
		public float fRotation;
		public UInt32 frame;
		public UInt16 type;
		public bool bActive, AnimDirectionPlus;
	}
}
