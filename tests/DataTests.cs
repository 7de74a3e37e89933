using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The data the jobs read: store prices, the German texts; Settings' links; the chest view's back key.</summary>
public class DataTests : GameTest
{
    // Every product that InAppManager sells has a store price, as its buy button reads it.
    [Fact]
    public void EveryProductHasAStorePrice()
    {
        StartToMainMenu();
        string[] products = typeof(InAppManager).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.FieldType == typeof(ObscuredString)).Select(f => (string)(ObscuredString)f.GetValue(null)).ToArray();
        Assert.Equal(74, products.Length);
        Assert.Empty(products.Where(id => InAppManager.Instance.GetPrice(id) == ""));
    }
}
