using System;

/// <summary>
/// Store data of an InAppProduct member: display name, InAppType name, store product id,
/// category, and where it is offered ("Shop" or "PopUp"; empty when not given). The class keeps
/// the name the callers use, InAppValue, for both the attribute and GetInApp.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class InAppValue : Attribute
{
	public string Name { get; private set; }
	public string InAppType { get; private set; }
	public string InAppID { get; private set; }
	public string Category { get; private set; }
	public string Place { get; private set; }

	public InAppValue(string name, string inAppType, string inAppID, string category, string place = "")
	{
		Name = name;
		InAppType = inAppType;
		InAppID = inAppID;
		Category = category;
		Place = place;
	}

	public static InAppValue GetInApp(InAppProduct product)
	{
		return (InAppValue)GetCustomAttribute(typeof(InAppProduct).GetField(product.ToString()), typeof(InAppValue));
	}
}
