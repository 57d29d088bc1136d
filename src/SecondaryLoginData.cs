/// <summary>
/// Holds three strings: a message, an effect and an extra value.
/// </summary>
public class SecondaryLoginData
{
    public string msg;
    public string effect;
    public string extra;
}
