/*
 * Walks the main menu with real clicks from PLAY through mission selection into the armory and one
 * weapon's page, checking the menu's sub-state after each step. With fixed points it then buys and
 * sells one upgrade, and checks that ADD loses its area when the points fall short. The coolant
 * level and the points are then set and saved, so the preferences written to the test run's own
 * folder carry these values.
 */
using Damaged;
using Microsoft.Xna.Framework;
using Xunit;

namespace Damaged.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        static Point Centre(Rectangle rect)
        {
            return rect.Center;
        }

        [Fact]
        public void ClicksOpenTheArmoryWhereUpgradesAreBoughtAndSoldForPoints()
        {
            using (Game1 game = GameRunner.StartAtMenu())
            {
                MainMenu menu = game.m_MainMenu;
                // The coolant, the last weapon, is fully upgraded: the selector still draws it.
                int nCoolant = game.m_GameStats.GetAmmoSelection(9);
                game.m_GameStats.SetAmmoSelection(9, 3);
                // Frames are pumped after each change so the menu has laid out the screen before a
                // click or a rectangle read depends on it.
                GameRunner.PumpedFrames(game, 20);
                GameRunner.Click(game, new Point(700, 55));       // PLAY
                GameRunner.PumpedFrames(game, 30);
                // The sub-state goes 1 after PLAY, 2 after a mission is chosen, 3 in the armory
                // and 4 on a weapon's page.
                Assert.Equal(1, GameRunner.Field<int>(menu, "m_SubState"));
                // The button rectangles are read only after the new screen has been drawn, because
                // the same array holds the previous screen's buttons until then.
                GameRunner.Click(game, Centre(GameRunner.Field<Rectangle[]>(menu, "m_BtnDestRects")[1]));   // select mission 1
                GameRunner.PumpedFrames(game, 30);
                Assert.Equal(2, GameRunner.Field<int>(menu, "m_SubState"));
                GameRunner.Click(game, Centre(GameRunner.Field<Rectangle[]>(menu, "m_BtnDestRects")[2]));   // ARMORY
                GameRunner.PumpedFrames(game, 30);
                Assert.Equal(3, GameRunner.Field<int>(menu, "m_SubState"));
                GameRunner.Click(game, Centre(GameRunner.Field<Rectangle[]>(menu, "m_WpnSelectDestRects")[0]));   // miniguns
                GameRunner.PumpedFrames(game, 30);
                Assert.Equal(4, GameRunner.Field<int>(menu, "m_SubState"));

                // Starting from 25 points, ADD must cost 10, leaving 15, and SELL must give the 10
                // back, returning to 25.
                game.m_GameStats.m_PointsToSpend = 25;
                int nLevel = game.m_GameStats.GetAmmoSelection(0);
                GameRunner.PumpedFrames(game, 10);
                GameRunner.Click(game, Centre(GameRunner.Field<Rectangle[]>(menu, "m_WeaponArmoryBtnDestRects")[0]));   // ADD
                // Click already runs eight pumped frames, so the purchase is asserted straight
                // after it.
                Assert.Equal(nLevel + 1, game.m_GameStats.GetAmmoSelection(0));
                Assert.Equal(15, game.m_GameStats.m_PointsToSpend);

                // Selling the upgrade gives back what it cost.
                GameRunner.PumpedFrames(game, 10);
                GameRunner.Click(game, Centre(GameRunner.Field<Rectangle[]>(menu, "m_WeaponArmoryBtnDestRects")[1]));   // SELL
                Assert.Equal(nLevel, game.m_GameStats.GetAmmoSelection(0));
                Assert.Equal(25, game.m_GameStats.m_PointsToSpend);

                // Short of the price, the ADD button is gone and NOT_ENOUGH_POINTS shows instead.
                game.m_GameStats.m_PointsToSpend = 5;
                GameRunner.PumpedFrames(game, 10);
                // At 5 points the ADD button's destination rectangle must have zero width.
                Assert.Equal(0, GameRunner.Field<Rectangle[]>(menu, "m_WeaponArmoryBtnDestRects")[0].Width);
                game.m_GameStats.m_PointsToSpend = 50;
                game.m_GameStats.SetAmmoSelection(9, nCoolant);
                game.m_GameStats.SavePreferences();
            }
        }
    }
}
