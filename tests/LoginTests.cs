using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void KnownUserReachesTheHallWithItsBalance()
    {
        LogIn();
        Shows("txtMoney \"1.000.000\"", "HallView/userInfo");
    }
}
