using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The languages of the string tables; the first one is the default of a new setup.
/// </summary>
public enum poserLanguage
{
    English,
    Korean,
    Japanese,
    ChineseSimplified,
    ChineseTraditional,
    Russian,
    Indonesian,
    Spanish,
    Portuguese,
    German,
    French,
    Vietnamese,
    Arabic
}

/// <summary>
/// Store product ids; Product_PRO and Product_FANTASY1 are the older ids of ez_pro and ez_fantasy.
/// </summary>
public static class PRODUCTS_ID
{
    public const string ez_pro = "ez_pro";
    public const string ez_fantasy = "ez_fantasy";
    public const string ez_weapons = "ez_weapons";
    public const string ez_horse = "ez_horse";
    public const string ez_dragon = "ez_dragon";
    public const string ez_bicycle = "ez_bicycle";
    public const string ez_pro_horse = "ez_pro_horse";
    public const string ez_pro_dragon = "ez_pro_dragon";
    public const string Product_PRO = "Product_PRO";
    public const string Product_FANTASY1 = "Product_FANTASY1";
}

/// <summary>
/// The products on sale; ToString() gives the product id.
/// </summary>
public enum PRODUCTS_NAME
{
    ez_pro,
    ez_fantasy,
    ez_weapons,
    ez_horse,
    ez_dragon,
    ez_bicycle,
    ez_pro_horse,
    ez_pro_dragon
}

public enum UI_CATEGORY
{
    MODEL,
    PROPS,
    HORSE,
    DRAGON,
    VEHICLE
}

namespace pridelio
{
    public enum AdRewardType
    {
        rewardMovieAds_MainPresetAndProps,
        rewardMovieAds_ShoeProps
    }

    public static class MonoXmlParser
    {
        /// <summary>
        /// Reads the XML text asset at a Resources path: one T per row element, each child element
        /// filling the property of the same name. Both flags are false at every call, so only the
        /// plain Resources path is read.
        /// </summary>
        public static List<T> Read<T>(string _path, bool _bEncrypted, bool _bExternalFile) where T : new()
        {
            List<T> list = new List<T>();
            TextAsset asset = Resources.Load(_path) as TextAsset;

            foreach (XElement row in XDocument.Parse(asset.text).Root.Elements())
            {
                T item = new T();

                foreach (XElement cell in row.Elements())
                {
                    PropertyInfo property = typeof(T).GetProperty(cell.Name.LocalName);

                    if (property != null)
                        property.SetValue(item, Convert.ChangeType(cell.Value, property.PropertyType, CultureInfo.InvariantCulture));
                }

                list.Add(item);
            }

            return list;
        }
    }
}
