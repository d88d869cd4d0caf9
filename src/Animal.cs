/// <summary>
/// A Charactor with a sex, a speed and the damage it deals; Controller's base.
/// </summary>
public class Animal : Charactor
{
    public bool isFemale;
    protected float Speed;
    protected float DamageAmount;

    public void setSpeed(float value)
    {
        Speed = value;
    }

    public void setDamageAmount(float value)
    {
        DamageAmount = value;
    }
}
