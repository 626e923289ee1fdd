// Stand-in for the Tenjin attribution SDK: Tenjin.getInstance(apiKey) gives a BaseTenjin (a
// MonoBehaviour on a DontDestroyOnLoad object) that logs what it is sent; Tenjin.Events keeps it.
using System.Collections.Generic;
using UnityEngine;

public static class Tenjin
{
	static readonly Dictionary<string, BaseTenjin> instances = new();
	static readonly List<string> events = new();

	static Tenjin()
	{
		EngineHost.ResetEvent += () => { instances.Clear(); events.Clear(); };
	}

	/// <summary>What the instances were sent: "OptIn", "OptOut", "Connect", "event name[: value]", "transaction …".</summary>
	public static IReadOnlyList<string> Events => events;

	public static BaseTenjin getInstance(string apiKey)
	{
		if (!instances.TryGetValue(apiKey, out var tenjin) || tenjin == null)
		{
			var go = new GameObject("Tenjin");
			Object.DontDestroyOnLoad(go);
			instances[apiKey] = tenjin = go.AddComponent<BaseTenjin>();
		}
		return tenjin;
	}

	internal static void Record(string e)
	{
		events.Add(e);
		Debug.Log("[Tenjin] " + e);
	}
}

public class BaseTenjin : MonoBehaviour
{
	public void Connect() => Tenjin.Record("Connect");
	public void OptIn() => Tenjin.Record("OptIn");
	public void OptOut() => Tenjin.Record("OptOut");
	public void SendEvent(string eventName) => Tenjin.Record("event " + eventName);
	public void SendEvent(string eventName, string eventValue) => Tenjin.Record("event " + eventName + ": " + eventValue);

	public void Transaction(string productId, string currencyCode, int quantity, double unitPrice,
		string transactionId, string receipt, string signature) =>
		Tenjin.Record($"transaction {productId} {quantity} x {unitPrice} {currencyCode} id={transactionId} receipt={receipt} signature={signature}");
}
