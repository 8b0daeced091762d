/*
 * Holds fixed screen positions for menu flowers, grouped into three separate sets of points.
 */
namespace QuabeNix
{
    using Microsoft.Xna.Framework;

    internal class MENU_FLOWERS
    {
        /// <summary>
        /// This is a jagged array whose outer index picks one of three sets, holding 14, 10 and 11
        /// points. Any loop must read each inner array's Length rather than assume one shared
        /// count. All coordinates stay within x 193 to 1207 and y 270 to 642, which lies inside a
        /// 1280 by 720 frame. Because the field is a public static array, any code can replace one
        /// of these points.
        /// </summary>
        public static Vector2[][] POSITIONS = new Vector2[][] { new[] { new Vector2(193,523), new Vector2(255,609), new Vector2(338,469),
                                                                new Vector2(499,611), new Vector2(552,606), new Vector2(579,541), 
                                                                new Vector2(602,465), new Vector2(679,617), new Vector2(802,629), 
                                                                new Vector2(914,634),  new Vector2(1029,632),  new Vector2(1123,270), 
                                                                new Vector2(1192,391),  new Vector2(1194,491) }, 
                                                              new[] { new Vector2(222,526), new Vector2(249,610), new Vector2(512,617), 
                                                                new Vector2(618,567), new Vector2(618,452), new Vector2(757,642), 
                                                                new Vector2(838,639),  new Vector2(1193,510), new Vector2(1205,428), 
                                                                new Vector2(1148,278) }, 
                                                              new[] { new Vector2(271,528), new Vector2(240,611), new Vector2(371,490),                                                                                  
                                                                new Vector2(540,618), new Vector2(632,574), 
                                                                new Vector2(697,624), new Vector2(682,635), new Vector2(933,642),  
                                                                new Vector2(1175,528), new Vector2(1207,386), new Vector2(1182,297) } 
                                                            };
    }
}
