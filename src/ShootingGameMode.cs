/// <summary>
/// Three game modes, Bullet, TimeGame and Battle, with values 0, 1 and 2.
/// </summary>
public enum ShootingGameMode
{
    Bullet,
    TimeGame,
    Battle
}
