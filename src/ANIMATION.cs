namespace QuabeNix
{
    /// <summary>
    /// Sprite sheet layout for each unit. Every row is {x, y, count, speed}, read as columns, rows,
    /// used frame count and milliseconds per frame.
    /// </summary>
    internal class ANIMATION
    {

        /// <summary>
        /// Default frame time in milliseconds.
        /// </summary>
        public const int SPEED = 30;

        //order is x, y, count, speed
        public static int[,] HUMAN_WALK_ANIM = new int[,] { { 9, 7, 60, 30 }, { 9, 7, 60, 30 },  //soldier, torero
                                                           { 9, 7, 60, 30 }, { 8, 6, 45, 30 },  //rojo, geo
                                                           { 5, 4, 20, 30 }, { 7, 6, 40, 30 },  //caveman, neanderthal
                                                           { 9, 7, 59, 30 }, { 8, 6, 44, 30 },  //arquero, homo
                                                           { 9, 7, 60, 30 }, { 8, 9, 65, 30 },  //magician, jinetero
                                                           { 8, 7, 56, 30 }, { 7, 6, 40, 50 },  //bigfoot, alien 
                                                           { 1, 1, 1, 30 }, { 6, 5, 28, 30 },   //fastsanz, foeguth
                                                           { 8, 8, 59, 30 }, { 8, 6, 48, 30 },  //caosback, uber    
                                                           { 9, 7, 60, 30}, { 6, 6, 36, 30 } }; //profesor, captain

        /// <summary>
        /// The rows follow the same human order as HUMAN_WALK_ANIM. Count can be smaller than x*y,
        /// for example 6*4=24 cells with only 22 frames used.
        /// </summary>
        public static int[,] HUMAN_ATTACK_ANIM = new int[,] { { 6, 4, 22, 30 }, { 9, 7, 60, 30 },   //soldier, torero
                                                              { 4, 3, 12, 30 }, { 7, 5, 31, 30 },   //rojo, geo
                                                              { 4, 4, 16, 30 }, { 6, 5, 26, 30 },   //caveman, neanderthal
                                                              { 8, 6, 45, 30 }, { 6, 4, 23, 30 },   //arquero, homo
                                                              { 4, 4, 16, 30 }, { 7, 5, 32, 30 },   //magician, jinetero
                                                              { 8, 7, 54, 30 }, { 7, 6, 40, 30 },   //bigfoot, alien  
                                                              { 1, 1, 1, 30 }, { 8, 6, 47, 30 },    //fastsanz, foeguth
                                                              { 5, 4, 17, 30 }, { 10, 8, 77, 30 },  //caosback, uber
                                                              { 8, 7, 56, 30 }, { 8, 6, 46, 30 } }; //profesor, captain                                                                   

        /// <summary>
        /// The rows follow the dino order used in STATS. Ptero's speed of 40 makes its frames
        /// slower than the others at 30.
        /// </summary>
        public static int[,] DINO_ATTACK_ANIM = new int[,] { { 6, 4, 23, 30 }, { 8, 6, 45, 30 },   //quetz, igu
                                                             { 4, 3, 12, 30 }, { 6, 5, 27, 30 },   //gal, quet
                                                             { 3, 3, 9, 30 },  { 5, 4, 18, 30 },   //tric, pach
                                                             { 8, 5, 33, 30 }, { 6, 5, 30, 30 },   //raptor, broa
                                                             { 5, 4, 17, 30 }, { 5, 3, 14, 30 },   //rhino, t-rex
                                                             { 6, 3, 15, 30 }, { 8, 10, 80, 40 },  //car, ptero
                                                             { 8, 6, 48, 30 }, { 5, 4, 17, 30 },   //grip, paleo                            
                                                             { 5, 3, 13, 30 }, { 5, 3, 15, 30 },   //allo, ovi
                                                             { 6, 4, 22, 30 }, { 5, 3, 14, 30 } }; //juv, spino                                              


        /// <summary>
        /// newDinoScreen reads this table through the unit index, and its texture is loaded as
        /// "dino" + (index+1) + "walk". Row order must match those texture numbers.
        /// </summary>
        public static int[,] DINO_WALK_ANIM = new int[,] { { 9, 7, 61, 30 }, { 9, 7, 60, 30 },  //quetz, igu
                                                           { 9, 7, 61, 30 }, { 9, 7, 60, 30 },  //gal, quet
                                                           { 7, 5, 32, 30 }, { 6, 4, 22, 30 },  //tric, pach
                                                           { 8, 6, 45, 30 }, { 7, 9, 60, 30 },  //raptor, broa
                                                           { 6, 7, 41, 30 }, { 7, 8, 52, 30 },  //rhino, t-rex
                                                           { 6, 5, 25, 30 }, { 8, 10, 80, 40 }, //car, ptero
                                                           { 8, 6, 48, 30 }, { 7, 5, 32, 30 },  //grip, paleo 
                                                           { 8, 8, 62, 30 }, { 8, 6, 46, 30 },  //allo, ovi
                                                           { 6, 4, 21, 30 }, { 8, 8, 59, 30 } };//juv, spino

    }
}
