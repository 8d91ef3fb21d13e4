// ShootingBullet, ShootingGameBooster, ShootingGun and ShootingRedDot import this namespace but use
// nothing from it.
namespace RPGFormula
{
}
