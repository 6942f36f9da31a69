// Stand-in for the TalkingData SDK's TDGAVirtualCurrency (charge and reward reports): records
// each call in TalkingDataGA.calls.

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Record("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        TalkingDataGA.Record("TDGAVirtualCurrency.OnChargeSuccess", orderId);
    }

    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        TalkingDataGA.Record("TDGAVirtualCurrency.OnReward", virtualCurrencyAmount, reason);
    }
}
