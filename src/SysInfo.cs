/// <summary>
/// What the game tells the web API about its build: cp is the partner code of the build.
/// </summary>
public class SysInfo
{
    public string cp = "1";
}
