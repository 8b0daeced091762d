/*
 * Dinosaur kinds; their int values serve as type codes, as in BeastMaster's mount checks and the
 * spit projectile.
 */
namespace QuabeNix
{
    enum DINO_NAME
    {
        TRICERATOPS, PATASAUTOLOPHUS, STYGMOLOCH, BRONTOSAURUS, 
        UTAHRAPTOR, PTERODACTYL, DILOPHOSAURUS, PLESIOSAURUS, 
        EUOPLOCEPHALUS, ICTHIOSTEGA, PTERODON, MASTODON, ICTHYOSAUR,
        BEIPIASAURUS, DIMORPHODON, ALOSAURUS, QUETZALCOATLUS, T_REX, SPIT, ROCK
    };
}
