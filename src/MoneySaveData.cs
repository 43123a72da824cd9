/*
 * Holds the player's money as one count of cents, with helpers that split it into dollars and
 * cents and format it.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class MoneySaveData 
{
	
	public const int CENTS_PER_DOLLAR = 100;
	
	
	public int cents = 2500;
	
	
	public MoneySaveData()
	{
	
	}
	
	public int GetDollars()
	{
		return cents / CENTS_PER_DOLLAR;
	}
	
	public int GetCents()
	{
		return cents % CENTS_PER_DOLLAR;
	}
	
	public int GetAllInCents()
	{
		return cents;
	}
	
	public void SetMoney(int cents)
	{
		this.cents = Mathf.Max(0, cents);
	}
	
	/// <summary>
	/// Unlike SetMoney and RemoveMoney, no floor at zero is applied here.
	/// </summary>
	public void AddMoney(int cents)
	{
		this.cents += cents;
	}
	
	public void RemoveMoney(int cents)
	{
		this.cents = Mathf.Max(0, this.cents - cents);
	}
	
	/// <summary>
	/// Formats the argument, not the stored value: 2505 gives $25.05.
	/// </summary>
	public string GetMoneyString(int cents)
	{
		string moneyString = "$" + cents / CENTS_PER_DOLLAR + "." + (cents % CENTS_PER_DOLLAR).ToString("00");
		
		return moneyString;
	}
	
	
}
