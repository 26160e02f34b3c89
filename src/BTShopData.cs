/*
 * Describes a shop entry: its index, name, category, cost type and amount, purchase limit and
 * event, plus the products it grants. The constructor seeds the product list with one product, and
 * AddProduct appends more.
 */
using UnityEngine;
using System.Collections.Generic;

public struct BTShopProduct
{
	public SHOP_PRODUCT_TYPE _type;
	public int _value;

	public BTShopProduct(SHOP_PRODUCT_TYPE type, int value)
	{
		_type = type;
		_value = value;
	}
}

public class BTShopData
{
	public int _index;
	public string _name;
	public SHOP_CATEGORY _category;
	public SHOP_COST_TYPE _costType;
	public int _cost;
	public int _maxBuyNum;
	public SHOP_EVENT _shopEvent;
	public List<BTShopProduct> _products;

	public BTShopData(int index, string name, SHOP_CATEGORY category, SHOP_COST_TYPE costType, int cost, int maxBuyNum, SHOP_EVENT shopEvent, BTShopProduct product)
	{
		_index = index;
		_name = name;
		_category = category;
		_costType = costType;
		_cost = cost;
		_maxBuyNum = maxBuyNum;
		_shopEvent = shopEvent;

		_products = new List<BTShopProduct>();
		_products.Add(product);
	}
	public void AddProduct(BTShopProduct product)
	{
		_products.Add(product);
	}
}
