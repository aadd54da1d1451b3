/*
 * Starts an Android in-app purchase when the attached object is clicked, taking the item ID from
 * the object's name.
 */
using System;
using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.store
{
	/// <summary>
	/// Class off store event.
	/// </summary>
	class BuyItem:MonoBehaviour
	{
		
		private void OnClick()
		{
			// The name's last character is read as a digit, plus one, padded to two digits:
			// "Item3" becomes "04". A non-digit character makes int.Parse throw.
			int id = int.Parse(this.gameObject.name.Substring(this.gameObject.name.Length - 1, 1)) + 1;
			DoPayment(id.ToString("D2"));
		}
		
		/// <summary>
		/// Dos the payment.
		/// </summary>
		private static void DoPayment(string itemID)
		{
			
			// Any failure of the Java call is caught and ignored.
			try
			{
				
				
				using (AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject jobj = jcls.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jobj.Call("purchaseByAction", "PAY_APP_ID_PLACEHOLDER" + itemID);
					}
				}
			}
			catch (Exception)
			{
			}
			
		}
	}
}
