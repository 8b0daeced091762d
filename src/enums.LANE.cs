/*
 * Lane terrain kinds; Raft lets only units whose terrain is LAND board.
 */
namespace QuabeNix
{
    enum LANE_TYPE { LAND, WATER, BOTH, ERROR }
}
