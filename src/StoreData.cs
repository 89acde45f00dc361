/*
 * Defines the purchasable products. The static constructor builds ItemData with one StoreItem
 * (store product id, price, consumable flag) per eProduct member, and Stg2StoreMan indexes it by
 * product index.
 */
using UnityEngine;

public class StoreData {
	public const string LICENSE_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	public enum eProduct {
		EXP_100,
		EXP_3000,
		MAX,
	}
	
	public static StoreItem[] ItemData { get; private set; }
	
	static StoreData() {
		// The array size comes from eProduct.MAX (2), and C# requires the initializer to list
		// exactly that many items.
		ItemData = new StoreItem[ (int)eProduct.MAX ] {
			new StoreItem( "exp_100_2", 120, true ),
			new StoreItem( "exp_3000_2", 480, true ),
		};
	}
	
	private static string[] ios_store_list = new string[ (int)eProduct.MAX ] {
			"exp_100",
			"exp_3000",
		};
	
	/// <summary>
	/// Finds the position of ItemData[index].product_id in ios_store_list by exact string match,
	/// returning -1 when nothing matches.
	/// </summary>
	public static int ProductIdToIndex_IOS_STORE( int index ) {
		string product_id = ItemData[ index ].product_id;
		int	convert_num = -1;
		for ( int i = 0; i< (int)eProduct.MAX; i++ ) {
			if ( ios_store_list[ i ] == product_id ) {
				convert_num = i;
				break;
			}
		}
		return convert_num;
	}
}

/// <summary>
/// Values are fixed at construction, since every setter is private.
/// </summary>
public class StoreItem {
	public StoreItem( string product_id, int price, bool consume ) {
		this.product_id = product_id;
		this.price      = price;
		this.consume    = consume;
	}
	
	public int price { get; private set; }
	public bool consume { get; private set; }
	public string product_id { get; private set; }
}
