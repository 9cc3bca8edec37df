/*
 * What a pickup or an ammo slot holds: health, armour, or one of the ammo calibres. ammoSmall and
 * ammoLittle name the same smallest calibre (the 9mm cartridge).
 */
public enum Element
{
    health,
    armor,
    ammoLittle,
    ammoSmall = ammoLittle,
    ammoMedium,
    ammoBig,
    ammoShells,
    ammoExplosive
}
