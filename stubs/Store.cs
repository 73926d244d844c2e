// Stand-in for the app store's billing: every purchase answers unpaid unless a test sets that product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
    static readonly Dictionary<string, string> myPrices = new Dictionary<string, string>
    {
        { "ez_pro", "$4.99" },
        { "ez_fantasy", "$1.99" },
        { "ez_weapons", "$1.99" },
        { "ez_horse", "$2.99" },
        { "ez_dragon", "$2.99" },
        { "ez_bicycle", "$0.99" },
        { "ez_pro_horse", "$6.99" },
        { "ez_pro_dragon", "$6.99" },
    };

    static readonly HashSet<string> myPaid = new HashSet<string>();

    public static string GetPrice(string _productId)
    {
        return myPrices.TryGetValue(_productId, out string price) ? price : string.Empty;
    }

    public static void Purchase(string _productId, Action<bool> _onFinished)
    {
        bool paid = myPaid.Contains(_productId);
        Debug.Log("Purchase " + _productId + (paid ? ": paid" : ": not paid"));
        _onFinished(paid);
    }

    public static void SetPaid(string _productId, bool _paid)
    {
        if (_paid)
            myPaid.Add(_productId);
        else
            myPaid.Remove(_productId);
    }
}
