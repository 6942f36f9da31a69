// Stand-in for the TalkingData SDK's TDGAAccount (the player account the analytics events belong
// to), AccountType and Gender: holds what it is told and records each call in TalkingDataGA.calls.

public class TDGAAccount
{
    internal string accountId;
    internal string accountName;
    internal string gameServer;
    internal int level;
    internal int age;
    internal Gender gender;
    internal AccountType accountType;

    TDGAAccount(string accountId) { this.accountId = accountId; }

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("TDGAAccount.SetAccount", accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountName(string accountName)
    {
        this.accountName = accountName;
        TalkingDataGA.Record("TDGAAccount.SetAccountName", accountId, accountName);
    }

    public void SetAccountType(AccountType type)
    {
        accountType = type;
        TalkingDataGA.Record("TDGAAccount.SetAccountType", accountId, type);
    }

    public void SetLevel(int level)
    {
        this.level = level;
        TalkingDataGA.Record("TDGAAccount.SetLevel", accountId, level);
    }

    public void SetGender(Gender gender)
    {
        this.gender = gender;
        TalkingDataGA.Record("TDGAAccount.SetGender", accountId, gender);
    }

    public void SetAge(int age)
    {
        this.age = age;
        TalkingDataGA.Record("TDGAAccount.SetAge", accountId, age);
    }

    public void SetGameServer(string gameServer)
    {
        this.gameServer = gameServer;
        TalkingDataGA.Record("TDGAAccount.SetGameServer", accountId, gameServer);
    }
}

/// <summary>
/// Both enums are empty here, unlike the SDK's, which names account kinds and genders, so values
/// come only from casts.
/// </summary>
public enum AccountType
{
}

public enum Gender
{
}
