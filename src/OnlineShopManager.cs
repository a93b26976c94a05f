/*
 * Connects the game to an Android billing library through static calls on a Java class, named by
 * the GAIA prefix plus a billing provider chosen from the carrier. Update polls network
 * reachability every frame. The first time a carrier or LAN connection is seen, it initializes for
 * Google Play and requests the item list. Results come in as strings: receiveItemList parses XML
 * into m_listOfItems, and receivePurchaseStatus credits energy drinks by matching the packet ID
 * against the first three listed items. m_isTransacting is set when a purchase request goes out
 * and cleared when status 0, 1 or 2 arrives. Exceptions from the Java bridge are caught and
 * discarded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class OnlineShopManager : MonoBehaviour
{
	/// <summary>
	/// The enum values are passed to doInit as ints, so their numbers matter; the carrier valued 4
	/// has no provider case and maps to "none".
	/// </summary>
	public enum CARRIERS { DUNIA=2, TELKOMSEL=3, SINGTEL=4, GOOGLEPLAY=5, AIS=6 }
	public struct ItemHandler {
		public int itemId;
		public string itemName;
		public string itemPrice;
	}
	private const string GAIA="com.tdrive.gaia.GaiaUnity_";
	private static OnlineShopManager s_instance;

	public ItemHandler[] m_itemInfo;
	
	/// <summary>
	/// Rewritten every frame by Update from Application.internetReachability.
	/// </summary>
	private bool m_isNetworkAvailable;
	private string m_billingProvider=string.Empty;
	private List<ItemHandler> m_listOfItems = new List<ItemHandler>(); 
	/// <summary>
	/// Guards reInitializeGaia so initialization and the item request run once per instance, the
	/// first time the network is found.
	/// </summary>
	private bool m_isGaiaInitialize=false;
	private AndroidJavaClass m_gaiaJavaClass;
	
	private bool m_isTransacting;	// Is transacting 

	public static OnlineShopManager getInstance(){
		return s_instance;
	}
	public bool getNetworkAvailability(){
		return m_isNetworkAvailable;
	}
	public bool getIsTransactionActive(){
		return m_isTransacting;
	}
	public void initialize(CARRIERS p_carrier){
		// obtain the billing provider
		switch(p_carrier){
		case CARRIERS.DUNIA: m_billingProvider="Dunia"; break;
		case CARRIERS.TELKOMSEL: m_billingProvider="Playphone"; break;
		case CARRIERS.GOOGLEPLAY: m_billingProvider="GooglePlay"; break;
		case CARRIERS.AIS: m_billingProvider="AIS"; break;
		default: m_billingProvider="none"; break;
		}
		// Any exception from the Java bridge, for example when not running on Android, is
		// swallowed, so a failed initialization stays silent.
		try {
			using ( AndroidJavaClass playerClass=new AndroidJavaClass ("com.unity3d.player.UnityPlayer") ) {
				using ( AndroidJavaObject unityActivity=playerClass.GetStatic<AndroidJavaObject>("currentActivity") ) {
	                        	// The class name is the GAIA prefix followed by the provider
	                        	// string, for example the prefix plus GooglePlay.
	                        	m_gaiaJavaClass=new AndroidJavaClass(GAIA+m_billingProvider);
					m_gaiaJavaClass.CallStatic("doInit",new object[]{unityActivity, (int)p_carrier});
				}
			}
		} catch ( System.Exception ) {
		}
	}
	public void reInitializeGaia(){
		if( !m_isGaiaInitialize) {
			initialize ( CARRIERS.GOOGLEPLAY );
			// The flag is set whether or not initialize succeeded, since initialize reports no
			// failure.
			m_isGaiaInitialize = true;
			updateItemList();
		}
	}

	public void updateItemList(){
		try {
			using ( AndroidJavaClass playerClass=new AndroidJavaClass ("com.unity3d.player.UnityPlayer") ) {
				using ( AndroidJavaObject unityActivity=playerClass.GetStatic<AndroidJavaObject>("currentActivity") ) {
					m_gaiaJavaClass=new AndroidJavaClass(GAIA+m_billingProvider);
					// The item list is not returned here; receiveItemList takes it as an XML
					// string.
					m_gaiaJavaClass.CallStatic("getItems");
				}
			}
		} catch ( System.Exception ) {
		}
	}
	/// <summary>
	/// parseItemList appends and the list is never cleared, so each call adds to the items already
	/// held.
	/// </summary>
	public void receiveItemList(string p_list){
		parseItemList(p_list);
	}
	public void buyItem(string p_itemId){
		try {
			using ( AndroidJavaClass playerClass=new AndroidJavaClass ("com.unity3d.player.UnityPlayer") ) {
				using ( AndroidJavaObject unityActivity=playerClass.GetStatic<AndroidJavaObject>("currentActivity") ) {
					m_gaiaJavaClass=new AndroidJavaClass(GAIA+m_billingProvider);
					m_gaiaJavaClass.CallStatic("purchaseItem", p_itemId); 
					// Set only after the Java call returns without throwing; if the call throws,
					// the flag ends up false.
					m_isTransacting = true;
				}
			}
		} catch ( System.Exception ) {
			m_isTransacting = false;
		}
	}
	// get the result of the purchase ... receive packetID = p_status
	public void receivePurchaseStatus(string p_status){
		// take the 1st digit of the TransactionStatus (status:packetId:profile)
		string[] statusValues = p_status.Split(':');
		int status = int.Parse(statusValues[0]);
		int packetId = int.Parse(statusValues[1]);
		string profile = statusValues[2];
		// values of the billing library's TransactionStatus
		const int SUCCESS=0;				// MOP accepted the purchase	// successful transaction
		const int CANCEL=1;				// customer cancel the MOP prompt	// cancel transaction by customer
		const int FAIL=2;				// Nothing got to do	// failed transaction
		// Status values other than 0, 1 and 2 match no case, so no popup is shown and
		// m_isTransacting stays as it was.
		switch(status){
		case SUCCESS:	// Show a popup, with their status
			// Packet IDs are matched by position: items 0, 1 and 2 of m_listOfItems give 6, 12 and
			// 24 energy drinks, so the XML order decides what is credited.
			if(packetId == m_listOfItems[0].itemId){
				// + 6 energy drinks
				int currEnergy = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
				int tacosCount = SaveManager.getSaveDataManager().getTacosTotalCount();
				
				SaveManager.getSaveDataManager().setEnergyDrinkStockCount(currEnergy + 6);
				
				SaveManager.save();				
				string itemPurchased = "EnergyDrinks" + 6;
				
				TrackingUtil.sendPurchaseEvent(TrackingUtil.TrackingPurchaseType.PURCH_IAP,itemPurchased);
				// The taco count is sent as both the before and the after value because only the
				// energy drink stock changes.
				TrackingUtil.sendTransactionEvent(
					TrackingUtil.TrackingCurrencyType.CURR_PREMIUM,
					tacosCount, 
					tacosCount, 
					currEnergy, 
					currEnergy + 6,
					"Bought " + itemPurchased);

			}else if (packetId == m_listOfItems[1].itemId){
				// + 12 energy drinks
				int currEnergy = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
				int tacosCount = SaveManager.getSaveDataManager().getTacosTotalCount();
				
				SaveManager.getSaveDataManager().setEnergyDrinkStockCount(currEnergy + 12);
				
				SaveManager.save();				
				string itemPurchased = "EnergyDrinks" + 12;
				
				TrackingUtil.sendPurchaseEvent(TrackingUtil.TrackingPurchaseType.PURCH_IAP,itemPurchased);
				TrackingUtil.sendTransactionEvent(
					TrackingUtil.TrackingCurrencyType.CURR_PREMIUM,
					tacosCount, 
					tacosCount, 
					currEnergy, 
					currEnergy + 12,
					"Bought " + itemPurchased);

			}else if (packetId == m_listOfItems[2].itemId){
				// + 24 energy drinks
				int currEnergy = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
				int tacosCount = SaveManager.getSaveDataManager().getTacosTotalCount();
				
				SaveManager.getSaveDataManager().setEnergyDrinkStockCount(currEnergy + 24);
				
				SaveManager.save();				
				string itemPurchased = "EnergyDrinks" + 24;
				
				TrackingUtil.sendPurchaseEvent(TrackingUtil.TrackingPurchaseType.PURCH_IAP,itemPurchased);
				TrackingUtil.sendTransactionEvent(
					TrackingUtil.TrackingCurrencyType.CURR_PREMIUM,
					tacosCount, 
					tacosCount, 
					currEnergy, 
					currEnergy + 24,
					"Bought " + itemPurchased);

			}
			// Show the popup
			OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_TRANSACTION_SUCCESS);
			m_isTransacting = false;
			break;
		case CANCEL:	// Show a popup, with their status
			OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_TRANSACTION_CANCELLED);
			m_isTransacting = false;
			break;
		case FAIL:	// Show a popup, with their status
			OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_TRANSACTION_FAILED);
			m_isTransacting = false;
			break;
		}
	}
	public ItemHandler getItemAtIndex(int p_idx){
		return m_listOfItems[p_idx];
	}
	public List<ItemHandler> getItemList(){
		return m_listOfItems;
	}
	/// <summary>
	/// Only the GooglePlay provider gets a dollar prefix, so "0.99" becomes "$0.99"; other
	/// providers' prices are shown as received.
	/// </summary>
	private string formatPrice(string p_price){
		switch (m_billingProvider){
		case "GooglePlay":
			return "$"+p_price;
		default:
			return p_price;
		}
	}
	/// <summary>
	/// For each item element, the first attribute is read as the packet ID, then the following name
	/// and price elements. The reader advances only in the else branch, because reading the price
	/// content already moves it past that element.
	/// </summary>
	private void parseItemList(string p_itemsXml){
		using( XmlReader reader = XmlReader.Create(new StringReader(p_itemsXml)) ){
			bool isReading = reader.Read();
			while( isReading ) {
				if(reader.Name=="item" && reader.IsStartElement()){
					ItemHandler item;
					item = new ItemHandler();
					reader.MoveToFirstAttribute();
					string packetID = reader.Value;
					// A non-numeric first attribute makes int.Parse throw, and nothing in this
					// method catches it.
					int iPacketID = int.Parse(packetID);
					item.itemId = iPacketID;
					reader.ReadToFollowing("name");
					string itemName = reader.ReadElementContentAsString();
					item.itemName = itemName;
					reader.ReadToFollowing("price");
					string itemPrice = reader.ReadElementContentAsString();
					item.itemPrice = formatPrice(itemPrice);
					m_listOfItems.Add(item);
				}else{
					isReading = reader.Read();
				}
			}
		}
	}
	private void Awake(){
		// The most recent instance to wake replaces any earlier one as the shared instance.
		s_instance = this;
	}
	private void Update(){
		// Both carrier data and LAN count as online; reInitializeGaia is called every frame while
		// online but acts only the first time.
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
		   Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork){
			m_isNetworkAvailable = true;
			//Reinit GAIA
			reInitializeGaia();
		}else{
			m_isNetworkAvailable = false;
		}
	} 
}
