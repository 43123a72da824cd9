using Xunit;

public class MoneyTests
{
    [Fact]
    public void MoneyIsKeptInCentsAndRemovalStopsAtZero()
    {
        MoneySaveData money = new MoneySaveData();
        money.AddMoney(1005);
        Assert.Equal(35, money.GetDollars());
        Assert.Equal(5, money.GetCents());
        Assert.Equal("$35.05", money.GetMoneyString(money.GetAllInCents()));
        money.RemoveMoney(10000);
        Assert.Equal(0, money.GetAllInCents());
    }
}
