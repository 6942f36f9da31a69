/// <summary>
/// The platform SDK's payment record, as SDKHandler.OnPayFinished receives it with the pay result
/// and hands it on through EventClass.OnSdkPay / OnSdkPayError / OnSdkPayCancel. The game reads no
/// field of it, so it carries none.
/// </summary>
public class ZenPayInfo
{
}
