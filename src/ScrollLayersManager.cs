/*
 * Draws a scrolling level backdrop from one texture in three layers: a far band, a floor strip and
 * a row of foreground tiles. The layers move at half, full and three-quarter speed. The
 * constructor runs InitLevel, which calls SetLevelData first; that picks the level's texture
 * regions and scales them to the screen. InitLevel then cuts the foreground tiles out of the
 * texture and lays out five foreground slots. Each Draw call works out the scroll speed, pushes
 * the robot back by it, draws the layers and advances them. Draw ends and restarts the caller's
 * SpriteBatch partway through.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Damaged
{
    // --
    public class ScrollLayersManager : LocalizedStrings
    {
        // --
        const int         MAIN_BG_TEXTURE_WIDTH                 = 1024;
        /// <summary>
        /// The level texture is taken as 1024 by 1024 pixels; InitLevel starts a new row of
        /// foreground tiles when the running x reaches the width.
        /// </summary>
        const int         MAIN_BG_TEXTURE_HEIGHT                = 1024;

        // --
        const int         MAIN_BG_TEXTURE_NUM_ROWS_LEVEL_1      = 2;
        const int         MAIN_BG_TEXTURE_NUM_ROWS_LEVEL_2      = 2;
        const int         MAIN_BG_TEXTURE_NUM_ROWS_LEVEL_3      = 4;
        const int         MAIN_BG_TEXTURE_NUM_ROWS_LEVEL_4      = 4;
        const int         MAIN_BG_TEXTURE_NUM_ROWS_LEVEL_5      = 4;
        const int         MAIN_BG_TEXTURE_NUM_ROWS_LEVEL_6      = 4;

        // --
        const int         MAIN_BG_TILE_NUMFRAMES_LEVEL_1        = 6;
        /// <summary>
        /// InitLevel reads this many entries from the level's tile-width array. Levels 1 and 2 use
        /// 6 and 8, the lengths of their own arrays, and levels 3 to 6 use 4 with the four-entry
        /// Level_3_Tiles.
        /// </summary>
        const int         MAIN_BG_TILE_NUMFRAMES_LEVEL_2        = 8;
        const int         MAIN_BG_TILE_NUMFRAMES_LEVEL_3        = 4;
        const int         MAIN_BG_TILE_NUMFRAMES_LEVEL_4        = 4;
        const int         MAIN_BG_TILE_NUMFRAMES_LEVEL_5        = 4;
        const int         MAIN_BG_TILE_NUMFRAMES_LEVEL_6        = 4;

        // --
        const float       MAIN_BG_FURTHEST_X_LEVEL_1            = 0 ;  
        /// <summary>
        /// Source x, y and width in texture pixels of the far band; its height is set per level in
        /// SetLevelData.
        /// </summary>
        const float       MAIN_BG_FURTHEST_Y_LEVEL_1            = 490 ; 
        const float       MAIN_BG_FURTHEST_WIDTH_LEVEL_1        = 400;
        

        const float       MAIN_BG_FURTHEST_X_LEVEL_2            = 563;  
        const float       MAIN_BG_FURTHEST_Y_LEVEL_2            = 735; 
        const float       MAIN_BG_FURTHEST_WIDTH_LEVEL_2        = 461;

        const float       MAIN_BG_FURTHEST_X_LEVEL_3            = 0;
        const float       MAIN_BG_FURTHEST_Y_LEVEL_3            = 912;
        const float       MAIN_BG_FURTHEST_WIDTH_LEVEL_3        = 464;

        const float       MAIN_BG_FURTHEST_X_LEVEL_4            = 0;
        const float       MAIN_BG_FURTHEST_Y_LEVEL_4            = 912;
        const float       MAIN_BG_FURTHEST_WIDTH_LEVEL_4        = 464;

        const float       MAIN_BG_FURTHEST_X_LEVEL_5            = 0;
        const float       MAIN_BG_FURTHEST_Y_LEVEL_5            = 912;
        const float       MAIN_BG_FURTHEST_WIDTH_LEVEL_5        = 464;

        const float       MAIN_BG_FURTHEST_X_LEVEL_6            = 0;
        const float       MAIN_BG_FURTHEST_Y_LEVEL_6            = 912;
        const float       MAIN_BG_FURTHEST_WIDTH_LEVEL_6        = 464;

        // --
        const int         MAIN_BG_FLOOR_X_LEVEL_1               = 403;   
        /// <summary>
        /// Source x, y and width in texture pixels of the floor strip; its height is set per level
        /// in SetLevelData.
        /// </summary>
        const int         MAIN_BG_FLOOR_Y_LEVEL_1               = 490;  
        const int         MAIN_BG_FLOOR_WIDTH_LEVEL_1           = 420;

        const int         MAIN_BG_FLOOR_X_LEVEL_2               = 600;   
        const int         MAIN_BG_FLOOR_Y_LEVEL_2               = 935;  
        const int         MAIN_BG_FLOOR_WIDTH_LEVEL_2           = 423;

        const int         MAIN_BG_FLOOR_X_LEVEL_3               = 465;   
        const int         MAIN_BG_FLOOR_Y_LEVEL_3               = 921;  
        const int         MAIN_BG_FLOOR_WIDTH_LEVEL_3           = 558;

        const int         MAIN_BG_FLOOR_X_LEVEL_4               = 465;   
        const int         MAIN_BG_FLOOR_Y_LEVEL_4               = 921;  
        const int         MAIN_BG_FLOOR_WIDTH_LEVEL_4           = 558;

        const int         MAIN_BG_FLOOR_X_LEVEL_5               = 465;   
        const int         MAIN_BG_FLOOR_Y_LEVEL_5               = 921;  
        const int         MAIN_BG_FLOOR_WIDTH_LEVEL_5           = 558;

        const int         MAIN_BG_FLOOR_X_LEVEL_6               = 465;   
        const int         MAIN_BG_FLOOR_Y_LEVEL_6               = 921;  
        const int         MAIN_BG_FLOOR_WIDTH_LEVEL_6           = 558;

        // --
        const int         MAIN_BG_NUM_MAIN_SPRITES_AT_ONCE      = 5;
        /// <summary>
        /// Copies drawn per layer each frame: five foreground slots, three floor copies and three
        /// far-band copies (below).
        /// </summary>
        const int         MAIN_BG_NUM_FLOOR_SPRITES_AT_ONCE     = 3;

        const int         MAIN_BG_NUM_FURTHEST_AT_ONCE          = 3;

        // --
        float             m_fFurthestBG_X;
        /// <summary>
        /// Screen x of the first far-band and floor copy. The other copies follow at whole visual
        /// widths, and Draw wraps these values back by one width once they pass that far left.
        /// </summary>
        float             m_fFloor_X;

        /// <summary>
        /// Per-level texture geometry copied in by SetLevelData and read by InitLevel and Draw.
        /// </summary>
        uint              m_MAIN_BG_TILE_NUMFRAMES;

        float             m_MAIN_BG_FURTHEST_X;
        float             m_MAIN_BG_FURTHEST_Y;
        float             m_MAIN_BG_FURTHEST_WIDTH;       

        int               m_MAIN_BG_FLOOR_X;
        int               m_MAIN_BG_FLOOR_Y;
        int               m_MAIN_BG_FLOOR_WIDTH;

        /// <summary>
        /// Heights in texture pixels. FURTHEST_HEIGHT is the rows cut from the texture, while
        /// FURTHEST_HEIGHT_VISIBLE is the rows drawn on screen before scaling, so the two differ
        /// when the band is stretched.
        /// </summary>
        int               m_MAIN_BG_TILE_HEIGHT;
        int               m_MAIN_BG_FURTHEST_HEIGHT;
        int               m_MAIN_BG_FURTHEST_HEIGHT_VISIBLE;
        int               m_MAIN_BG_FLOOR_HEIGHT;

        /// <summary>
        /// Scroll speed in screen pixels per Draw call; the far band moves half of it, the
        /// foreground 0.75 of it and the floor all of it.
        /// </summary>
        public float      m_fCurrentSpeed;
        float             m_fMAX_SCROLLSPEED;

        /// <summary>
        /// The VISUAL values are screen sizes, each one the texture size times m_fYScaleFromIphone,
        /// apart from the floor height.
        /// </summary>
        public  float     m_VISUAL_FLOOR_HEIGHT;
        float             m_VISUAL_FURTHEST_HEIGHT;
        float             m_VISUAL_FURTHEST_HEIGHT_VISIBLE;              
        float             m_VISUAL_TILE_HEIGHT;
        float             m_VISUAL_FURTHEST_WIDTH;
        float             m_VISUAL_FLOOR_WIDTH;

        // --Tile widths per level

        uint[]            m_pTileWidth;

        /// <summary>
        /// Foreground tile widths in the order they are packed into the texture. The rows add up to
        /// exactly 1024 (201+311+512 and 351+441+232), which is what lets InitLevel start each new
        /// row at x 0.
        /// </summary>
        readonly uint[]   Level_1_Tiles = { 201, 311, 512, 351, 441, 232 };
        readonly uint[]   Level_2_Tiles = { 925, 99, 225, 373, 426, 680, 344, 563 };
        readonly uint[]   Level_3_Tiles = { 1024, 1024, 1024, 1024 };

        // --
        float[]           m_fMainBG_X                           = new float[MAIN_BG_NUM_MAIN_SPRITES_AT_ONCE];        
        /// <summary>
        /// Parallel per-slot arrays for the five foreground slots: screen x, which tile the slot
        /// shows, and its drawn width.
        /// </summary>
        uint[]            m_CurrentSpriteMainBGIndex            = new uint[MAIN_BG_NUM_MAIN_SPRITES_AT_ONCE];
        float[]           m_fCurrentSpriteMainBGWidths          = new float[MAIN_BG_NUM_MAIN_SPRITES_AT_ONCE];

        // --
        public int        m_FastLayerState;
        /// <summary>
        /// m_FastLayerState is 0 while the opening scroll runs and becomes FASTLAYERSTATE_DONE when
        /// it has slowed to a stop; after that the robot drives the speed.
        /// </summary>
        public const int  FASTLAYERSTATE_DONE                   = 10;

        // --
        Texture2D         m_TextureLevel;
        /// <summary>
        /// Source rectangles are built once per level in InitLevel; Draw copies and trims them per
        /// frame.
        /// </summary>
        Rectangle         spriteBackgroundRectSrc;
        Rectangle         spriteFloorRectSrc;
        Rectangle[]       spriteForeGroundRectSrc;
        Game1             m_Game;

        // --
        public ScrollLayersManager( Game1 game )
        {
            // --
            m_Game = game;
            // m_Game must be assigned first, since SetLevelData reads the game stats and content
            // through it.
            InitLevel(m_Game.m_GameStats.Level, m_Game.Content);
        }
        public void ReleaseSprites( )
        {
        }

        // --
        private void InitLevel( int level, Microsoft.Xna.Framework.Content.ContentManager content )
        {
            // --
            int cumalitiveWith  = 0;
            // InitLevel runs SetLevelData before anything else, because every rectangle below
            // reads the geometry and tile widths it sets.
            int cumalitiveRows  = 0;
     
            // --
            SetLevelData( level, content );
            ReleaseSprites( );

            // --Setup source rectangles, set them all up with maximum sizes (so we don't always have to
            // generate new ones later
            spriteBackgroundRectSrc = new Rectangle((int)m_MAIN_BG_FURTHEST_X+1, (int)m_MAIN_BG_FURTHEST_Y, (int)m_MAIN_BG_FURTHEST_WIDTH-2, m_MAIN_BG_FURTHEST_HEIGHT);
            // The floor source is the whole strip; Draw scales it to m_VISUAL_FLOOR_WIDTH by
            // m_VISUAL_FLOOR_HEIGHT.
            spriteFloorRectSrc      = new Rectangle(m_MAIN_BG_FLOOR_X, m_MAIN_BG_FLOOR_Y, m_MAIN_BG_FLOOR_WIDTH, m_MAIN_BG_FLOOR_HEIGHT);

            // --
            spriteForeGroundRectSrc = new Rectangle[m_MAIN_BG_TILE_NUMFRAMES];
  
            // Tiles are cut left to right and wrap to the next row at the texture width. Level 1:
            // tiles 0 to 2 sit at x 0, 201 and 512 in row 0. After 512 the sum reaches 1024, so
            // tiles 3 to 5 sit at x 0, 351 and 792 in row y 245.
            for( uint i=0;i< m_MAIN_BG_TILE_NUMFRAMES;i++) {

                spriteForeGroundRectSrc[i] = new Rectangle(cumalitiveWith, cumalitiveRows, (int)m_pTileWidth[i], m_MAIN_BG_TILE_HEIGHT);

                cumalitiveWith += (int)m_pTileWidth[i];

                // The row only changes when the sum reaches the width, so a tile crossing the
                // right edge would not be moved down.
                if( cumalitiveWith >= MAIN_BG_TEXTURE_WIDTH ) {

                    cumalitiveWith = 0;
                    cumalitiveRows += m_MAIN_BG_TILE_HEIGHT;
                }
            }

           
            // --Floor tile is the width of the screen
            m_fFloor_X                = 0;
            // Far band and floor start with their first copy at the left screen edge.
            m_fFurthestBG_X           = 0; 

            int cumalitive = 0;

            for( uint i=0;i< MAIN_BG_NUM_MAIN_SPRITES_AT_ONCE;i++) {

                // Slots take tiles in order and repeat when there are fewer tiles than slots; with
                // 4 tiles, slot 4 shows tile 0.
                m_CurrentSpriteMainBGIndex[i]   = i % m_MAIN_BG_TILE_NUMFRAMES;
                m_fMainBG_X[i]                  = cumalitive;

                uint w                          = m_pTileWidth[m_CurrentSpriteMainBGIndex[i]];
                // Each slot is drawn 1.5 times its texture width, and slots are laid end to end
                // using the truncated widths. Level 1 gives x 0, 301, 767, 1535 and 2061 for
                // widths 301.5, 466.5, 768, 526.5 and 661.5.
                m_fCurrentSpriteMainBGWidths[i] = w * 1.5f;

                // --
                cumalitive                     += (int)m_fCurrentSpriteMainBGWidths[i];
            }

            // --We start zero speed, and ramp up. This way, no springing on foot on first
            // frame, also we can have the fast layer progression
            m_fMAX_SCROLLSPEED                  = 0.0f;
            // A fresh level starts the opening scroll again.
            m_FastLayerState                    = 0;
        }
        // --
        private void SetLevelData( int level, Microsoft.Xna.Framework.Content.ContentManager content )
        {
            // --
            if( m_TextureLevel != null ) {

                // --
                m_TextureLevel.Dispose();
                // The previous level's texture is disposed before the new one is loaded.
                m_TextureLevel = null;
            }

            // --
            switch( level )
            {
                // Level indices 0 to 5 load Background1 to Background6; any other value gets the
                // same data as level 0.
                case 0:
       
                    // --
                    m_MAIN_BG_FLOOR_HEIGHT      = 75;

                    m_MAIN_BG_FURTHEST_HEIGHT   = 200;
                    // Source and visible far-band heights are equal here, so the band is drawn
                    // without vertical stretch.
                    m_MAIN_BG_FURTHEST_HEIGHT_VISIBLE = m_MAIN_BG_FURTHEST_HEIGHT;

                    // --
                    m_MAIN_BG_TILE_HEIGHT       = 245;
                    m_MAIN_BG_TILE_NUMFRAMES    = MAIN_BG_TILE_NUMFRAMES_LEVEL_1;
                    
                    // --
                    m_MAIN_BG_FURTHEST_X        = MAIN_BG_FURTHEST_X_LEVEL_1;
                    m_MAIN_BG_FURTHEST_Y        = MAIN_BG_FURTHEST_Y_LEVEL_1;
                    m_MAIN_BG_FURTHEST_WIDTH    = MAIN_BG_FURTHEST_WIDTH_LEVEL_1;
                    
                    // --
                    m_MAIN_BG_FLOOR_X           = MAIN_BG_FLOOR_X_LEVEL_1;
                    m_MAIN_BG_FLOOR_Y           = MAIN_BG_FLOOR_Y_LEVEL_1;
                    m_MAIN_BG_FLOOR_WIDTH       = MAIN_BG_FLOOR_WIDTH_LEVEL_1;

                    // --
                    m_pTileWidth                = Level_1_Tiles;
                    m_TextureLevel              = content.Load<Texture2D>( "Images/Background1" );

                    break;     

                case 1:
                    
                    // --
                    m_MAIN_BG_FLOOR_HEIGHT      = 73;

                    m_MAIN_BG_FURTHEST_HEIGHT   = 200;
                    m_MAIN_BG_FURTHEST_HEIGHT_VISIBLE = m_MAIN_BG_FURTHEST_HEIGHT;

                    // --
                    m_MAIN_BG_TILE_HEIGHT       = 244;
                    m_MAIN_BG_TILE_NUMFRAMES    = MAIN_BG_TILE_NUMFRAMES_LEVEL_2;

                    // --
                    m_MAIN_BG_FURTHEST_X        = MAIN_BG_FURTHEST_X_LEVEL_2;
                    m_MAIN_BG_FURTHEST_Y        = MAIN_BG_FURTHEST_Y_LEVEL_2;
                    m_MAIN_BG_FURTHEST_WIDTH    = MAIN_BG_FURTHEST_WIDTH_LEVEL_2;

                    // --
                    m_MAIN_BG_FLOOR_X           = MAIN_BG_FLOOR_X_LEVEL_2 + 1;
                    // Level 2's floor source is offset one pixel right and down from its
                    // constants, to (601, 936).
                    m_MAIN_BG_FLOOR_Y           = MAIN_BG_FLOOR_Y_LEVEL_2 + 1;
                    m_MAIN_BG_FLOOR_WIDTH       = MAIN_BG_FLOOR_WIDTH_LEVEL_2;

                    // --                    
                    m_pTileWidth                = Level_2_Tiles;
                    m_TextureLevel              = content.Load<Texture2D>( "Images/Background2" );

                    break;

                case 2:

                    // --
                    m_MAIN_BG_FLOOR_HEIGHT      = 92;

                    m_MAIN_BG_FURTHEST_HEIGHT   = 112;
                    // Here 112 texture rows are drawn into 202 visible rows (before scaling),
                    // stretching the far band vertically; levels 3 to 5 use 146 and 186 the same
                    // way.
                    m_MAIN_BG_FURTHEST_HEIGHT_VISIBLE = 202;

                    // --
                    m_MAIN_BG_TILE_HEIGHT       = 228;
                    // Levels 2 to 5 all use Level_3_Tiles: four 1024-wide tiles, one per texture
                    // row, matching their frame count of 4.
                    m_MAIN_BG_TILE_NUMFRAMES    = MAIN_BG_TILE_NUMFRAMES_LEVEL_3;

                    // --
                    m_MAIN_BG_FURTHEST_X        = MAIN_BG_FURTHEST_X_LEVEL_3;
                    m_MAIN_BG_FURTHEST_Y        = MAIN_BG_FURTHEST_Y_LEVEL_3;
                    m_MAIN_BG_FURTHEST_WIDTH    = MAIN_BG_FURTHEST_WIDTH_LEVEL_3;

                    // --
                    m_MAIN_BG_FLOOR_X           = MAIN_BG_FLOOR_X_LEVEL_3;
                    m_MAIN_BG_FLOOR_Y           = MAIN_BG_FLOOR_Y_LEVEL_3;
                    m_MAIN_BG_FLOOR_WIDTH       = MAIN_BG_FLOOR_WIDTH_LEVEL_3;

                    // --
                    m_pTileWidth                = Level_3_Tiles;
                    m_TextureLevel              = content.Load<Texture2D>( "Images/Background3" );

                        break;
                case 3:

                    m_MAIN_BG_FLOOR_HEIGHT      = 92;

                    m_MAIN_BG_FURTHEST_HEIGHT   = 112;
                    m_MAIN_BG_FURTHEST_HEIGHT_VISIBLE = 146;

                    m_MAIN_BG_TILE_HEIGHT       = 228;
                    m_MAIN_BG_TILE_NUMFRAMES    = MAIN_BG_TILE_NUMFRAMES_LEVEL_4;
                    
                    m_MAIN_BG_FURTHEST_X        = MAIN_BG_FURTHEST_X_LEVEL_4;
                    m_MAIN_BG_FURTHEST_Y        = MAIN_BG_FURTHEST_Y_LEVEL_4;
                    m_MAIN_BG_FURTHEST_WIDTH    = MAIN_BG_FURTHEST_WIDTH_LEVEL_4;
                    
                    m_MAIN_BG_FLOOR_X           = MAIN_BG_FLOOR_X_LEVEL_4;
                    m_MAIN_BG_FLOOR_Y           = MAIN_BG_FLOOR_Y_LEVEL_4;
                    m_MAIN_BG_FLOOR_WIDTH       = MAIN_BG_FLOOR_WIDTH_LEVEL_4;

                    // --
                    m_pTileWidth                = Level_3_Tiles;
                    m_TextureLevel              = content.Load<Texture2D>( "Images/Background4" );

                    break;

                case 4:

                    m_MAIN_BG_FLOOR_HEIGHT      = 92;

                    m_MAIN_BG_FURTHEST_HEIGHT   = 112;
                    m_MAIN_BG_FURTHEST_HEIGHT_VISIBLE = 186;

                    m_MAIN_BG_TILE_HEIGHT       = 228;
                    m_MAIN_BG_TILE_NUMFRAMES    = MAIN_BG_TILE_NUMFRAMES_LEVEL_5;

                    m_MAIN_BG_FURTHEST_X        = MAIN_BG_FURTHEST_X_LEVEL_5;
                    m_MAIN_BG_FURTHEST_Y        = MAIN_BG_FURTHEST_Y_LEVEL_5;
                    m_MAIN_BG_FURTHEST_WIDTH    = MAIN_BG_FURTHEST_WIDTH_LEVEL_5;
                    
                    m_MAIN_BG_FLOOR_X           = MAIN_BG_FLOOR_X_LEVEL_5;
                    m_MAIN_BG_FLOOR_Y           = MAIN_BG_FLOOR_Y_LEVEL_5;
                    m_MAIN_BG_FLOOR_WIDTH       = MAIN_BG_FLOOR_WIDTH_LEVEL_5;

                    // --
                    m_pTileWidth                = Level_3_Tiles;
                    m_TextureLevel              = content.Load<Texture2D>( "Images/Background5" );

                    break;
                case 5:

                    m_MAIN_BG_FLOOR_HEIGHT      = 92;

                    m_MAIN_BG_FURTHEST_HEIGHT   = 112;
                    m_MAIN_BG_FURTHEST_HEIGHT_VISIBLE = 186;

                    m_MAIN_BG_TILE_HEIGHT       = 228;
                    m_MAIN_BG_TILE_NUMFRAMES    = MAIN_BG_TILE_NUMFRAMES_LEVEL_6;
                    
                    m_MAIN_BG_FURTHEST_X        = MAIN_BG_FURTHEST_X_LEVEL_6;
                    m_MAIN_BG_FURTHEST_Y        = MAIN_BG_FURTHEST_Y_LEVEL_6;
                    m_MAIN_BG_FURTHEST_WIDTH    = MAIN_BG_FURTHEST_WIDTH_LEVEL_6;
                    
                    m_MAIN_BG_FLOOR_X           = MAIN_BG_FLOOR_X_LEVEL_6;
                    m_MAIN_BG_FLOOR_Y           = MAIN_BG_FLOOR_Y_LEVEL_6;
                    m_MAIN_BG_FLOOR_WIDTH       = MAIN_BG_FLOOR_WIDTH_LEVEL_6;

                    // --
                    m_pTileWidth                = Level_3_Tiles;
                    m_TextureLevel              = content.Load<Texture2D>( "Images/Background6" );

                    break;

                // Out-of-range levels fall back to the first level's data and texture.
                default:  
       
                    // --
                    m_MAIN_BG_FLOOR_HEIGHT      = 75;

                    m_MAIN_BG_FURTHEST_HEIGHT   = 200;
                    m_MAIN_BG_FURTHEST_HEIGHT_VISIBLE = m_MAIN_BG_FURTHEST_HEIGHT;

                    // --
                    m_MAIN_BG_TILE_HEIGHT       = 245;
                    m_MAIN_BG_TILE_NUMFRAMES    = MAIN_BG_TILE_NUMFRAMES_LEVEL_1;
                    
                    // --
                    m_MAIN_BG_FURTHEST_X        = MAIN_BG_FURTHEST_X_LEVEL_1;
                    m_MAIN_BG_FURTHEST_Y        = MAIN_BG_FURTHEST_Y_LEVEL_1;
                    m_MAIN_BG_FURTHEST_WIDTH    = MAIN_BG_FURTHEST_WIDTH_LEVEL_1;
                    
                    // --
                    m_MAIN_BG_FLOOR_X           = MAIN_BG_FLOOR_X_LEVEL_1;
                    m_MAIN_BG_FLOOR_Y           = MAIN_BG_FLOOR_Y_LEVEL_1;
                    m_MAIN_BG_FLOOR_WIDTH       = MAIN_BG_FLOOR_WIDTH_LEVEL_1;

                    // --
                    m_pTileWidth                = Level_1_Tiles;
                    m_TextureLevel              = content.Load<Texture2D>( "Images/Background1" );

                    break;     
            }

            // Speed restarts at zero for each level; Draw's opening scroll sets it from the next
            // frame on.
            m_fCurrentSpeed                     = 0.0f;

            // --
            m_VISUAL_FURTHEST_HEIGHT            = m_MAIN_BG_FURTHEST_HEIGHT * m_Game.m_GameStats.m_fYScaleFromIphone;
            // Example: with a scale of 1.5, level 1's far band of 200 rows becomes 300 screen
            // pixels and its tiles of 245 rows become 367.5.
            m_VISUAL_FURTHEST_HEIGHT_VISIBLE    = m_MAIN_BG_FURTHEST_HEIGHT_VISIBLE * m_Game.m_GameStats.m_fYScaleFromIphone;
            m_VISUAL_TILE_HEIGHT                = m_MAIN_BG_TILE_HEIGHT * m_Game.m_GameStats.m_fYScaleFromIphone;
            // Widths are truncated to whole pixels before being stored, so copies placed at
            // multiples of them line up on integers.
            m_VISUAL_FURTHEST_WIDTH             = (int)(m_MAIN_BG_FURTHEST_WIDTH * m_Game.m_GameStats.m_fYScaleFromIphone);
            m_VISUAL_FLOOR_WIDTH                = (int)(m_MAIN_BG_FLOOR_WIDTH * m_Game.m_GameStats.m_fYScaleFromIphone);
            // The floor fills from the bottom of the foreground tiles to the bottom of the
            // title-safe area: a safe height of 480 with tiles 245 high leaves 235.
            m_VISUAL_FLOOR_HEIGHT               = Game1.Graphics.GraphicsDevice.Viewport.TitleSafeArea.Height - m_VISUAL_TILE_HEIGHT;
         }

        // --
        public void Draw( GameTime gameTime, SpriteBatch spriteBatch, MainPlayerEntity Robot )
        {
            // --
            uint state      = Robot.m_State;
            // Draw both renders and advances the layers, so it must be called once per frame.
            // Scrolling happens only when the game allows it and is not paused; the speed logic
            // below depends on that.
            bool bRollMap   = m_Game.m_GameStats.bCanScroll == true && m_Game.m_GameStats.m_bPaused == false ? true : false;
            // The robot's walk-right state is taken here as the flag that makes the scroll speed up;
            // without it the speed slows down.
            bool accelLeft  = bRollMap == true && (state & MainPlayerEntity.State_WalkRight) != 0;
            
            Viewport vp                         = Game1.Graphics.GraphicsDevice.Viewport;
            // offSet is the x at which the robot is centred in the title-safe area. A width of 800
            // and a robot 100 wide give 350, and the world scrolls only once the robot is past it.
            float offSet                        = vp.TitleSafeArea.Width * 0.5f - Robot.m_PosSize.Z * 0.5f;        //Robot pos is his position as he moves foward
                                                                                                                            //via scroll layers manager

            bool bRobotGoingTillTargetX         = Robot.m_PosSize.X > offSet ? true : false;

            // --
            if( m_FastLayerState != FASTLAYERSTATE_DONE ) {

                // --
                if( m_Game.m_HudManager.m_fGetReadyTime > HudManager.GETREADY_TIMEINTRO ) {

                    // --
                    float lerpAmount            = (m_Game.m_HudManager.m_fGetReadyTime - HudManager.GETREADY_TIMEINTRO )/1.0f;
                    // Once the get-ready timer passes the intro time, the fast scroll eases to
                    // zero over one second: half a second past gives a lerp of 0.5 and a speed of
                    // 6.
                    lerpAmount                  = MathHelper.Clamp( lerpAmount, 0.0f, 1.0f );

                    // --
                    m_fCurrentSpeed             = (1.0f - lerpAmount) * GlobalDefines.WALKER_SPEED_PERFRAME * 1.5f;
    
                    // --
                    if(lerpAmount >= 1.0f ) {

                        // --
                        m_FastLayerState        = FASTLAYERSTATE_DONE;
                    }

                } else {

                    // Before that point the opening scroll runs at its top speed of 12 pixels per
                    // frame (8 * 1.5), without moving the robot.
                    m_fCurrentSpeed             = GlobalDefines.WALKER_SPEED_PERFRAME * 1.5f;
                }

                // Keeps the opening speed within 0 to 12.
                m_fCurrentSpeed                 =  MathHelper.Clamp( m_fCurrentSpeed, 0.0f, GlobalDefines.WALKER_SPEED_PERFRAME * 1.5f );
 
            } else if( bRollMap == true ) {

                if( bRobotGoingTillTargetX == true ) {

                    // Speed rises by 1 per frame while walking right and falls by 1 otherwise,
                    // clamped to 0 to 8, so full speed is reached 8 frames from rest.
                    m_fCurrentSpeed             += accelLeft == true ? 1.0f : -1.0f;
                    m_fCurrentSpeed             = MathHelper.Clamp( m_fCurrentSpeed, 0.0f, GlobalDefines.WALKER_SPEED_PERFRAME );

                    // The robot and its head rectangle are moved left by the scroll amount, so
                    // forward walking past offSet turns into world motion.
                    Robot.m_PosSize.X          -= m_fCurrentSpeed;
                    Robot.m_RenderRectHead.X   -= m_fCurrentSpeed;

                } else {

                    // Until the robot walks past offSet there is no scroll.
                    m_fCurrentSpeed             = 0.0f;
                }

            } else {

                // When scrolling is not allowed or the game is paused, the speed drops to zero at
                // once instead of ramping down.
                m_fCurrentSpeed                 = 0.0f;
            }

            // --For the background, we use three sprites, and swap them into position as 
            // they disapper off the left of the screen.
            // Positions on screen (visual positions) at this point are just source texture
            // positions mutiplied by visual ratio.
            for( int i=0;i<MAIN_BG_NUM_FURTHEST_AT_ONCE;i++) {

                // --Do uniform scale, to keep true perportions of background image
                Rectangle posSrc                = new Rectangle((int)(m_fFurthestBG_X + (i * m_VISUAL_FURTHEST_WIDTH)), 0, (int)(m_VISUAL_FURTHEST_WIDTH), (int)(m_VISUAL_FURTHEST_HEIGHT_VISIBLE)); 

                Rectangle posSrc2               = new Rectangle();
                // Rectangle is a struct, so this is a copy; trimming it below leaves the cached
                // source unchanged for the next copy and frame.
                posSrc2                         = spriteBackgroundRectSrc;

                // -- If our left position is offscreen tweak a little here. The source for the image becomes clipped from the left
                // will seems a bit odd, but worked pretty well in practice on iphone
                if( posSrc.X < 0 ) {

                    // Clipping converts screen pixels back to texture pixels. With a scale of 2
                    // and x = -40, the destination starts at 0 and loses 40 pixels of width, and
                    // the source moves right and shrinks by 20.
                    float clipSize = -posSrc.X;

                    posSrc.X = 0;
                    posSrc.Width -= (int)clipSize;

                    posSrc2.X += (int)(clipSize/m_Game.m_GameStats.m_fYScaleFromIphone);
                    posSrc2.Width -= (int)(clipSize/m_Game.m_GameStats.m_fYScaleFromIphone);

                }

                // --
                spriteBatch.Draw(m_TextureLevel, posSrc, posSrc2, Color.White);
            }

            // --We update like this, to prevent the next frames Draw ahead
            m_fFurthestBG_X             -= m_fCurrentSpeed *.5f;

            // --Now do the floor. Four tween frames, doesn't have to be the same
            // number as layer beneith, as same reason as above
            for( int i=0;i<MAIN_BG_NUM_FLOOR_SPRITES_AT_ONCE;i++) {

                // Floor copies sit just below the foreground tiles, at y equal to the visual tile
                // height.
                Rectangle posSrc                = new Rectangle((int)(((int)m_fFloor_X) + (i * m_VISUAL_FLOOR_WIDTH)), (int)(m_VISUAL_TILE_HEIGHT),(int)(m_VISUAL_FLOOR_WIDTH), (int)(m_VISUAL_FLOOR_HEIGHT)); 

                Rectangle posSrc2               = new Rectangle();
                posSrc2                         = spriteFloorRectSrc;

                // -- If our left position is offscreen tweak a little here. The source for the image becomes clipped from the left
                // will seems a bit odd, but worked pretty well in practice on iphone
                if( posSrc.X < 0 ) {

                    float clipSize = -posSrc.X;

                    posSrc.X = 0;
                    posSrc.Width -= (int)clipSize;

                    posSrc2.X += (int)(clipSize/m_Game.m_GameStats.m_fYScaleFromIphone);
                    posSrc2.Width -= (int)(clipSize/m_Game.m_GameStats.m_fYScaleFromIphone);
                }

                // --
                spriteBatch.Draw(m_TextureLevel, posSrc, posSrc2, Color.White);
            }

            // --
            m_fFloor_X -= m_fCurrentSpeed;

            // --
            spriteBatch.End();
            // The batch is flushed and restarted with deferred sorting and non-premultiplied
            // blending for the foreground. The caller must have begun the batch, and it is left
            // open with these settings.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // --Main foreground layer. Again, we use a number of tiles at once, 3,4,5,6 whatever, just up the first loop number.
            // The max width (Source rect, ie in textures) is not great at that max width to keep stretching low, but
            // we scale down experimentally a little to make the buildings compacted, so this gives 150%.
            for( int i=0;i<MAIN_BG_NUM_MAIN_SPRITES_AT_ONCE;i++) {

                // --Only draw ones that start left of the right screen edge
                if( m_fMainBG_X[i] < Game1.Graphics.GraphicsDevice.Viewport.Width ) {

                    // Only slots starting left of the viewport's right edge are drawn, but every
                    // slot still moves below.
                    int width                   = (int)m_fCurrentSpriteMainBGWidths[i];
                    Rectangle posSrc            = new Rectangle((int)(m_fMainBG_X[i]), 0, width, (int)(m_VISUAL_TILE_HEIGHT)); 

                    Rectangle posSrc2           = new Rectangle();
                    // The source is the tile this slot currently shows, copied so the clip below
                    // can trim it.
                    posSrc2                     = spriteForeGroundRectSrc[m_CurrentSpriteMainBGIndex[i]];

                    // -- If our left position is offscreen tweak a little here. The source for the image becomes clipped from the left
                    // will seems a bit odd, but worked pretty well in practice on iphone. If this isn't done, unscaled images
                    // come on as vertical slices. Note that this means random selection of sprite tiles that are partly one
                    // and partly the next, will appear to disolve as we see the next part of their texture
                    if( posSrc.X < 0 ) {

                        float clipSize          = -posSrc.X;
                        posSrc.X                = 0;
                        posSrc.Width            -= (int)clipSize;                        
                        posSrc2.X               += (int)(clipSize/m_Game.m_GameStats.m_fYScaleFromIphone);
                        posSrc2.Width           -= (int)(clipSize/m_Game.m_GameStats.m_fYScaleFromIphone);
                    }

                    // --
                    spriteBatch.Draw(m_TextureLevel, posSrc, posSrc2, Color.White);   
                }

                // --Update for next draw (sprite)
                m_fMainBG_X[i]          -= 0.75f * m_fCurrentSpeed;

                // --Reposition
                if( m_fMainBG_X[i] < -m_fCurrentSpriteMainBGWidths[i]) {

                    // A slot that has gone fully off the left is placed after the slot before it
                    // in the ring, with slot 0 following slot 4. It keeps its own tile index and
                    // width. Slot 4 has yet to take this frame's step, so slot 0 takes it too.
                    int index           = i == 0 ? MAIN_BG_NUM_MAIN_SPRITES_AT_ONCE-1 : i-1;
                    m_fMainBG_X[i]      = m_fMainBG_X[index] + m_fCurrentSpriteMainBGWidths[index];
                    if( i == 0 ) {
                        m_fMainBG_X[i]  -= 0.75f * m_fCurrentSpeed;
                    }
                }
            }

            // --Floor and Background
            if( m_fFurthestBG_X < -m_VISUAL_FURTHEST_WIDTH ) {
                // Wrapping by one width keeps any overshoot: with a width of 400, x = -403 becomes
                // -3. The check is strict, so at exactly -400 the wrap waits a frame.
                m_fFurthestBG_X += m_VISUAL_FURTHEST_WIDTH;
            }

            // Unlike the far band, the floor wraps at exactly minus its width too, jumping
            // straight back to 0.
            if( m_fFloor_X <= -m_VISUAL_FLOOR_WIDTH ) {
                // The position wraps by one width, so any overshoot past the edge is kept.
                m_fFloor_X += m_VISUAL_FLOOR_WIDTH;
            }
        }
	}
}
