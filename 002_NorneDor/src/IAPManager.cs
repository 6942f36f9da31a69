/*
 * Declares a delegate for each purchase outcome and gives IAPManager one settable handler property
 * per outcome.
 */
using UnityEngine;
using UnityEngine.Purchasing;


/// <summary>
/// Only the success callback carries data: a return code, the receipt and its signature.
/// </summary>
public delegate void PaySuccessHandler(int retCode, string receiptData, string receiptSignData);
public delegate void PayCanceledHandler();
public delegate void PayRestoreHandler();
public delegate void PayFailedHandler();


/*
 * 内购模块，统一订阅和消耗品支付流程
 */
public partial class IAPManager : MonoBehaviour, IStoreListener
{
	public PaySuccessHandler  SuccessHandler  { get; set; }
	public PayCanceledHandler CanceledHandler { get; set; }
	public PayRestoreHandler  RestoreHandler  { get; set; }
	public PayFailedHandler   FailedHandler   { get; set; }
}
