/*
 * Shows one cell pack in the shop. BindInfo caches the labels and the pack info, and Bind needs
 * both to fill in the caption, amount and price.
 */
using UnityEngine;

public class ListItem_Shop_Cell : MonoBehaviour 
{
	UILabel		m_label_caption;
	UILabel		m_label_cells;
	UILabel		m_label_price;

	INFO.CellInfo m_info;

	void BindUI()
	{
		m_label_caption 	= transform.FindChild("Label_Caption").GetComponent<UILabel>();
		m_label_cells		= transform.FindChild("Label_Cells") .GetComponent<UILabel>();
		m_label_price		= transform.FindChild("Label_Price") .GetComponent<UILabel>();
	}
	
	/// UI: 기본정보 설정
	public void BindInfo(INFO.CellInfo info)
	{
		BindUI();

		m_info = info;

		if(m_info != null)
		{
			Bind();
		}
	}

	public void Bind()
	{
		// If the in-app purchase inventory has product details for the pack key, the store's price
		// text is shown.
		var product_info = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails( m_info.key );					
		
		m_label_caption.text 	= m_info.caption;
		m_label_cells.text 		= "x" + STRING.ToNumberString(m_info.cells);
		
		if(product_info != null)
		{
			m_label_price.text		= product_info.price;		
		}
		else
		{
			// Without store details, the configured price is shown after the KRW currency symbol.
			string currency_symbol = UTIL.CurrencyTools.TryGetCurrencySymbol("KRW");
			m_label_price.text  	= currency_symbol + " " + m_info.price;
		}	
	}
}
