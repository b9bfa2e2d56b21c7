/*
 * Keeps an in-code product table keyed by Product, where each entry holds a display name, a price
 * and a charge point. initProd can override prices and charge points from server data. getPrice,
 * getProductName and getChargePoint fall back to 10, a fixed name and "1001" for products missing
 * from the table. GetProductByChargePoint scans the entries for a charge point, and
 * getProductByHeroId maps a hero index and payment kind to a product.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A value type, so updating an entry means replacing the whole Prod in the dictionary.
/// </summary>
public struct Prod
{
	public Product productID;
	public string name;
	public int price;
	public string chargePoint;

	public Prod (Product productID, string name, int price, string chargePoint = "")
	{
		this.name = name;
		this.productID = productID;
		this.price = price;
		this.chargePoint = chargePoint;
	}
}

public class ProductConfig
{
	/// <summary>
	/// Shared static table. Every entry starts with an empty charge point until initProd supplies
	/// one, so GetProductByChargePoint with an empty string can match any of these entries.
	/// </summary>
	private static Dictionary<Product, Prod> Prices = new Dictionary<Product, Prod>
    {
		{Product.NONE,       new Prod(Product.NONE,       "无",     0,	string.Empty)},
		{Product.BUY_HERO0,	 new Prod(Product.BUY_HERO0,  "上官子怡", 15,	string.Empty)},
		{Product.BUY_HERO1,	 new Prod(Product.BUY_HERO1,  "菠萝吹雪", 30,	string.Empty)},
		{Product.BUY_HERO2,	 new Prod(Product.BUY_HERO2,  "小果丁",   15,	string.Empty)},
		{Product.BUY_HERO3,	 new Prod(Product.BUY_HERO3,  "梨花诗",   15,	string.Empty)},
		{Product.BUY_HERO4,	 new Prod(Product.BUY_HERO4,  "花如意",   15,	string.Empty)},
		{Product.BUY_HERO5,	 new Prod(Product.BUY_HERO5,  "橙留香",   30,	string.Empty)},
		{Product.BUY_HERO6,	 new Prod(Product.BUY_HERO6,  "陆小果",   30,	string.Empty)},
		{Product.BUY_HERO7,	 new Prod(Product.BUY_HERO7,  "菠萝小薇", 15,	string.Empty)},
		
		{Product.UPDATE_HERO0, new Prod(Product.UPDATE_HERO0, "草莓战宝",	15,	string.Empty)},
		{Product.UPDATE_HERO1, new Prod(Product.UPDATE_HERO1, "菠萝战宝",	15,	string.Empty)},
		{Product.UPDATE_HERO2, new Prod(Product.UPDATE_HERO2, "集结战宝",	15,	string.Empty)},
		{Product.UPDATE_HERO3, new Prod(Product.UPDATE_HERO3, "蜜桃战宝",	15,	string.Empty)},
		{Product.UPDATE_HERO4, new Prod(Product.UPDATE_HERO4, "葡萄战宝",	15,	string.Empty)},
		{Product.UPDATE_HERO5, new Prod(Product.UPDATE_HERO5, "香橙战宝",	15,	string.Empty)},
		{Product.UPDATE_HERO6, new Prod(Product.UPDATE_HERO6, "小果战宝",	15,	string.Empty)},
		{Product.UPDATE_HERO7, new Prod(Product.UPDATE_HERO7, "集结战宝",	15,	string.Empty)},
		
		{Product.BUY_BABY0,	 new Prod(Product.BUY_BABY0,  "蜜桃宝宝", 8,	string.Empty)},
		{Product.BUY_BABY1,	 new Prod(Product.BUY_BABY1,  "集结宝宝", 8,	string.Empty)},
		{Product.BUY_BABY2,	 new Prod(Product.BUY_BABY2,  "菠萝宝宝", 8,	string.Empty)},
		{Product.BUY_BABY3,	 new Prod(Product.BUY_BABY2,  "小果宝宝", 8,	string.Empty)},
		{Product.BUY_BABY4,	 new Prod(Product.BUY_BABY4,  "葡萄宝宝", 8,	string.Empty)},
		{Product.BUY_BABY5,	 new Prod(Product.BUY_BABY5,  "香橙宝宝", 8,	string.Empty)},
		{Product.BUY_HORSE,	 new Prod(Product.BUY_HORSE,  "小马",     10,	string.Empty)},


		/*英雄组合包*/
		{Product.BUY_SKILL_HERO_20, new Prod(Product.BUY_SKILL_HERO_20, "20块英雄组合", 20, string.Empty)},
		{Product.BUY_SKILL_HERO_30, new Prod(Product.BUY_SKILL_HERO_30, "30块英雄组合", 30 ,string.Empty)},
            {Product.BUY_SKILL_HERO_25, new Prod(Product.BUY_SKILL_HERO_25, "25块英雄组合", 25, string.Empty)},
            {Product.BUY_SKILL_HERO_35, new Prod(Product.BUY_SKILL_HERO_35, "35块英雄组合", 35 ,string.Empty)},
            {Product.BUY_SKILL_HERO_40, new Prod(Product.BUY_SKILL_HERO_40, "40块英雄组合", 40 ,string.Empty)},
		{Product.BUY_SKILL_HERO_50, new Prod(Product.BUY_SKILL_HERO_50, "50块英雄组合", 50 ,string.Empty)},

		/*复活*/
		{Product.REVIVE, new Prod(Product.REVIVE,"确认要复活吗?",5, string.Empty)},
		/*充能*/
		{Product.POWER_CHARGE, new Prod(Product.POWER_CHARGE,"技能充能",10, string.Empty)},
		{Product.UPDATE_MECHA, new Prod(Product.UPDATE_MECHA,"战宝升级",5, string.Empty)},
		{Product.CHECKPOINT_POWER_INCR, new Prod(Product.CHECKPOINT_POWER_INCR,"过关礼包",30, string.Empty)},
	};

	static Action<LitJson.JsonData> ei;

	/// <summary>
	/// Each item must carry item_id, price and chargePoint. An item whose id is not already in the
	/// table is ignored, and the existing name is always kept. For example, an item with
	/// BUY_HORSE's id, price 12 and charge point "2001" replaces that entry's price and charge
	/// point. A missing key or wrong type throws and skips the remaining items.
	/// </summary>
	public static void initProd(List<LitJson.JsonData> prods) {
		if (prods != null) {
			prods.ForEach((subData) => {
				Product productID = (Product)((int)subData["item_id"]);
				if (Prices.ContainsKey (productID)) {
					Prices [productID] = new Prod (productID, Prices [productID].name, (int)subData ["price"], (string)subData ["chargePoint"]);
				}
			});
		}
	}

	public static int getPrice (Product product)
	{
		// Products absent from the table cost 10.
		return (Prices.ContainsKey (product) ?  Prices [product].price : 10);
	}

	public static string getProductName (Product product)
	{
		return (Prices.ContainsKey (product) ? Prices [product].name : "金币");
	}

	public static string getChargePoint (Product product)
	{
		return (Prices.ContainsKey (product) ? Prices [product].chargePoint : "1001");
	}

	/// <summary>
	/// Returns the first entry in dictionary enumeration order whose charge point matches. With no
	/// match, it returns a NONE product with price 0 and an empty charge point.
	/// </summary>
	public static Prod GetProductByChargePoint (string chargePoint)
	{
		foreach (KeyValuePair<Product, Prod> pair in Prices) {
			Prod prod = pair.Value;
			if (prod.chargePoint == chargePoint) {
				return pair.Value;
			}
		}
		return new Prod (Product.NONE, "无", 0);
	}

	public static string getShiboyunProductID(Product product)
	{
		// Product value 0 yields an empty string; every other product yields the same fixed id.
		if ((int)product == 0) {
			return string.Empty;
		}
		return "SHIBOYUN_PRODUCT_ID_PLACEHOLDER";
	}

	/// <summary>
	/// heroPayment 0 selects the BUY_HERO product and any other value selects UPDATE_HERO. An index
	/// outside 0 to 7 gives Product.NONE.
	/// </summary>
	public static Product getProductByHeroId(int heroIndex,int heroPayment){
		switch (heroIndex) {
		case 0:
			return (heroPayment==0)?Product.BUY_HERO0:Product.UPDATE_HERO0;
		case 1:
			return (heroPayment==0)?Product.BUY_HERO1:Product.UPDATE_HERO1;
		case 2:
			return (heroPayment==0)?Product.BUY_HERO2:Product.UPDATE_HERO2;
		case 3:
			return (heroPayment==0)?Product.BUY_HERO3:Product.UPDATE_HERO3;
		case 4:
			return (heroPayment==0)?Product.BUY_HERO4:Product.UPDATE_HERO4;
		case 5:
			return (heroPayment==0)?Product.BUY_HERO5:Product.UPDATE_HERO5;
		case 6:
			return (heroPayment==0)?Product.BUY_HERO6:Product.UPDATE_HERO6;
		case 7:
			return (heroPayment==0)?Product.BUY_HERO7:Product.UPDATE_HERO7;
		}
		return Product.NONE;
	}

}
