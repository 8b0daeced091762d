/*
 * Human unit kinds; their int values serve as type codes, as in Projectile's check for BOULDER.
 */
namespace QuabeNix
{
    enum HUMAN_NAME
    {
        GRUNT, SMELLY, CHEFF, JAVALINER, SHOCK_TROOP, ORNITHOPTER, 
        SLINGSHOT, SWIMMER, TRAP_BUILDER, CANOE, BANANAPULT, BOULDER,
        RAFT, MEDIC, WARRIOR, COCO_PULT, BEAST_MASTER, RAIN_DANCER,
        FOOD_PILE, STONE, JAVELIN, TRAP, COCO, BANANA
    };
}
